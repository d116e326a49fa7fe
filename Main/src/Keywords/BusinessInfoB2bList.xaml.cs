/*
 * Shows the manual-release platforms as check boxes and writes the ticked ids into a
 * BusinessInfoModel. Initialize must be called before OK is clicked, because BtnOk_Click writes
 * into _model. Refresh loads all platforms on a pool thread and rebuilds the boxes on the UI
 * thread. OK and Cancel close the dialog through ThirdLevelMenuButtonDialog.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 选择B2B网站：the platforms the user may publish to by hand; the ticked ones become the
    /// model's WebsiteIds.
    /// </summary>
    public partial class BusinessInfoB2bList : Grid, IRefreshable
    {
        private BusinessInfoModel _model;

        public BusinessInfoB2bList()
        {
            InitializeComponent();
        }

        public void Initialize(BusinessInfoModel model)
        {
            _model = model;
        }

        public void Refresh(Action completedCallback = null)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            // Page 1 with a page size of int.MaxValue asks for every platform in one request.
            Task.Factory.StartNew(() => Service.GetManualReleasePlatformList(1, int.MaxValue), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (!result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    return;
                }
                // The boxes are cleared only after a successful load, so a failed reload keeps the
                // earlier boxes and their ticks.
                PlatformWrapper.Children.Clear();
                foreach (var item in result.Result.Rows)
                {
                    // Tag holds the platform id; BtnOk_Click casts it back with (int), which needs
                    // Id to be an int.
                    PlatformWrapper.Children.Add(new CheckBox { Content = item.Name, Tag = item.Id, Margin = new Thickness(0, 3, 0, 3) });
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so == true leaves out both unticked and indeterminate boxes.
            var ids = PlatformWrapper.Children.OfType<CheckBox>().Where(p => p.IsChecked == true).Select(p => (int)p.Tag).ToArray();
            if (ids.Length == 0)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "请选择B2B网站！", false);
                return;
            }
            // The ticked ids replace any earlier WebsiteIds; they are not merged with them.
            _model.WebsiteIds = ids;
            ThirdLevelMenuButtonDialog.Close(this, true);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.Close(this, false);
        }
    }
}
