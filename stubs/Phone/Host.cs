// Stand-in for the phone: sets Xamarin.Forms going, creates App, shows its pages as text and passes on
// taps and typing, one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace Phone
{
    public static class Host
    {
        public static readonly MainThread mainThread = new MainThread();
        /// <summary>
        /// The screen last drawn, for whoever watches the phone.
        /// </summary>
        public static volatile string screen = "";
        static Action<string> show;
        static int swipeRow = -1;
        static View swipeView;

        public static void Main()
        {
            start(Console.WriteLine);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                command(line);
            }
            mainThread.stop();
        }

        /// <summary>
        /// Sets the platform going and creates App on the main thread, as the phone's host does; show gets
        /// each new screen.
        /// </summary>
        public static void start(Action<string> showScreen)
        {
            show = showScreen;
            mainThread.idle = draw;
            mainThread.post(() =>
            {
                Platform.init(mainThread);
                // Only the constructor runs: nothing here calls the app's OnStart, OnSleep or
                // OnResume, as a phone's host does when it loads the application.
                new App.Portable.App();
            });
        }

        public static void command(string line)
        {
            mainThread.post(() => run(line.Trim()));
        }

        static NavigationPage navigation()
        {
            return (NavigationPage)Application.Current.MainPage;
        }

        static Screen look()
        {
            return new Screen(navigation().CurrentPage, swipeRow, swipeView);
        }

        /// <summary>
        /// Shows the screen when it changed; runs on the main thread.
        /// </summary>
        public static void draw()
        {
            string text = string.Join(Environment.NewLine, look().lines);
            if (text != screen)
            {
                screen = text;
                show(text);
            }
        }

        static void run(string line)
        {
            string[] words = line.Split(' ', 3);
            string rest = line.Substring(words[0].Length).Trim();
            Page page = navigation().CurrentPage;
            Screen now = look();
            swipeView = null;
            swipeRow = -1;
            switch (words[0])
            {
                case "set":
                    set(page, words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
                    break;
                case "tap":
                    ToolbarItem tool = now.tools.FirstOrDefault(item => item.Text == rest);
                    Button button = now.buttons.FirstOrDefault(b => b.Text == rest && b.IsEnabled);
                    if (tool != null)
                    {
                        ((IMenuItemController)tool).Activate();
                    }
                    else if (button != null)
                    {
                        button.SendClicked();
                    }
                    else
                    {
                        complain("nothing to tap named '" + rest + "'");
                    }
                    break;
                case "item":
                case "swipe":
                    int row = 0;
                    object item = null;
                    if (now.list != null && int.TryParse(rest, out row) && row > 0)
                    {
                        item = now.list.ItemsSource?.Cast<object>().ElementAtOrDefault(row - 1);
                    }
                    if (item == null)
                    {
                        complain("no row " + rest);
                    }
                    else if (words[0] == "item")
                    {
                        now.list.tapItem(item);
                    }
                    else if (now.list.IsItemSwipeEnabled)
                    {
                        swipeView = (View)now.list.ItemSwipeContentTemplate.CreateContent();
                        swipeView.BindingContext = item;
                        swipeRow = row - 1;
                    }
                    break;
                case "pin":
                    Xamarin.Forms.Maps.Pin pin = now.pins.FirstOrDefault(p => p.Label == rest);
                    if (pin == null)
                    {
                        complain("no pin " + rest);
                    }
                    else
                    {
                        pin.clickInfoWindow();
                    }
                    break;
                case "back":
                    navigation().SendBackButtonPressed();
                    break;
                case "up":
                    if (page.Navigation.NavigationStack.Count > 1)
                    {
                        page.Navigation.PopAsync();
                    }
                    break;
                case "":
                    break;
                default:
                    complain("commands: set NAME VALUE, tap TEXT, item N, swipe N, pin LABEL, back, up, quit");
                    break;
            }
        }

        static void set(Page page, string name, string value)
        {
            switch (page.FindByName<object>(name))
            {
                case Entry entry:
                    entry.Text = value;
                    break;
                case RadComboBox combo:
                    object choice = combo.ItemsSource?.Cast<object>().FirstOrDefault(item => Screen.text(item, combo.DisplayMemberPath) == value);
                    if (choice == null)
                    {
                        complain("no choice '" + value + "' in " + name);
                        return;
                    }
                    combo.SelectedItem = choice;
                    break;
                case RadDatePicker picker:
                    DateTime date;
                    if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        complain("a date is yyyy-MM-dd");
                        return;
                    }
                    picker.Date = date;
                    break;
                default:
                    complain("nothing to set named '" + name + "'");
                    break;
            }
        }

        static void complain(string message)
        {
            Console.WriteLine("! " + message);
        }
    }
}
