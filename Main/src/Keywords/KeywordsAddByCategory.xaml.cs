/*
 * Lets the user tick industry categories in a tree that loads level by level, and turns each
 * ticked category into a keyword made of the category name followed by the product name. Refresh
 * fills the top level; a node with children gets one dummy child and a handler that loads the real
 * children on its first expand. On 确定 the ticked nodes are gathered and passed to AddKeywords,
 * which the search dialog reuses: it filters and limits the proposals, runs the check, saves the
 * joined list, stores it in Keywords and closes the dialog.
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
    /// 按行业类目添加关键词：the industry tree, its children loaded on expanding; each ticked
    /// category proposes "类目名称+产品名称".
    /// </summary>
    public partial class KeywordsAddByCategory : Grid, IRefreshable
    {
        /// <summary>
        /// Text of the single dummy child that makes a node expandable before its children are
        /// loaded; the expand handler looks for it to tell an unloaded node.
        /// </summary>
        private const string LoadingText = "加载中...";

        private readonly string _productName;
        private readonly Func<List<string>, BaseModel<List<string>>> _checkCallback;
        private readonly Func<string, BaseModel<object>> _saveCallback;
        private readonly Func<string, BaseModel<IndustryCategoriesModel>> _loadCallback;
        private readonly bool _isReadOnly;

        /// <summary>
        /// Limit on the whole keyword list, the keywords already present included.
        /// </summary>
        public int MaxKeywordsCount { get; set; } = Const.MaxKeywordCountKeywords;

        /// <summary>
        /// 关键词（逗号分隔）
        /// </summary>
        public string Keywords { get; private set; }

        /// <summary>
        /// loadCallback loads the children of a category ("0" the root); null loads them from the
        /// platform.
        /// </summary>
        public KeywordsAddByCategory(string productName, string keywords, Func<List<string>, BaseModel<List<string>>> checkCallback,
            Func<string, BaseModel<object>> saveCallback, Func<string, BaseModel<IndustryCategoriesModel>> loadCallback, bool isReadOnly)
        {
            InitializeComponent();

            _productName = productName;
            Keywords = keywords;
            _checkCallback = checkCallback;
            _saveCallback = saveCallback;
            _loadCallback = loadCallback ?? Service.GetIndustryCategoriesByParent;
            _isReadOnly = isReadOnly;
            // Read-only hides 确定, and each checkbox is created disabled as well.
            BtnOk.Visibility = isReadOnly ? Visibility.Collapsed : Visibility.Visible;
        }

        public void Refresh(Action completedCallback = null)
        {
            // The top level is asked for with parent id "0"; on success it is rebuilt from
            // scratch, so ticks on loaded nodes are lost.
            LoadChildren(TreeCategories, "0");
        }

        private void LoadChildren(ItemsControl parent, string parentId)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => _loadCallback(parentId), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                // On failure the parent keeps its items, so an unloaded node keeps its dummy child
                // and expanding it again retries the load.
                if (!result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    return;
                }
                // Clearing first removes the dummy child, and its absence is what marks the node
                // as loaded.
                parent.Items.Clear();
                foreach (var node in result.Result.Rows)
                {
                    // The TreeNode rides in Tag so the expand handler can read its Id and 确定 can
                    // read its Name.
                    var item = new TreeViewItem { Header = new CheckBox { Content = node.Name, IsEnabled = !_isReadOnly }, Tag = node };
                    if (node.HasChildren)
                    {
                        item.Items.Add(LoadingText);
                        item.Expanded += TreeViewItem_Expanded;
                    }
                    parent.Items.Add(item);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            var item = (TreeViewItem)sender;
            // Expanded bubbles up the tree, so a parent's handler also sees a child's expand;
            // comparing OriginalSource with the item keeps a parent from reacting, and the
            // dummy-child test keeps a node from loading twice.
            if (e.OriginalSource == item && item.Items.Count == 1 && LoadingText.Equals(item.Items[0]))
            {
                LoadChildren(item, ((TreeNode)item.Tag).Id);
            }
        }

        /// <summary>
        /// Walks loaded items depth first, each parent before its children; OfType skips the dummy
        /// string, so unloaded branches add nothing.
        /// </summary>
        private static IEnumerable<TreeViewItem> GetItems(ItemsControl parent)
        {
            foreach (var item in parent.Items.OfType<TreeViewItem>())
            {
                yield return item;
                foreach (var child in GetItems(item))
                {
                    yield return child;
                }
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Only boxes whose IsChecked is true count, not null or false; a ticked 机械 with
            // product 轴承 proposes 机械轴承.
            var proposed = GetItems(TreeCategories).Where(p => ((CheckBox)p.Header).IsChecked == true).Select(p => ((TreeNode)p.Tag).Name + _productName);
            // The lambda writes Keywords only after a successful save, so a caller that reads it
            // after a true close gets the new list.
            AddKeywords(this, Keywords, proposed, MaxKeywordsCount, _checkCallback, _saveCallback, keywords => Keywords = keywords);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.Close(this, false);
        }

        /// <summary>
        /// Adds the proposed keywords that the list lacks (case-insensitive) up to max, runs the
        /// check on them, saves the new list when there is a save callback, hands it to completed
        /// and closes the dialog with true.
        /// </summary>
        internal static void AddKeywords(FrameworkElement dialog, string keywords, IEnumerable<string> proposed, int max,
            Func<List<string>, BaseModel<List<string>>> checkCallback, Func<string, BaseModel<object>> saveCallback, Action<string> completed)
        {
            var current = BusinessHelper.GetProductKeywords(keywords);
            // Example: current holds a, b and c, max is 5, proposed is B, d, D, e, f. Distinct
            // keeps B, d, e, f, the first spelling winning; B is already present, leaving d, e, f;
            // Take(5 - 3) keeps d and e. Math.Max keeps the count at zero once the list is at or
            // over max.
            var added = proposed.Distinct(StringComparer.OrdinalIgnoreCase).Where(p => !current.Contains(p, StringComparer.OrdinalIgnoreCase))
                .Take(Math.Max(0, max - current.Count)).ToList();
            // An empty result means either the list is full or every proposal is a duplicate;
            // comparing the count with max picks the message.
            if (added.Count == 0)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(dialog, current.Count >= max ? string.Format("关键词最多 {0} 个！", max) : "没有可添加的关键词！", false);
                return;
            }

            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(dialog, true);
            // Check and save run in one background task, so a failed check never reaches the save.
            Task.Factory.StartNew(() =>
            {
                var check = checkCallback(added);
                if (!check.IsSuccess)
                {
                    return new BaseModel<string> { Code = check.Code, Msg = check.Msg };
                }
                // The list returned by the check, not added itself, is appended, so the check
                // callback decides the final new keywords.
                var result = string.Join(",", current.Concat(check.Result));
                // A null save callback leaves save null, which counts as success; the joined list
                // then only goes back through completed.
                var save = saveCallback?.Invoke(result);
                if (save != null && !save.IsSuccess)
                {
                    return new BaseModel<string> { Code = save.Code, Msg = save.Msg };
                }
                // Code keeps its default of 0, so this reply counts as success.
                return new BaseModel<string> { Result = result };
            }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(dialog, false);
                var result = t.Result;
                if (result.IsSuccess)
                {
                    // completed runs before Close so the owner already holds the new keywords when
                    // the dialog reports true.
                    completed(result.Result);
                    ThirdLevelMenuButtonDialog.Close(dialog, true);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(dialog, result.Code, result.Msg);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
