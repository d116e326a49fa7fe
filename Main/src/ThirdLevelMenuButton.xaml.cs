/*
 * A menu button shows an icon, a title and an optional description, and a click opens a dialog for
 * the named startup class. Both Title and Description apply the same title layout rule based on
 * the current description. Because of this, the layout comes out right whichever of the two is set
 * last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MarketingPlatform.Client
{
    public partial class ThirdLevelMenuButton : Button
    {
        /// <summary>
        /// These defaults are passed on click as the width and height of the dialog.
        /// </summary>
        public int DialogWidth { get; set; } = 955;

        public int DialogHeight { get; set; } = 630;

        public ThirdLevelMenuButton()
        {
            InitializeComponent();
        }

        private string _icon;
        public string Icon
        {
            get
            {
                return _icon;
            }

            set
            {
                _icon = value;

                if (!string.IsNullOrEmpty(_icon))
                {
                    // The uri can be relative or absolute, and the image element is sized to the
                    // bitmap's pixel dimensions, not its DIP size.
                    var iconImage = new BitmapImage(new Uri(_icon, UriKind.RelativeOrAbsolute));

                    ImageBackground.Source = iconImage;

                    ImageBackground.Width = iconImage.PixelWidth;
                    ImageBackground.Height = iconImage.PixelHeight;
                }
            }
        }

        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                _title = value;

                TxtTitle.Text = _title;

                // With no description, the title spans both grid rows and is centred. Otherwise
                // the title takes the top row and sits at its bottom, just above the description.
                if (string.IsNullOrEmpty(_description))
                {
                    Grid.SetRowSpan(TxtTitle, 2);
                    TxtTitle.VerticalAlignment = VerticalAlignment.Center;
                }
                else
                {
                    Grid.SetRowSpan(TxtTitle, 1);
                    TxtTitle.VerticalAlignment = VerticalAlignment.Bottom;
                }
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;

                TxtDescription.Text = _description;

                if (string.IsNullOrEmpty(_description))
                {
                    Grid.SetRowSpan(TxtTitle, 2);
                    TxtTitle.VerticalAlignment = VerticalAlignment.Center;
                }
                else
                {
                    Grid.SetRowSpan(TxtTitle, 1);
                    TxtTitle.VerticalAlignment = VerticalAlignment.Bottom;
                }
            }
        }

        private string _startupClass;
        public string StartupClass
        {
            get
            {
                return _startupClass;
            }

            set
            {
                _startupClass = value;
            }
        }

        /// <summary>
        /// Until it is set, this holds the enum default, Manual, and it is passed on unchanged to
        /// the dialog.
        /// </summary>
        public SizeToContent SizeToContent { get; set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Without a startup class, a click does nothing.
            if (string.IsNullOrEmpty(_startupClass))
            {
                return;
            }

            // The caption comes from the displayed title text. The dialog also receives a fixed
            // margin, true and two nulls, along with the sizing values of this button.
            ThirdLevelMenuButtonDialog.ShowDialog(TxtTitle.Text, _startupClass, new Thickness(20, 40, 20, 10), true, null, SizeToContent, DialogWidth, DialogHeight, null);
        }
    }
}
