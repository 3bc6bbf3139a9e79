/*
 * Fills a page with one job's details once, copying named string fields from the Job into text
 * controls, and consumes back-button presses so the page stays open.
 */
using App.Portable.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Portable.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobPage : ContentPage
    {
        public JobPage(Job job)
        {
            // InitializeComponent must run first so the named controls exist before their Text is
            // set.
            InitializeComponent();

            Title = job.Name;

            txtBusinessName.Text = job.getString("businessName");
            txtVehicle.Text = job.getString("fleetNo");
            txtAddress1.Text = job.getString("address") + " " + job.getString("suburb");
            txtAddress2.Text = job.getString("postcode") + " " + job.getString("state");
            txtContact.Text = job.getString("contactName") + " " + job.getString("contactPhone");
            txtJob.Text = job.getString("jobTypeDescription");
            txtService.Text = job.getString("serviceTypeDescription");
            txtInstruction.Text = job.getString("specialInstruction");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

    }
}
