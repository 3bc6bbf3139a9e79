/*
 * Subclasses the Xamarin.Forms map, adding no members or behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SimpleMap
{
    public class CustomMap : Map
    {   
        #region Constructor

        public CustomMap()
        {
          
        }

        #endregion

    }
}
