/*
 * Keeps a single shared job list page, and provides static helpers that swap pages by inserting a
 * page beneath the current one and then popping the current one. The static isListPage flag
 * chooses whether the list page or the map page comes back, and getMe(true) sets it to the list.
 * Logging out calls clearAll on both pages before the login page replaces the current one.
 */
using App.Portable.Models;
using Newtonsoft.Json;
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Portable.Views
{
    public partial class JobListPage : ContentPage
    {
        public static bool isListPage = true;

        /// <summary>
        /// Created on the first getMe call and reused after that.
        /// </summary>
        static JobListPage me = null;

        public static JobListPage getMe(bool setOrder)
        {
            if (me == null)
            {
                me = new JobListPage();
            }

            if (setOrder) isListPage = true;

            return me;
        }

        public static async void gotoJobsPage(ContentPage page)
        {
            if (isListPage)
            {
                // Inserting the page below and then popping replaces the current page without
                // growing the navigation stack.
                page.Navigation.InsertPageBefore(getMe(true), page);
            }
            else
            {
                page.Navigation.InsertPageBefore(JobMapPage.getMe(true), page);
            }

            await page.Navigation.PopAsync();
        }

        public static void gotoLoginPage(ContentPage page)
        {
            getMe(false).clearAll();
            JobMapPage.getMe(false).clearAll();

            page.Navigation.InsertPageBefore(new LoginPage(), page);
            page.Navigation.PopAsync();
        }

        public JobListPage()
        {
            InitializeComponent();
        }

        public void jobItem_Hold(object sender, ItemTapEventArgs e)
        {
            var job = (Job)e.Item;

            Navigation.PushAsync(new JobPage(job));
        }

        public void searchButtonClicked(object sender, EventArgs e)
        {
            SearchPage.gotoSearchPage(this);
        }

        public async void mapButtonClicked(object sender, EventArgs e)
        {
            Navigation.InsertPageBefore(JobMapPage.getMe(true), this);

            await Navigation.PopAsync();
        }

        public void logoutButtonClicked(object sender, EventArgs e)
        {
            gotoLoginPage(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the hardware back action.
            return true;
        }

        public void showJobList()
        {
            // Clearing the source first makes the list rebind even when the same collection is
            // assigned again.
            listView.ItemsSource = null;
            listView.ItemsSource = Job.jobList;
        }

        public void clearAll()
        {
            listView.ItemsSource = null;
        }
    }
}
