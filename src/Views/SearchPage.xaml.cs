/*
 * Search form page that is kept as a single shared instance. getMe creates it on first use and
 * refreshes the history button each time it is handed out. Page switches insert the target page
 * before the current one and then pop, so the stack depth stays the same. init fills the customer
 * picker from the session's linked customer list. Searching creates a SearchData entry and hands
 * it to SearchJobs, and both back actions return to the job list.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using App.Portable.Models;
using App.Portable.Utils;

namespace App.Portable.Views
{
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// Reused across visits, so values entered in the fields persist between navigations.
        /// </summary>
        static SearchPage me = null;

        public static SearchPage getMe()
        {
            if (me == null)
            {
                me = new SearchPage();
            }
            // Recomputed on every fetch because the search count can change while the page is off
            // screen.
            me.btnHistory.IsEnabled = SearchData.dataList.Count > 0;
            return me;
        }

        public static async void gotoSearchPage(ContentPage page)
        {
            // With no saved searches this form opens; otherwise the history list opens instead.
            if (SearchData.dataList.Count == 0)
            {
                page.Navigation.InsertPageBefore(getMe(), page);
            }
            else
            {
                page.Navigation.InsertPageBefore(HistoryPage.getMe(), page);
            }
            await page.Navigation.PopAsync();
        }
        public SearchPage()
        {
            InitializeComponent();

            dateStart.Date = DateTime.Today;

            List<string> data = new List<string>();
            data.Add("ACT");
            data.Add("NSW");
            data.Add("NT");
            data.Add("QLD");
            data.Add("SA");
            data.Add("TAS");
            data.Add("VIC");
            data.Add("WA");

            cbxState.ItemsSource = data;
            // Index 0 is ACT, so the state picker always starts with a value.
            cbxState.SelectedIndex = 0;

        }

        public void init()
        {
            Customer.loadData((Newtonsoft.Json.Linq.JArray)Session.userInfo["linkedCustomerList"]);

            // Clearing first makes the picker rebind even when the same list object is assigned
            // again.
            cbxCustomer.ItemsSource = null;
            cbxCustomer.ItemsSource = Customer.CustomerList;
            cbxCustomer.DisplayMemberPath = "Name";

            // With an empty list nothing is selected, which searchButtonClicked reports as no
            // customer selected.
            if (Customer.CustomerList.Count>0)
                cbxCustomer.SelectedIndex = 0;
            else
                cbxCustomer.SelectedItem = null;

            btnHistory.IsEnabled = SearchData.dataList.Count > 0;
        }

        public void searchButtonClicked (Object sender, EventArgs e)
        {
            Customer customer = (Customer)cbxCustomer.SelectedItem;
            if (customer == null)
            {
                PopupBox.openPopup("No customer selected !", true, this);
                return;
            }

            SearchData searchData = SearchData.addNewSearchData(customer.Code, customer.Name, 
                dateStart.Date, (String)cbxState.SelectedItem, txtPostcode.Text, txtSuburb.Text);
            new SearchJobs(this, searchData);
        }

        public async void historyButtonClicked(Object sender, EventArgs e)
        {
            Navigation.InsertPageBefore(HistoryPage.getMe(), this);
            await Navigation.PopAsync();
        }


        public void backButtonClicked(System.Object sender, System.EventArgs e)
        {
            JobListPage.gotoJobsPage(this);
        }
        protected override bool OnBackButtonPressed()
        {
            JobListPage.gotoJobsPage(this);
            // Returning true stops the default pop, and the job list page is shown instead.
            return true;
        }
    }
}
