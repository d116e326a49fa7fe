/*
 * Builds a modal message window from a MessageBoxButton and a MessageBoxImage. The button choice
 * decides which buttons show and their captions. The image picks a system icon, which is converted
 * into a WPF bitmap. The click handlers set DialogResult, which closes the window and becomes
 * ShowDialog's return value.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace MarketingPlatform.Client.Dialog
{
    /// <summary>
    /// A message box of the program's own look: ShowDialog gives true for 确定/是, false for
    /// 取消/否.
    /// </summary>
    public partial class DialogMessage : Window
    {
        public DialogMessage(MessageBoxButton button, MessageBoxImage image, string message)
        {
            InitializeComponent();

            TxtMessage.Text = message;
            // OKCancel keeps the default captions. YesNoCancel gets only the same two buttons as
            // YesNo, so it offers no third answer.
            if (button == MessageBoxButton.OK)
            {
                BtnCancel.Visibility = Visibility.Collapsed;
            }
            else if (button == MessageBoxButton.YesNo || button == MessageBoxButton.YesNoCancel)
            {
                BtnOk.Content = "是";
                BtnCancel.Content = "否";
            }

            // Asterisk/Information, Exclamation/Warning, Hand/Error and Question share values.
            var icon = image == MessageBoxImage.Information ? SystemIcons.Information : image == MessageBoxImage.Warning ? SystemIcons.Warning
                : image == MessageBoxImage.Error ? SystemIcons.Error : image == MessageBoxImage.Question ? SystemIcons.Question : null;
            // MessageBoxImage.None, or any value not matched above, hides the icon area.
            if (icon == null)
            {
                ImageIcon.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Converts the GDI icon handle into a BitmapSource at the icon's own size.
                ImageIcon.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
