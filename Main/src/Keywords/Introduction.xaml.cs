/*
 * A card for one product material that either shows a saved text or acts as the placeholder for a
 * new one, and edits that text in place. All server work goes through the callbacks passed in:
 * load fetches a saved text, edit saves it, add asks the owner for a new placeholder once the
 * placeholder itself is saved, sync rebuilds the owner's grid, and remove drops the card. Calls
 * run on CustomTaskScheduler.Current, and their continuations come back through the UI
 * synchronization context, so the controls are updated on the UI thread.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 素材卡片：shows a saved material ("素材 N") or the placeholder "添加素材"; a click on an
    /// editable card edits its text, and the save goes through the callbacks of the editor.
    /// </summary>
    public partial class Introduction : Border
    {
        /// <summary>
        /// The record is a class instance shared with the owner, so every change made here to
        /// Content, Id, IsAdded or IsLoaded is seen by the callbacks that receive it.
        /// </summary>
        private readonly ProductIntroductionRecord _record;
        private readonly Action _syncCallback;
        private readonly Action<ProductIntroductionRecord> _removeCallback;
        private readonly Action<ProductIntroductionRecord> _savedCallback;
        private readonly Func<ProductIntroductionRecord, bool, BaseModel<Model.Introduction>> _editCallback;
        /// <summary>
        /// Takes the record's Id and returns the material whose Introduce becomes the card's text.
        /// </summary>
        private readonly Func<int, BaseModel<Model.Introduction>> _loadCallback;
        private readonly Func<ProductIntroductionRecord, ProductIntroductionRecord> _addCallback;
        /// <summary>
        /// Asked only when the placeholder is clicked; false keeps the editor closed.
        /// </summary>
        private readonly Func<bool> _canContinueCallback;
        /// <summary>
        /// Returns an error message for the trimmed text, or null or empty when the text may be
        /// saved.
        /// </summary>
        private readonly Func<string, string> _checkCallback;

        /// <summary>
        /// savedCallback, when given, runs after each successful save.
        /// </summary>
        public Introduction(ProductIntroductionRecord record, Action syncCallback, Action<ProductIntroductionRecord> removeCallback,
            Action<ProductIntroductionRecord> savedCallback, Func<ProductIntroductionRecord, bool, BaseModel<Model.Introduction>> editCallback,
            Func<int, BaseModel<Model.Introduction>> loadCallback, Func<ProductIntroductionRecord, ProductIntroductionRecord> addCallback,
            Func<bool> canContinueCallback, Func<string, string> checkCallback)
        {
            InitializeComponent();

            _record = record;
            _syncCallback = syncCallback;
            _removeCallback = removeCallback;
            _savedCallback = savedCallback;
            _editCallback = editCallback;
            _loadCallback = loadCallback;
            _addCallback = addCallback;
            _canContinueCallback = canContinueCallback;
            _checkCallback = checkCallback;

            TxtEdit.MaxLength = record.TextBoxMaxLength;
            BtnClose.Visibility = record.CanClosable ? Visibility.Visible : Visibility.Collapsed;
            GridView.Cursor = record.IsReadOnly ? Cursors.Arrow : Cursors.Hand;
            // A saved material gets its number as title and the text it already holds; its full
            // text is fetched once the card is loaded, unless it was loaded before.
            if (record.IsAdded)
            {
                TxtTitle.Text = string.Format("素材 {0}", record.Index);
                TxtContent.Text = record.Content;
                if (!record.IsLoaded)
                {
                    // Loaded can fire again if the card is put back into the visual tree; Load
                    // returns early once IsLoaded is set, so no second fetch follows a success.
                    Loaded += (sender, e) => Load();
                }
            }
            else
            {
                TxtTitle.Text = "添加素材";
            }
        }

        private void Load()
        {
            if (_record.IsLoaded)
            {
                return;
            }
            // The continuation is bound to the synchronization context captured here on the UI
            // thread, which is what allows it to set TxtContent.
            Task.Factory.StartNew(() => _loadCallback(_record.Id), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                var result = t.Result;
                if (result.IsSuccess)
                {
                    _record.Content = result.Result.Introduce;
                    _record.IsLoaded = true;
                    TxtContent.Text = _record.Content;
                }
                else
                {
                    // On failure the server's message takes the text's place and IsLoaded stays
                    // false, so a later Loaded tries again.
                    TxtContent.Text = result.Msg;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void GridView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A read-only card never opens; the placeholder opens only when the owner allows
            // another material, while an editable saved card always opens.
            if (_record.IsReadOnly || (!_record.IsAdded && !_canContinueCallback()))
            {
                return;
            }
            // The editor starts from the record's text, not from TxtContent, so a load error
            // message shown on the card is never edited.
            TxtEdit.Text = _record.Content;
            GridView.Visibility = Visibility.Collapsed;
            GridEdit.Visibility = Visibility.Visible;
            TxtEdit.Focus();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            _removeCallback(_record);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only swaps the panels back; the record is untouched until save, so nothing
            // needs undoing.
            GridEdit.Visibility = Visibility.Collapsed;
            GridView.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// On success the record takes the returned Id and becomes added; a saved placeholder asks
        /// for the next placeholder. The grid is then rebuilt. On failure the old text stays.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            var text = TxtEdit.Text.Trim();
            var message = _checkCallback(text);
            if (!string.IsNullOrEmpty(message))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, message, false);
                return;
            }

            // The new text goes on the record before the call because the edit callback reads it
            // from the record; originalContent lets a failure undo that.
            var originalContent = _record.Content;
            _record.Content = text;
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => _editCallback(_record, false), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (!result.IsSuccess)
                {
                    _record.Content = originalContent;
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    return;
                }
                // wasAdded is read before IsAdded is set so the placeholder case can still be told
                // apart below.
                var wasAdded = _record.IsAdded;
                _record.Id = result.Result.Id;
                _record.IsAdded = true;
                _record.IsLoaded = true;
                if (!wasAdded)
                {
                    // Only a placeholder that has just become a material asks the owner for a new
                    // placeholder; saving an existing material never adds one.
                    _addCallback(_record);
                }
                // Sync runs after add, so the rebuilt grid already sees what the add callback
                // produced.
                _syncCallback();
                _savedCallback?.Invoke(_record);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
