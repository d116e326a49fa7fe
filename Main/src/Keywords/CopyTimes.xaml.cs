using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 复制次数：1 to maxCopy copies.
    /// </summary>
    public partial class CopyTimes : StackPanel
    {
        /// <summary>
        /// Set on 确定; a plain value, so it can be read off the UI thread.
        /// </summary>
        public int Times { get; private set; }

        public CopyTimes(int maxCopy)
        {
            InitializeComponent();

            TxtTip.Text = string.Format("复制次数（最多 {0} 次）", maxCopy);
            ComboboxTimes.ItemsSource = Enumerable.Range(1, Math.Max(1, maxCopy)).ToList();
            ComboboxTimes.SelectedIndex = 0;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            Times = (int)ComboboxTimes.SelectedItem;
            ThirdLevelMenuButtonDialog.Close(this, true);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.Close(this, false);
        }
    }
}
