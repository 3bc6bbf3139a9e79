using App.Portable.Utils;
using App.Portable.Views;
using Xamarin.Forms;

namespace App.Portable
{
    /// <summary>
    /// The application that the phone's host creates.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            Session.init();

            MainPage = new NavigationPage(new LoginPage());
        }
    }
}
