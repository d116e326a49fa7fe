/*
 * Shows either a service-unavailable message or a no-data message, using one shared text block and
 * one shared button. SetServiceUnavailable and SetNoData choose which wrapper is visible, and both
 * fill the text through SetText. A click on the button is raised again as this control's Click
 * event, with the button as the sender.
 */
using MarketingPlatform.Client.Model;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
	public partial class KeywordsUnavailableWrapper : StackPanel
	{
		public KeywordsUnavailableWrapper()
		{
			InitializeComponent();
		}

		public event RoutedEventHandler Click;

		public void SetServiceUnavailable(string description, string buttonText)
		{
			StartWrapper.Visibility = Visibility.Visible;
			NoDataWrapper.Visibility = Visibility.Collapsed;

			SetText(description, buttonText);
		}

		public void SetNoData(string description, string buttonText)
		{
			StartWrapper.Visibility = Visibility.Collapsed;
			NoDataWrapper.Visibility = Visibility.Visible;

			SetText(description, buttonText);
		}

		void SetText(string description, string buttonText)
		{
			TxtUnavailableText.Text = description;
			// A null or empty button text hides the button, but its content is still assigned in
			// both cases.
			if (string.IsNullOrEmpty(buttonText))
			{
				BtnUnavailableButton.Visibility = Visibility.Collapsed;
			}
			else
			{
				BtnUnavailableButton.Visibility = Visibility.Visible;
			}
			BtnUnavailableButton.Content = buttonText;
		}

		private void BtnUnavailableButton_Click(object sender, RoutedEventArgs e)
		{
			Click?.Invoke(sender, e);
		}
	}
}
