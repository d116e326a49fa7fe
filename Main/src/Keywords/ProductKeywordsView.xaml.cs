/*
 * Shows the product's keywords in a list whose rows can be removed one by one, and exposes what
 * remains as a comma-joined string in Keywords. 确定 and 取消 only close the dialog, so the caller
 * decides whether to use Keywords.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 查看关键词，可逐个删除（只读时不可）；确定后 Keywords 为剩下的关键词
    /// </summary>
    public partial class ProductKeywordsView : Grid
    {
        private readonly ObservableCollection<string> _keywords;

        public string Keywords
        {
            get { return string.Join(",", _keywords); }
        }

        public ProductKeywordsView(string keywords, bool isReadOnly)
        {
            InitializeComponent();

            _keywords = new ObservableCollection<string>(BusinessHelper.GetProductKeywords(keywords));
            ListKeywords.ItemsSource = _keywords;
            if (isReadOnly)
            {
                // Without the item template each keyword is shown with the list's default look
                // instead of the template's.
                ListKeywords.ItemTemplate = null;
            }
        }

        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is its row's keyword; Remove drops the first equal string,
            // and the bound list updates itself.
            _keywords.Remove((string)((Button)sender).DataContext);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.Close(this, true);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.Close(this, false);
        }
    }
}
