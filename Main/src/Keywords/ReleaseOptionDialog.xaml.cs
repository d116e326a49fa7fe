/*
 * Edits three release flags shown as checkboxes. The parameterless constructor fills them from a
 * new KeyWordModel; the product constructor chains to it, so those values show until the product's
 * saved options arrive on Loaded. Loading and saving both go through Run, which makes the call off
 * the UI thread and reports back on it; a failed load closes the dialog with false.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 发布选项. Without a product it starts from KeyWordModel's defaults and only answers; with one
    /// it loads the product's options and saves them on 确定.
    /// </summary>
    public partial class ReleaseOptionDialog : Window
    {
        /// <summary>
        /// Stays 0, and _saveCallback stays null, in the parameterless form; the null callback is
        /// how 确定 knows to skip saving.
        /// </summary>
        private readonly int _productId;
        private readonly Func<ReleaseOptionModel, BaseModel<object>> _saveCallback;

        public ReleaseOptionDialog()
        {
            InitializeComponent();

            var model = new KeyWordModel();
            CheckBoxAddIntroduction.IsChecked = model.CustomerExt;
            CheckBoxCombineIntroduction.IsChecked = model.IsCombinIntro;
            CheckBoxReleaseWithImage.IsChecked = model.IsIssuePicture;
        }

        public ReleaseOptionDialog(int productId, Func<int, BaseModel<ReleaseOptionModel>> loadCallback, Func<ReleaseOptionModel, BaseModel<object>> saveCallback) : this()
        {
            _productId = productId;
            _saveCallback = saveCallback;
            Loaded += (sender, e) => Run(() => loadCallback(productId), model =>
            {
                CheckBoxAddIntroduction.IsChecked = model.CustomerExt;
                CheckBoxCombineIntroduction.IsChecked = model.IsCombinIntro;
                CheckBoxReleaseWithImage.IsChecked = model.IsIssuePicture;
            }, () => DialogResult = false);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (_saveCallback == null)
            {
                DialogResult = true;
                return;
            }
            // Comparing IsChecked with true turns an unset box into false.
            var model = new ReleaseOptionModel
            {
                Id = _productId,
                CustomerExt = CheckBoxAddIntroduction.IsChecked == true,
                IsCombinIntro = CheckBoxCombineIntroduction.IsChecked == true,
                IsIssuePicture = CheckBoxReleaseWithImage.IsChecked == true,
            };
            // The window closes only after the save succeeds; on failure it stays open for another
            // try.
            Run(() => _saveCallback(model), result => DialogResult = true);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Runs the call off the UI thread with the dialog disabled; success hands on the result,
        /// failure shows the server's message and then runs failed, when one is given.
        /// </summary>
        private void Run<T>(Func<BaseModel<T>> call, Action<T> success, Action failed = null)
        {
            // Disabling the whole window blocks a second click while the call runs.
            IsEnabled = false;
            Task.Factory.StartNew(call, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                // Re-enabled before either branch, so after a failure the dialog is usable again.
                IsEnabled = true;
                var result = t.Result;
                if (result.IsSuccess)
                {
                    success(result.Result);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    failed?.Invoke();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
