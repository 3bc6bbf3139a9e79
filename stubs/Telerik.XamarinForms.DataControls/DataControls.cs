// Stand-in for Telerik UI for Xamarin's list view (Telerik.XamarinForms.DataControls), which no registry
// serves: only the types and members that src/ calls or its XAML sets, built on Xamarin.Forms.
using System;
using System.Collections;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    /// <summary>
    /// Keeps its templates for the host, which builds the rows from them.
    /// </summary>
    public class RadListView : View
    {
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate ItemSwipeContentTemplate { get; set; }
        public ListViewLinearLayout LayoutDefinition { get; set; }
        public ListView.SelectionMode SelectionMode { get; set; }
        public SelectionGesture SelectionGesture { get; set; }
        public bool IsItemSwipeEnabled { get; set; }
        public Thickness SwipeOffset { get; set; }
        public double SwipeThreshold { get; set; }

        public event EventHandler<ItemTapEventArgs> ItemTapped;

        /// <summary>
        /// Called by the host when a row is tapped.
        /// </summary>
        public void tapItem(object item)
        {
            ItemTapped?.Invoke(this, new ItemTapEventArgs(item));
        }
    }
}

namespace Telerik.XamarinForms.DataControls.ListView
{
    public enum SelectionMode { Single }

    public enum SelectionGesture { Tap, Hold }

    public class ListViewTemplateCell : ViewCell
    {
    }

    public class ListViewLinearLayout
    {
        public double ItemLength { get; set; }
        public double VerticalItemSpacing { get; set; }
    }

    public class ItemTapEventArgs : EventArgs
    {
        public ItemTapEventArgs(object item)
        {
            Item = item;
        }
        public object Item { get; }
    }
}
