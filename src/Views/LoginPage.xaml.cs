/*
 * Login screen that runs the server login as a LongTask. A click stores the typed credentials and
 * starts the task, whose runTask calls Session.userLogin; reported commands then show popup
 * messages or, on success, reset search state and open the search page.
 */
using App.Portable.Models;
using App.Portable.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Portable.Views
{
    public partial class LoginPage : ContentPage, LongTaskMethod
    {
        private LongTask task;
        private string user;
        private string password;

        public LoginPage()
        {
            InitializeComponent();
        }

        public void OnLoginButtonClicked(object sender, System.EventArgs e)
        {
            PopupBox.openPopup("start login to server ...", false, this);
            // The text is copied into fields before the task starts because runTask reads these
            // fields, not the text boxes.
            user = txtUser.Text;
            password = txtPassword.Text;
            task = new LongTask(this);
            task.startTask();
        }

        public void reportProgess(LongTaskProgress p)
        {
            if (LongTask.CMD_SHOW_MESSAGE.Equals(p.command))
            {
                PopupBox.showMessage(p.valueList.ToString(), false);
            }
            else if (LongTask.CMD_LOGIN_OK.Equals(p.command))
            {
                PopupBox.closePopup();
                // Search page and search data are reset before navigating, so a new login starts
                // clean.
                SearchPage.getMe().init();
                SearchData.init();
                SearchPage.gotoSearchPage(this);
            }
            else if (LongTask.CMD_TASK_FINISHED.Equals(p.command))
            {
                // do nothing
            }
            else
            {
                // Any unrecognised command is shown with the flag true, unlike CMD_SHOW_MESSAGE.
                PopupBox.showMessage(p.valueList.ToString(), true);
            }
        }

        public void runTask(LongTask task)
        {
            Session.userLogin(task, user, password);
        }

        public bool isBusy()
        {
            return false;
        }
    }
}
