/*
 * A WPF grid that pages through B2B account records fetched from Service, shows a placeholder
 * panel when the keywords service is not bought or no rows exist, and exports all records to an
 * .xls file. Refresh runs _worker to fetch the current keywords service state, stores it on
 * App.Current, then calls Initialize. Initialize either shows the not-bought placeholder or starts
 * a list load, which _workerList runs ten rows per page. _code remembers which placeholder is
 * showing, so its button knows whether to add an account or open the service screen. Each
 * background load shows the loading mask before it starts and hides it in its completion handler.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// B2bAccountList.xaml 的交互逻辑
    /// </summary>
    public partial class B2bAccountList : Grid, IRefreshable
    {
        #region Fields

        /// <summary>
        /// Also the DataContext, so bindings read Records, PageIndex, TotalCount and
        /// DataPagerVisibility from it.
        /// </summary>
        private B2bAccountListViewModel _viewModel;

        /// <summary>
        /// Fetches the keywords service state; it has its own IsBusy guard, separate from the list
        /// fetch.
        /// </summary>
        private BackgroundWorker _worker;

        private BackgroundWorker _workerList;

        /// <summary>
        /// Placeholder kind set by SetUnavailableInfo: 1 for service not bought, 0 for no data;
        /// BtnUnavailableButton_Click reads it.
        /// </summary>
        private int _code;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="B2bAccountList"/> class.
        /// </summary>
        public B2bAccountList()
        {
            this.InitializeComponent();

            DataContext = _viewModel = new B2bAccountListViewModel();

            _worker = new BackgroundWorker();
            _worker.DoWork += _worker_DoWork;
            _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
            _workerList = new BackgroundWorker();
            _workerList.DoWork += _workerList_DoWork;
            _workerList.RunWorkerCompleted += _workerList_RunWorkerCompleted;


        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Reads the state that _worker_RunWorkerCompleted stored, so Refresh must complete
            // before this value is current.
            BaseModel<CurrentKeywordsServiceModel> getCurrentKeywordsModel = App.Current.BaseModel_CurrentKeywordsServiceModel;
            // Either of these two codes shows the not-bought panel and skips the list load
            // entirely.
            if (getCurrentKeywordsModel.Code == 2008 || getCurrentKeywordsModel.Code == 16)
            {
                SetUnavailableInfo("您还没有购买此服务", "立即开通", 1);
                return;
            }

            RefreshList();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh(Action completedCallback = null)
        {
            // A call while a state fetch is running is ignored, not queued.
            if (!_worker.IsBusy)
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                _worker.RunWorkerAsync();
            }
        }


        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Logger.Log("B2bAccountList._worker_Dowork.GetCurrentKeywordsService.", true, true, "_worker_DoWork");
            e.Result = Service.GetCurrentKeywordsService();
        }

        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
            BaseModel<CurrentKeywordsServiceModel> result = (BaseModel<CurrentKeywordsServiceModel>)e.Result;

            // Stored before Initialize runs, because Initialize reads it back from App.Current
            // rather than from this result.
            App.Current.BaseModel_CurrentKeywordsServiceModel = result;
            Initialize();
        }

        private void _workerList_DoWork(object sender, DoWorkEventArgs e)
        {
            // The page index travels with the result, so the completion handler knows which page
            // the rows belong to; 10 is the page size.
            e.Result = new object[] { e.Argument, Service.GetB2bAccountList((int)e.Argument, 10) };
        }

        private void _workerList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);

            object[] arr = (object[])e.Result;
            int pageIndex = (int)arr[0];
            BaseModel<B2BAccountListModel> getRecordsModel = (BaseModel<B2BAccountListModel>)arr[1];
            if (getRecordsModel.IsSuccess)
            {
                // The pager only matters past one page of 10: Total 10 collapses it, Total 11
                // shows it.
                _viewModel.DataPagerVisibility = getRecordsModel.Result.Total > 10 ? Visibility.Visible : Visibility.Collapsed;
                _viewModel.PageIndex = pageIndex;
                _viewModel.TotalCount = getRecordsModel.Result.Total;
                // Cleared before filling, so rows from a previous page never remain; an empty
                // result leaves the list empty.
                _viewModel.Records.Clear();
                B2BAccountRecordModel[] rows = getRecordsModel.Result.Rows;
                if (rows.Length == 0)
                {
                    SetUnavailableInfo("暂无数据", "新增", 0);
                }
                else
                {
                    // ClearUnavailableInfo also collapses GridMain, so the next line must come
                    // after it to show the list again.
                    ClearUnavailableInfo();
                    GridMain.Visibility = System.Windows.Visibility.Visible;
                }
                foreach (B2BAccountRecordModel item in rows)
                {
                    _viewModel.Records.Add(new B2bAccountRecordInfo
                    {
                        Index = item.Index,
                        Name = item.Name,
                        Website = item.Website,
                        StoreAddress = item.StoreAddress,
                        UserName = item.UserName,
                        Password = item.Password,
                    });
                }
            }
            else
            {
                // On failure the records and paging values stay as they were; a message appears
                // only if App.Current allows it for this code.
                if (App.Current.ShouldShowErrorMessage(getRecordsModel.Code))
                    ThirdLevelMenuButtonDialog.ShowMessage(this, getRecordsModel.Msg, true);
            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="pageIndex"></param>
        private void RefreshList(int pageIndex)
        {
            // While a list fetch runs, a request for another page is dropped, not queued.
            if (!_workerList.IsBusy)
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                _workerList.RunWorkerAsync(pageIndex);
            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void RefreshList()
        {
            // When the page index is not already 1, this only sets the property and starts no
            // fetch here; only when it is 1 does it call RefreshList(1).
            if (_viewModel.PageIndex != 1)
                _viewModel.PageIndex = 1;
            else
                RefreshList(1);
        }

        #endregion Methods

        #region EventHandlers

        private void DataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            RefreshList(_viewModel.PageIndex);
        }

        /// <summary>
        /// 点击新增
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            B2bAccountAdd addView = new B2bAccountAdd();
            // Reloads from page 1 only when the dialog returns true; a cancelled or closed dialog
            // leaves the list untouched.
            bool? result = ThirdLevelMenuButtonDialog.ShowDialog("新增B2B账号", addView, null, true, SizeToContent.WidthAndHeight, 955, 630);
            if (result == true)
            {
                RefreshList();
            }
        }

        private void BtnUnavailableButton_Click(object sender, RoutedEventArgs e)
        {
            // Code 1, the service-not-bought state, opens the service screen; the no-data state
            // (code 0) adds an account as 新增 does.
            switch (_code)
            {
                case 0:
                    BtnAdd_Click(sender, e);
                    break;
                case 1:
                    MainWindow.Current.JumpToKeywordsStartService();
                    break;
            }
        }

        /// <summary>
        /// Hides both the list and the placeholder; callers that want the list visible must show
        /// GridMain afterwards.
        /// </summary>
        private void ClearUnavailableInfo()
        {
            GridMain.Visibility = System.Windows.Visibility.Collapsed;
            UnavailableWrapper.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Code 1 uses the service-unavailable look; any other code uses the no-data look, and
        /// either way the code is kept for the button handler.
        /// </summary>
        private void SetUnavailableInfo(string description, string buttonText, int code)
        {
            GridMain.Visibility = System.Windows.Visibility.Collapsed;
            UnavailableWrapper.Visibility = System.Windows.Visibility.Visible;
            if (code == 1)
                UnavailableWrapper.SetServiceUnavailable(description, buttonText);
            else
                UnavailableWrapper.SetNoData(description, buttonText);

            _code = code;
        }

        private void BtnExport_Click(object sender, RoutedEventArgs e)
        {
            // TotalCount comes from the last successful page load, so 0 means there is nothing to
            // export.
            if (_viewModel.TotalCount == 0)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "当前无记录！", false);
                return;
            }
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            // Asks for page 1 with size int.MaxValue to get every record in one request, running
            // on CustomTaskScheduler.
            Task.Factory.StartNew(
                () => Service.GetB2bAccountList(1, int.MaxValue),
                CancellationToken.None,
                TaskCreationOptions.None,
                Common.CustomTaskScheduler.Current
            ).ContinueWith(t =>
            {
                // This continuation runs on the synchronization context captured when the button
                // was clicked, so it can hide the mask and open dialogs.
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                BaseModel<B2BAccountListModel> result = t.Result;
                if (result.IsSuccess)
                {
                    B2BAccountRecordModel[] records = result.Result.Rows;

                    // 配置Microsoft.Win32.SaveFileDialog
                    SaveFileDialog saveFileDialog = new SaveFileDialog { Filter = "Excel 文件(*.xls)|*.xls", FileName = "B2B账号.xls" };
                    // If the user cancels the save dialog, nothing is written; the mask is already
                    // hidden.
                    if (saveFileDialog.ShowDialog() == true)
                    {
                        // 为导出的文件创建数据结构
                        try
                        {
                            // Six string columns in the same order as the record fields; the
                            // row[0] to row[5] indexes below depend on this order.
                            DataTable dt = new DataTable();
                            dt.Columns.Add(new DataColumn("序号", typeof(string)));
                            dt.Columns.Add(new DataColumn("B2B网站名称", typeof(string)));
                            dt.Columns.Add(new DataColumn("网址", typeof(string)));
                            dt.Columns.Add(new DataColumn("商铺地址", typeof(string)));
                            dt.Columns.Add(new DataColumn("用户名", typeof(string)));
                            dt.Columns.Add(new DataColumn("密码", typeof(string)));
                            foreach (var item in records)
                            {
                                DataRow row = dt.NewRow();
                                row[0] = item.Index;
                                row[1] = item.Name;
                                row[2] = item.Website;
                                row[3] = item.StoreAddress;
                                row[4] = item.UserName;
                                row[5] = item.Password;
                                dt.Rows.Add(row);
                            }
                            // Passes the filled table, a name and the chosen path; failures while
                            // building the table or exporting show the exception message.
                            NPOIHelper.Export(dt, "B2B账号", saveFileDialog.FileName);
                        }
                        catch (Exception ex)
                        {
                            ThirdLevelMenuButtonDialog.ShowMessage(this, "B2B账号导出失败！", ex.Message, false);
                        }
                    }
                }
                else
                {
                    // Unlike the list load, export failures always go through ShowErrorMessage
                    // with the result code and message.
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());

        }

        #endregion EventHandlers

        private void HyperlinkName_Click(object sender, RoutedEventArgs e)
        {
            // The clicked hyperlink's DataContext is the row's record; a blank Website opens
            // nothing.
            if ((sender as System.Windows.Documents.Hyperlink).DataContext is B2bAccountRecordInfo item && !string.IsNullOrWhiteSpace(item.Website))
            {
                Util.StartBrowser(item.Website);
            }
        }

        private void HyperlinkStoreAddress_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the name link, but opens the store address; a blank address does
            // nothing.
            if ((sender as System.Windows.Documents.Hyperlink).DataContext is B2bAccountRecordInfo item && !string.IsNullOrWhiteSpace(item.StoreAddress))
            {
                Util.StartBrowser(item.StoreAddress);
            }
        }
    }
}
