/*
 * Form for adding a B2B account, bound to B2bAccountAddViewModel. The OK handler turns validation
 * on and rebinds to collect errors. Only when none is reported does it send the fields to
 * Service.AddB2bAccount on a pool thread. The reply is handled back on the UI thread, where
 * success closes the dialog through ThirdLevelMenuButtonDialog and failure shows the error.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 新增B2B账号；保存成功后以 true 关闭
    /// </summary>
    public partial class B2bAccountAdd : Grid
    {
        private B2bAccountAddViewModel _viewModel;

        public B2bAccountAdd()
        {
            InitializeComponent();
            DataContext = _viewModel = new B2bAccountAddViewModel();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Rebinding makes every bound field ask the view model for its error again.
            _viewModel.ShouldValidate = true;
            // Reset comes before the rebind, so HasError reflects only the errors found on this
            // click.
            _viewModel.Reset();
            DataContext = null;
            DataContext = _viewModel;
            if (_viewModel.HasError)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, _viewModel.FirstErrorMessage, false);
                return;
            }

            // StoreAddress may be null and stays null. The password is sent untrimmed, so leading
            // or trailing spaces are kept.
            var model = new B2BAccountModel
            {
                Name = _viewModel.Name.Trim(),
                Website = _viewModel.Website.Trim(),
                StoreAddress = _viewModel.StoreAddress?.Trim(),
                UserName = _viewModel.UserName.Trim(),
                Password = _viewModel.Password,
            };
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => Service.AddB2bAccount(model), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "添加成功！", true);
                    // The success message is shown before the dialog closes with true.
                    ThirdLevelMenuButtonDialog.Close(this, true);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing with false tells the opener that nothing was added.
            ThirdLevelMenuButtonDialog.Close(this, false);
        }
    }
}
