/*
 * Shows one shared modal popup with a message label and an Ok button placed inside a busy
 * indicator. openPopup builds the controls on its first call and reuses them afterwards, so
 * showMessage and closePopup only work once openPopup has run.
 */
using System;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace App.Portable.Utils
{
	public class PopupBox
	{
		private static RadPopup pup;
		private static Label txt;
		private static RadBusyIndicator busy;
		public static void openPopup(String initMessage, Boolean enable, ContentPage page)
		{
			if (pup == null)
			{   // only once
				pup = new RadPopup();
				// A partly transparent black behind the popup dims the page.
				pup.OutsideBackgroundColor = Color.FromHex("#6F000000");

				StackLayout body = new StackLayout();
				body.Padding = new Thickness(5, 10);

				txt = new Label();
				txt.TextColor = Color.Black;
				txt.FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Large, typeof(Label));
				txt.LineBreakMode = LineBreakMode.WordWrap;
				txt.MaxLines = 20;
				txt.HorizontalTextAlignment = TextAlignment.Center;
				txt.VerticalTextAlignment = TextAlignment.Center;
				body.Children.Add(txt);

				busy = new RadBusyIndicator();
				busy.IsBusy = true;
				Button btOk = new Telerik.XamarinForms.Input.RadButton
				{
					Text = "Ok",
					TextColor = Color.White,
					BackgroundColor = Color.FromRgb(14, 136, 242),
					Margin = new Thickness(20)
				};
				btOk.Clicked += (sender, e) => {
					pup.IsOpen = false;
				};
				// The Ok button sits inside the busy indicator as its content, and pressing it
				// closes the popup without any other callback.
				busy.Content = btOk;
				busy.AnimationContentWidthRequest = 100;
				busy.AnimationContentHeightRequest = 100;
				busy.AnimationType = AnimationType.Animation2;
				body.Children.Add(busy);

				RadBorder border = new RadBorder();
				border.CornerRadius = new Thickness(8);
				border.BorderColor = Color.Wheat;
				border.BorderThickness = new Thickness(8);
				border.BackgroundColor = Color.White;
				border.Content = body;

				pup.Content = border;
			}

			txt.Text = initMessage;
			// enable=true turns the busy state off so the user can dismiss the message with Ok;
			// enable=false keeps the popup in its working state.
			busy.IsBusy = (enable == false);
			pup.IsModal = true;
			pup.Placement = PlacementMode.Center;
			pup.PlacementTarget = page;
			pup.IsOpen = true;
		}
		public static void showMessage(String message, Boolean enable)
		{
			txt.Text = message;
			busy.IsBusy = (enable == false);
		}
		public static void closePopup()
		{
			pup.IsOpen = false;
		}
	}
}
