// Stand-in for Telerik UI for Xamarin's input controls (Telerik.XamarinForms.Input), which no registry
// serves: only the types and members that src/ calls or its XAML sets, built on Xamarin.Forms.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadButton : Button
    {
    }

    public class BorderStyle
    {
    }

    public class RadEntry : Entry
    {
        public string WatermarkText { get; set; }
        public BorderStyle BorderStyle { get; set; }
    }

    public class RadComboBox : View
    {
        public IEnumerable ItemsSource { get; set; }
        /// <summary>
        /// Names the member of each item that is shown; none shows the item itself.
        /// </summary>
        public string DisplayMemberPath { get; set; }
        public int SelectedIndex { get; set; } = -1;

        public object SelectedItem
        {
            get { return ItemsSource?.Cast<object>().ElementAtOrDefault(SelectedIndex); }
            set { SelectedIndex = ItemsSource == null ? -1 : ItemsSource.Cast<object>().ToList().IndexOf(value); }
        }
    }

    public class RadDatePicker : View
    {
        public DateTime? Date { get; set; }
    }
}
