/*
 * Extends the Xamarin.Forms map pin with one settable Icon string.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SimpleMap
{
    public class CustomPin : Pin
    {
        #region Properties
        /// <summary>
        /// Unvalidated; stays null until assigned.
        /// </summary>
        public string Icon { get; set; }
        #endregion

        #region Constructor

        public CustomPin() : base()
        {
        }


        #endregion
    }
}
