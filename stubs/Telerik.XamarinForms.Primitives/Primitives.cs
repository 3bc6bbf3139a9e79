// Stand-in for Telerik UI for Xamarin's primitives (Telerik.XamarinForms.Primitives), which no registry
// serves: only the types and members that src/ calls or its XAML sets, built on Xamarin.Forms.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public enum PlacementMode { Center }

    public enum AnimationType { Animation2 }

    public enum BadgePosition { Center, End }

    public class RadPopup
    {
        static readonly List<RadPopup> opened = new List<RadPopup>();

        public View Content { get; set; }
        public Color OutsideBackgroundColor { get; set; }
        public bool IsModal { get; set; }
        public PlacementMode Placement { get; set; }
        public VisualElement PlacementTarget { get; set; }

        public bool IsOpen
        {
            // Opening only records the popup in a static list for the host to draw, whereas
            // Telerik's RadPopup shows its content itself.
            get { return opened.Contains(this); }
            set
            {
                opened.Remove(this);
                if (value)
                {
                    opened.Add(this);
                }
            }
        }

        /// <summary>
        /// The popup last opened over that page, for the host to draw; null when none is open.
        /// </summary>
        public static RadPopup findOpen(VisualElement page)
        {
            return opened.FindLast(popup => popup.PlacementTarget == page);
        }
    }

    /// <summary>
    /// Shows its Content only while it is not busy.
    /// </summary>
    public class RadBusyIndicator : ContentView
    {
        View content;
        bool isBusy;

        public new View Content
        {
            get { return content; }
            set { content = value; show(); }
        }
        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; show(); }
        }
        public double AnimationContentWidthRequest { get; set; }
        public double AnimationContentHeightRequest { get; set; }
        public AnimationType AnimationType { get; set; }

        void show()
        {
            // While busy the content is simply removed and no animation is shown, unlike Telerik's
            // control, which animates while busy.
            base.Content = isBusy ? null : content;
        }
    }

    public class RadBorder : ContentView
    {
        /// <summary>
        /// These only store values and draw no border, unlike Telerik's RadBorder.
        /// </summary>
        public Thickness CornerRadius { get; set; }
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
    }

    public class RadBadgeView : ContentView
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(RadBadgeView));
        public static readonly BindableProperty BadgeBackgroundColorProperty =
            BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(RadBadgeView), Color.Default);

        public string BadgeText
        {
            get { return (string)GetValue(BadgeTextProperty); }
            set { SetValue(BadgeTextProperty, value); }
        }
        public Color BadgeBackgroundColor
        {
            get { return (Color)GetValue(BadgeBackgroundColorProperty); }
            set { SetValue(BadgeBackgroundColorProperty, value); }
        }
        public BadgePosition BadgeHorizontalPosition { get; set; }
        public BadgePosition BadgeVerticalPosition { get; set; }
        public double BadgeFontSize { get; set; }
    }
}
