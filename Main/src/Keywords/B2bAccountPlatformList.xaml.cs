/*
 * Shows one page of ten B2B platforms at a time, filtered by whether each one is opened, behind a
 * check that the keyword service was bought. Refresh starts a background worker that fetches the
 * service status, and its completed handler stores that status on App.Current and then calls
 * Initialize. Initialize shows the not-bought panel, or resets the pager to page 1, which leads to
 * RefreshList(int). Each page load runs as a task on the custom scheduler, and its continuation
 * updates the view model on the UI thread. A request counter makes sure only the newest reply is
 * applied, and a change of filter goes back through Refresh.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// B2bAccountPlatformList.xaml 的交互逻辑
    /// </summary>
    public partial class B2bAccountPlatformList : Grid, IRefreshable
    {
        #region Fields

        /// <summary>
        /// Holds the bound page index, total count, rows and selected filter; page loads and the
        /// filter combo both read and write it.
        /// </summary>
        private B2bAccountPlatformListViewModel _viewModel;

        /// <summary>
        /// Used only for the service status request; page loads use tasks instead.
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// Records which panel is shown, 1 for not bought and 0 for no data, so the panel button
        /// knows what to do.
        /// </summary>
        private int _code;

        /// <summary>
        /// Counts page requests, and each task keeps its own number; for example, if request 3 is
        /// still running when request 4 starts, the reply to 3 sees a counter of 4 and is dropped.
        /// </summary>
        private int _listRequest;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="B2bAccountPlatformList"/> class.
        /// </summary>
        public B2bAccountPlatformList()
        {
            this.InitializeComponent();

            // The filter list is set before the DataContext, and the first entry, "all", is chosen
            // so the first load has a filter code.
            ComboboxOpenFilter.ItemsSource = _OpenFilterList;

            DataContext = _viewModel = new B2bAccountPlatformListViewModel();
            // Setting OpenFilter selects the combo item and raises its first SelectionChanged,
            // which the handler below skips.
            _viewModel.OpenFilter = _OpenFilterList[0];

            _worker = new BackgroundWorker();
            _worker.DoWork += _worker_DoWork;
            _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            BaseModel<CurrentKeywordsServiceModel> getCurrentKeywordsModel = App.Current.BaseModel_CurrentKeywordsServiceModel;
            // Codes 2008 and 16 both mean the service was not bought, so the page offers to start
            // it and no list request is sent.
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
            // A call made while the status request is running is dropped, not queued.
            if (!_worker.IsBusy)
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                _worker.RunWorkerAsync();
            }
        }


        /// <summary>
        /// Runs on a worker thread, so it only calls the service; all UI changes happen in the
        /// completed handler.
        /// </summary>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Logger.Log("B2bAccountPlatformList._worker_Dowork.GetCurrentKeywordsService.", true, true, "_worker_DoWork");
            e.Result = Service.GetCurrentKeywordsService();
        }

        /// <summary>
        /// The fresh status is stored before Initialize reads it, so Initialize decides on the new
        /// status and not the old one.
        /// </summary>
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
            BaseModel<CurrentKeywordsServiceModel> result = (BaseModel<CurrentKeywordsServiceModel>)e.Result;

            App.Current.BaseModel_CurrentKeywordsServiceModel = result;
            Initialize();
        }

        private void _workerList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="pageIndex"></param>
        private void RefreshList(int pageIndex)
        {
            // Unlike the account list there is no busy check here; overlapping requests can
            // finish in any order, and only the reply to the last one is shown.
            var request = ++_listRequest;
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            // The filter code is read inside the lambda when the task runs, not when RefreshList
            // is called; the page index is captured as a parameter.
            Task.Factory.StartNew(
                () => Service.GetAllB2bAccountPlatformList(_viewModel.OpenFilter.Code, pageIndex, 10),
                CancellationToken.None,
                TaskCreationOptions.None,
                Common.CustomTaskScheduler.Current
            ).ContinueWith(t =>
            {
                // A stale reply returns before it hides the mask, so the mask stays up until the
                // newest request's reply hides it.
                if (request != _listRequest)
                {
                    return;
                }
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                // t.Result rethrows if the service call threw, and this continuation has no
                // handler for that.
                BaseModel<B2BAccountListModel> result = t.Result;
                if (result.IsSuccess)
                {
                    // The page index and total change only when the reply succeeds, so a failed
                    // page change keeps the old values.
                    _viewModel.PageIndex = pageIndex;
                    _viewModel.TotalCount = result.Result.Total;
                    _viewModel.Records.Clear();
                    B2BAccountRecordModel[] rows = result.Result.Rows;
                    if (rows.Length == 0)
                    {
                        // The no-data panel gets no button text, and code 0 has no action in
                        // BtnUnavailableButton_Click.
                        SetUnavailableInfo("暂无数据", "", 0);
                    }
                    else
                    {
                        ClearUnavailableInfo();
                        // ClearUnavailableInfo collapses GridMain too, so it is shown again here.
                        GridMain.Visibility = System.Windows.Visibility.Visible;
                    }
                    foreach (B2BAccountRecordModel item in rows)
                    {
                        // Each row keeps the opened flag and its display text alongside the name
                        // and links.
                        _viewModel.Records.Add(new B2bAccountPlatform
                        {
                            Index = item.Index,
                            Name = item.Name,
                            Website = item.Website,
                            StoreAddress = item.StoreAddress,
                            IsOpened = item.IsOpened,
                            IsOpenedDesc = item.IsOpenedDesc,
                        });
                    }
                }
                else
                {
                    // A failed reply leaves the current rows and page in place.
                    if (App.Current.ShouldShowErrorMessage(result.Code))
                        ThirdLevelMenuButtonDialog.ShowMessage(this, result.Msg, true);
                }
            },
            TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public void RefreshList()
        {
            // Setting PageIndex to 1 is expected to raise PageChanged through the pager, and that
            // loads page 1; when it is already 1 no change fires, so the load is called directly.
            if (_viewModel.PageIndex != 1)
                _viewModel.PageIndex = 1;
            else
                RefreshList(1);
        }

        #endregion Methods

        #region EventHandlers

        /// <summary>
        /// Loads whatever page the view model holds at the time the pager raises the event.
        /// </summary>
        private void DataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            RefreshList(_viewModel.PageIndex);
        }

        private void BtnUnavailableButton_Click(object sender, RoutedEventArgs e)
        {
            // Only code 1 has an action, so the no-data button does nothing here.
            switch (_code)
            {
                case 1:
                    MainWindow.Current.JumpToKeywordsStartService();
                    break;
            }
        }

        private void ClearUnavailableInfo()
        {
            GridMain.Visibility = System.Windows.Visibility.Collapsed;
            UnavailableWrapper.Visibility = System.Windows.Visibility.Collapsed;
        }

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

        #endregion EventHandlers

        private void ButtonOperationOpen_Click(object sender, RoutedEventArgs e)
        {
            // The link comes from OEMInfo; if it is null or empty, the click opens nothing.
            if (!string.IsNullOrEmpty(OEMInfo.ContactQQLink))
            {
                Util.StartBrowser(OEMInfo.ContactQQLink);
            }
        }

        private void HyperlinkName_Click(object sender, RoutedEventArgs e)
        {
            // Rows with a blank website are skipped, so clicking the name opens nothing.
            if ((sender as System.Windows.Documents.Hyperlink).DataContext is B2bAccountPlatform item && !string.IsNullOrWhiteSpace(item.Website))
            {
                Util.StartBrowser(item.Website);
            }
        }

        private void HyperlinkStoreAddress_Click(object sender, RoutedEventArgs e)
        {
            // Rows with a blank store address are skipped in the same way.
            if ((sender as System.Windows.Documents.Hyperlink).DataContext is B2bAccountPlatform item && !string.IsNullOrWhiteSpace(item.StoreAddress))
            {
                Util.StartBrowser(item.StoreAddress);
            }
        }

        #region DataContext Properties

        /// <summary>
        /// Codes are sent to the service as they stand: "-1" all, "1" activated, "2" not activated.
        /// </summary>
        private static List<CodeNamePair> _OpenFilterList = new List<CodeNamePair> { new CodeNamePair { Name = "全部", Code = "-1" },
            new CodeNamePair { Name = "已开通", Code = "1" }, new CodeNamePair { Name = "未开通", Code = "2" } };

        #endregion

        /// <summary>
        /// The first SelectionChanged comes from the constructor setting the default filter;
        /// skipping it avoids a load before Initialize runs.
        /// </summary>
        private bool _isComboboxFirstSelectionChanged = true;
        /// <summary>
        /// Every selection after the first one goes through Refresh, so a busy status request makes
        /// the change wait for the next refresh.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isComboboxFirstSelectionChanged)
            {
                _isComboboxFirstSelectionChanged = false;
                return;
            }

            // A filter change refreshes the service status first; Initialize then reloads from
            // page 1 with the new filter.
            Refresh(null);
        }
    }
}
