/*
 * Searches industry categories by a typed word, shows each hit as a checkbox labelled with its
 * full path, and on 确定 turns each ticked hit into the last category's name followed by the product
 * name. Filtering, the limit, the check and the save are all done by
 * KeywordsAddByCategory.AddKeywords, which also sets Keywords through the lambda and closes the
 * dialog.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 搜索行业类目添加关键词：each ticked result proposes "类目名称+产品名称".
    /// </summary>
    public partial class KeywordsAddBySearch : Grid
    {
        private readonly string _productName;
        private readonly Func<List<string>, BaseModel<List<string>>> _checkCallback;
        private readonly Func<string, BaseModel<object>> _saveCallback;
        private readonly bool _isReadOnly;

        /// <summary>
        /// Limit on the full keyword list, handed to AddKeywords.
        /// </summary>
        public int MaxKeywordCount { get; set; } = Const.MaxKeywordCountKeywords;

        /// <summary>
        /// 关键词（逗号分隔）
        /// </summary>
        public string Keywords { get; private set; }

        public KeywordsAddBySearch(string productName, string keywords, Func<List<string>, BaseModel<List<string>>> checkCallback,
            Func<string, BaseModel<object>> saveCallback, bool isReadOnly)
        {
            InitializeComponent();

            _productName = productName;
            Keywords = keywords;
            _checkCallback = checkCallback;
            _saveCallback = saveCallback;
            _isReadOnly = isReadOnly;
            BtnOk.Visibility = isReadOnly ? Visibility.Collapsed : Visibility.Visible;
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            var words = TxtSearch.Text.Trim();
            // Input of only spaces trims to nothing and is stopped before any request.
            if (words.Length == 0)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "请输入行业关键词！", false);
                return;
            }
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => Service.GetIndustryCategoriesByKeyword(words), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (!result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    return;
                }
                // New results replace the previous search, dropping its ticks.
                ResultWrapper.Children.Clear();
                // Each row is a path from a top category down; empty paths are skipped because
                // Last would throw on them.
                foreach (var path in result.Result.Rows.Where(p => p.Length > 0))
                {
                    // The label shows the whole path, such as A > B > C, while Tag keeps only C,
                    // the last node's name, which becomes the keyword's first part.
                    ResultWrapper.Children.Add(new CheckBox { Content = string.Join(" > ", path.Select(p => p.Name)), Tag = path.Last().Name, Margin = new Thickness(0, 3, 0, 3), IsEnabled = !_isReadOnly });
                }
                if (ResultWrapper.Children.Count == 0)
                {
                    // The fallback TextBlock is not a CheckBox, so 确定 ignores it.
                    ResultWrapper.Children.Add(new TextBlock { Text = "没有找到相关的行业类目" });
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            var proposed = ResultWrapper.Children.OfType<CheckBox>().Where(p => p.IsChecked == true).Select(p => (string)p.Tag + _productName);
            KeywordsAddByCategory.AddKeywords(this, Keywords, proposed, MaxKeywordCount, _checkCallback, _saveCallback, keywords => Keywords = keywords);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.Close(this, false);
        }
    }
}
