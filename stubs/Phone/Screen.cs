// Stand-in for the phone's renderer: draws a page as lines of text and gathers what can be tapped on it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Phone
{
    public class Screen
    {
        public readonly List<string> lines = new List<string>();
        public readonly List<ToolbarItem> tools = new List<ToolbarItem>();
        public readonly List<Button> buttons = new List<Button>();
        public readonly List<Pin> pins = new List<Pin>();
        public RadListView list;
        readonly Page page;

        /// <summary>
        /// Draws the page with its toolbar, then an open popup over it; a modal popup leaves only its own
        /// buttons to tap. swipeRow (from 0) shows that row's swipe content, swipeView.
        /// </summary>
        public Screen(Page page, int swipeRow, View swipeView)
        {
            this.page = page;
            lines.Add("== " + page.Title + " ==");
            if (page.ToolbarItems.Count > 0)
            {
                lines.Add("toolbar: " + string.Join(" ", page.ToolbarItems.Select(item => item.IsEnabled ? "[" + item.Text + "]" : "(" + item.Text + ")")));
                tools.AddRange(page.ToolbarItems.Where(item => item.IsEnabled));
            }
            visit((page as ContentPage)?.Content, swipeRow, swipeView);
            RadPopup popup = RadPopup.findOpen(page);
            if (popup != null)
            {
                if (popup.IsModal)
                {
                    tools.Clear();
                    buttons.Clear();
                }
                lines.Add("-- popup --");
                visit(popup.Content, -1, null);
            }
        }

        public static string text(object item, string memberPath)
        {
            return System.Convert.ToString(memberPath == null ? item : item.GetType().GetProperty(memberPath).GetValue(item), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The x:Name that the page's XAML gave element, or null.
        /// </summary>
        string nameOf(object element)
        {
            return page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(f => f.GetValue(page) == element)?.Name;
        }

        void visit(Element element, int swipeRow, View swipeView)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            // Only the types below are drawn and anything else shows nothing: a ScrollView is a
            // Layout but not a Layout<View>, so its content is skipped, unlike on the phone's
            // renderer, which draws every visible view.
            switch (element)
            {
                case Label label:
                    lines.Add(label.Text);
                    break;
                case Entry entry:
                    lines.Add(nameOf(entry) + ": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text));
                    break;
                case RadComboBox combo:
                    IEnumerable<object> choices = combo.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>();
                    lines.Add(nameOf(combo) + ": " + (combo.SelectedItem == null ? "" : text(combo.SelectedItem, combo.DisplayMemberPath))
                        + "  (" + string.Join(" | ", choices.Select(item => text(item, combo.DisplayMemberPath))) + ")");
                    break;
                case RadDatePicker picker:
                    lines.Add(nameOf(picker) + ": " + picker.Date?.ToString("yyyy-MM-dd"));
                    break;
                case Button button:
                    lines.Add(button.IsEnabled ? "[" + button.Text + "]" : "(" + button.Text + ")");
                    buttons.Add(button);
                    break;
                case RadListView listView:
                    list = list ?? listView;
                    int row = 0;
                    foreach (object item in listView.ItemsSource ?? new object[0])
                    {
                        ViewCell cell = (ViewCell)listView.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        // The row's own Screen gathers its buttons, but they are dropped, so a
                        // button inside a row cannot be tapped, unlike on a phone.
                        Screen cellScreen = new Screen(page);
                        cellScreen.visit(cell.View, -1, null);
                        lines.Add(++row + ". " + string.Join(" | ", cellScreen.lines));
                        if (row - 1 == swipeRow)
                        {
                            visit(swipeView, -1, null);
                        }
                    }
                    break;
                case Map map:
                    foreach (Pin pin in map.Pins)
                    {
                        lines.Add("pin " + pin.Label + " at " + position(pin.Position) + (pin.Address == null ? "" : ": " + pin.Address));
                        pins.Add(pin);
                    }
                    if (map.VisibleRegion != null)
                    {
                        lines.Add("region: centre " + position(map.VisibleRegion.Center) + " span " + number(map.VisibleRegion.LatitudeDegrees)
                            + " x " + number(map.VisibleRegion.LongitudeDegrees) + " degrees");
                    }
                    break;
                case RadBadgeView badge:
                    visit(badge.Content, swipeRow, swipeView);
                    lines.Add("badge: " + badge.BadgeText + " " + badge.BadgeBackgroundColor.ToHex());
                    break;
                case ContentView content:
                    visit(content.Content, swipeRow, swipeView);
                    break;
                case Layout<View> layout:
                    foreach (View child in layout.Children)
                    {
                        visit(child, swipeRow, swipeView);
                    }
                    break;
            }
        }

        Screen(Page page)
        {
            this.page = page;
        }

        static string position(Position position)
        {
            return number(position.Latitude) + "," + number(position.Longitude);
        }

        static string number(double value)
        {
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }
    }
}
