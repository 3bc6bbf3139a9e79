/*
 * Shows the saved searches on one shared page and rebinds its list to SearchData.dataList whenever
 * the page is fetched or an entry is deleted. A tapped entry is handed, with this page, to
 * SearchJobs. The filter button puts the search page below this one and pops. Both back paths go
 * to the jobs page.
 */
using System;
using Newtonsoft.Json.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using App.Portable.Utils;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Telerik.XamarinForms.Input;

using App.Portable.Models;

namespace App.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class HistoryPage : ContentPage

    {
        /// <summary>
        /// Created on the first getMe call and reused by every later call.
        /// </summary>
        private static HistoryPage me;

        public static HistoryPage getMe()
        {
            if (me == null)
                me = new HistoryPage();

            // The list is set to null and then reassigned, so it is bound again to the current
            // dataList.
            me.listView.ItemsSource = null;
            me.listView.ItemsSource = SearchData.dataList;
            return me;
        }


        public HistoryPage()

        {

            InitializeComponent();


        }

        public void searchItem_Hold(object sender, ItemTapEventArgs e)
        {
            var search = e.Item as SearchData;
            new SearchJobs(this, search);
        }
        public void OnDeleteButtonClicked(object sender, EventArgs e)
        {
            // The pressed button's AutomationId holds the id of the entry to remove.
            SearchData.removeById(((Button)sender).AutomationId);
            listView.ItemsSource = null;
            listView.ItemsSource = SearchData.dataList;
        }
        public async void filterButtonClicked(object sender, EventArgs e)
        {
            // The search page is inserted under this one first, so the pop lands on it and
            // replaces this page.
            Navigation.InsertPageBefore(SearchPage.getMe(), this);
            await Navigation.PopAsync();
        }

     

        public void backButtonClicked(object sender, EventArgs e)
        {
            JobListPage.gotoJobsPage(this);
        }

        protected override bool OnBackButtonPressed()
        {
            JobListPage.gotoJobsPage(this);
            // Returning true stops the default back navigation, so gotoJobsPage decides where to
            // go.
            return true;

        }
    }

   

}
