/*
 * Keeps the last main window built in Current so other screens can reach it, lets them switch
 * pages by raising the Click of its navigation buttons, and offers a two-button question dialog.
 */
using MarketingPlatform.Client.Dialog;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MarketingPlatform.Client
{
    public partial class MainWindow : Window
    {
        public static MainWindow Current { get; private set; }

        public MainWindow()
        {
            InitializeComponent();
            Current = this;
        }

        public void JumpToKeywordsStartService()
        {
            // Raising Click runs the same handlers as a user's click on the button.
            BtnStartService.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        public void JumpToAccount()
        {
            BtnAccount.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Asks with 确定/取消; true for 确定.
        /// </summary>
        public bool? ShowDialog(string message)
        {
            return ShowDialog(message, "", "取消", "确定");
        }

        /// <summary>
        /// Asks with two buttons; true for the one that reads trueText.
        /// </summary>
        public bool? ShowDialog(string message, string title, string falseText, string trueText)
        {
            var dialog = new DialogMessage(MessageBoxButton.OKCancel, MessageBoxImage.Question, message);
            // An empty title keeps the dialog's own title.
            if (!string.IsNullOrEmpty(title))
            {
                dialog.Title = title;
            }
            dialog.BtnCancel.Content = falseText;
            dialog.BtnOk.Content = trueText;
            // The active window becomes the owner, so the question stays above whatever window is
            // open.
            dialog.Owner = ThirdLevelMenuButtonDialog.GetActiveWindow();
            return dialog.ShowDialog();
        }
    }
}
