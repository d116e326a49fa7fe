/*
 * A WPF grid that pages through the user's keyword-service products ten at a time and runs per-row
 * actions on them: view, edit, copy, recall, delete, suspend, continue and release options. Each
 * server call runs on CustomTaskScheduler.Current behind a loading mask, and its continuation
 * comes back on the UI thread to update the view model or show the service's error code and
 * message. Initialize decides whether to load the list at all, based on the service model cached
 * in App.Current; Refresh reloads that model first and then calls Initialize. After any action
 * succeeds, the current page is reloaded so the rows, totals and LeftCount match the server.
 * GridMain and UnavailableWrapper are toggled so that only one of them is visible.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Keywords;
using MarketingPlatform.Client.Model;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using Xceed.Wpf.Toolkit;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;


namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// ProductList.xaml 的交互逻辑
    /// </summary>
    public partial class ProductList : Grid, IRefreshable
    {
        /// <summary>
        /// Bound as the DataContext; holds the current PageIndex, totals, LeftCount and the Records
        /// collection that every reload rebuilds.
        /// </summary>
        private ProductListViewModel _viewModel;
        /// <summary>
        /// The action code from the last SetUnavailableInfo call, read by
        /// BtnUnavailableButton_Click to decide where its button leads.
        /// </summary>
        private int _code;
        public ProductList()
        {
            InitializeComponent();
            // The same instance is kept in the field so that handlers can update what the XAML
            // bindings display.
            this.DataContext = _viewModel = new ProductListViewModel();
        }

        /// <summary>
        /// Reads the cached service model without fetching it, so callers that need fresh data go
        /// through Refresh, which stores a new model before calling this.
        /// </summary>
        public void Initialize()
        {
            var serviceInfo = App.Current.BaseModel_CurrentKeywordsServiceModel;
            // For these service codes, the list panel is replaced by the "not purchased, open now"
            // prompt with action code 1, and no product request is made.
            if (serviceInfo.Code == 2008 || serviceInfo.Code == 16)
            {
                this.SetUnavailableInfo("您还没有购买此服务", "立即开通", 1);
            }
            else if (serviceInfo.Code == 2004)
            {
                this.SetUnavailableInfo("您还没有购买此服务", "立即开通", 1);
            }
            else
            {
                // Any other code loads the page that the view model currently holds.
                RefreshList();
            }
        }


        /// <summary>
        /// The completedCallback parameter is accepted to satisfy IRefreshable but is not invoked
        /// here.
        /// </summary>
        public void Refresh(Action completedCallback = null)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            // The service call runs off the UI thread; the continuation is scheduled on the
            // synchronization context captured here, so it can touch controls and App state.
            Task.Factory.StartNew(() => Service.GetCurrentKeywordsService(), CancellationToken.None,
                TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                {
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                    var result = t.Result;
                    // This must be stored before Initialize runs, because Initialize reads this
                    // property to choose between the prompt and the list.
                    App.Current.BaseModel_CurrentKeywordsServiceModel = result;
                    Initialize();
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }


        /// <summary>
        /// Fetches page pageIndex with a fixed page size of 10; on success it replaces every row in
        /// Records, and on failure it leaves the existing rows and visibility as they were.
        /// </summary>
        private void RefreshList(int pageIndex)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            // Reading t.Result in the continuation rethrows any exception from GetProductList,
            // wrapped in an AggregateException, on the UI thread.
            Task.Factory.StartNew(() => Service.GetProductList(pageIndex, 10), CancellationToken.None,
                TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                {
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                    var result = t.Result;
                    if (result.IsSuccess)
                    {
                        // PageIndex is taken from the server's reply rather than the requested
                        // value, so the pager shows whatever page the server actually returned.
                        _viewModel.PageIndex = result.Result.PageIndex;
                        _viewModel.TotalCount = result.Result.Total;
                        // LeftCount is what BtnCopy_Click and AddProduct later check against zero
                        // before allowing new products.
                        _viewModel.LeftCount = result.Result.Left;
                        _viewModel.Records.Clear();


                        // ClearUnavailableInfo collapses GridMain as well, so it has to run before
                        // the next line makes GridMain visible again; reversing them would leave
                        // the list hidden.
                        ClearUnavailableInfo();
                        GridMain.Visibility = Visibility.Visible;


                        // 绑定记录信息
                        foreach (ProductSearchResultRecord item in result.Result.Rows)
                        {
                            // Both AuditStatus and Status come from the same item.State; Status is
                            // a direct numeric cast to ProductStatus.
                            _viewModel.Records.Add(new ProductRecordInfo
                            {
                                Id = item.Id,
                                Index = item.Index,
                                Name = item.Name,
                                AddedDate = item.AddTime,
                                AuditStatus = new Audit { State = item.State, StateDesc = item.StateDesc },
                                Status = (ProductStatus)item.State,                   
                            });
                        }
                    } 
                    else
                    {
                        // On failure only the error is shown; the old rows, totals and LeftCount
                        // stay in place.
                        ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// The public overload reloads the current page; action handlers call it after a dialog
        /// returns true.
        /// </summary>
        public void RefreshList()
        {
            RefreshList(_viewModel.PageIndex);
        }


        /// <summary>
        /// Ignores the event arguments and reloads the page number currently held in
        /// _viewModel.PageIndex.
        /// </summary>
        private void DataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            RefreshList(_viewModel.PageIndex);
        }




        #region Record操作
        /// <summary>
        /// With a null dataItem this opens an empty "new product" dialog straight away; otherwise
        /// it first loads the product by Id and opens the dialog only if that load succeeds. In
        /// both cases a true dialog result reloads the current page.
        /// </summary>
        private void ShowEditor(ProductRecordInfo dataItem, bool isReadOnly, bool canEditContent)
        {
            var dialogContent = new AddProduct();
            var ProductEditor = dialogContent.ProductInfo;




            string title = "";
            // The "view" prefix is used only for read-only with no content editing, so BtnEdit's
            // (true, true) call still gets the "edit" prefix. The prefix is used only in the
            // dataItem branch; the add branch has its own fixed title.
            if (isReadOnly && !canEditContent)
            {
                title = "查看 - ";
            }
            else
            {
                title = "编辑 - ";
            }



            if (dataItem != null)
            {
                dialogContent.IsEdit = true;
                
                ProductEditor.SetCanEditContent(canEditContent);
                ProductEditor.SetReadOnly(isReadOnly);

                // The editor reports its save outcome through this callback, and closing with that
                // value is what makes ShowDialog below return it.
                ProductEditor.SaveCompleteCallback = dialogResult =>
                {
                    ThirdLevelMenuButtonDialog.Close(dialogContent, dialogResult);
                };

                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                // The dialog is built in the continuation after LoadProduct, so it never opens
                // with empty fields; on failure no dialog appears.
                Task.Factory.StartNew(() => Service.GetProductInfo(dataItem.Id), CancellationToken.None,
                    TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                    {
                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                        var result = t.Result;
                        if (result.IsSuccess)
                        {
                            var model = result.Result;
                            ProductEditor.LoadProduct(model);
                            ProductEditor.ScrollToTop();
                            // The dialog is shown with a fixed 955 by 630 size, blocks until
                            // closed, and is owned by this grid.
                            bool? dialogResult = ThirdLevelMenuButtonDialog.ShowDialog(title + dataItem.Name, dialogContent, null, true, SizeToContent.Manual, 955d, 630d, this);
                            if (dialogResult == true)
                            {
                                RefreshList();
                            }
                        }
                        else
                        {
                            ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // Reset clears anything left in the fresh editor before it opens in add mode, with
                // content editing off and read-only off.
                ProductEditor.SetCanEditContent(false);
                ProductEditor.SetReadOnly(false);
                ProductEditor.Reset();

                ProductEditor.SaveCompleteCallback = dialogResult =>
                {
                    ThirdLevelMenuButtonDialog.Close(dialogContent, dialogResult);
                };
                ProductEditor.ScrollToTop();
                bool? dialogResult2 = ThirdLevelMenuButtonDialog.ShowDialog("新增产品", dialogContent, null, true, SizeToContent.Manual, 955d, 630d, this);
                if (dialogResult2 == true)
                {
                    RefreshList();
                }
            }
        }
        /// <summary>
        /// Refreshes the user info from the server first, so AddProduct checks the current audit
        /// state rather than a cached one.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => App.Current.RefreshUserInfo(), CancellationToken.None, TaskCreationOptions.None,
                CustomTaskScheduler.Current).ContinueWith(t =>
                {
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                    var result = t.Result;
                    if (result.IsSuccess)
                    {
                        this.AddProduct();
                    }
                    else
                    {
                        ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Runs two checks before opening the editor: first the company audit state, then the
        /// remaining product quota.
        /// </summary>
        void AddProduct()
        {
            var status = (UserStatus)App.Current.UserModel.Audit.State;
            switch (status)
            {
                // Draft, Failure and FilesFailure all stop here. The user sees a message to
                // complete and submit company details, the dialog is closed with false, and the
                // main window jumps to the account page.
                case UserStatus.Draft:
                case UserStatus.Failure:
                case UserStatus.FilesFailure:
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "请完善公司资料并提交认证");
                    ThirdLevelMenuButtonDialog.Close(this, false);
                    MainWindow.Current.JumpToAccount();
                    return;
            }




            // Only an exact zero blocks adding; the value comes from the last successful list
            // load.
            if (_viewModel.LeftCount == 0)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "已经超过了当前套餐的产品数量，\r\n请联系客服升级！");
                return;
            }




            this.ShowEditor(null, false, false);
        }
        private void BtnView_Click(object sender, RoutedEventArgs e)
        {
            // The row's DataContext is taken as the record; each row button relies on being
            // templated over a ProductRecordInfo.
            var dataItem = ((FrameworkElement)sender).DataContext as ProductRecordInfo;
            this.ShowEditor(dataItem, true, false);
        }
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            var dataItem = ((FrameworkElement)sender).DataContext as ProductRecordInfo;           
            // Records that allow release options open read-only but with content editing enabled;
            // all others open fully editable.
            if (dataItem.CanSetReleaseOption)
            {
                this.ShowEditor(dataItem, true, true);
            }
            else
            {
                this.ShowEditor(dataItem, false, false);
            }
        }
        /// <summary>
        /// Asks for a copy count, capped by both the remaining quota and 50, then copies the record
        /// on the server and reloads the page.
        /// </summary>
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            var dataItem = ((FrameworkElement)sender).DataContext as ProductRecordInfo;


            if (_viewModel.LeftCount == 0)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "已经超过了当前套餐的产品数量，\r\n请联系客服升级！");
                return;
            }


            // The cap is min(50, LeftCount). For example, LeftCount 12 gives a maximum of 12, and
            // LeftCount 80 gives 50; zero has already returned above.
            int maxCopy = 50;
            if (_viewModel.LeftCount < maxCopy)
            {
                maxCopy = _viewModel.LeftCount;
            }

            var dialog = new CopyTimes(maxCopy);
            // The count dialog sizes to its content and is given a null owner argument, unlike the
            // editor dialog.
            var dialogResult = ThirdLevelMenuButtonDialog.ShowDialog("复制次数", dialog, null, false, SizeToContent.WidthAndHeight, 955d, 630d, null);
            if (dialogResult == true)
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                // dialog.Times is read when the task starts, after the dialog has closed with
                // true.
                Task.Factory.StartNew(() => Service.CopyKeywordsProduct(dataItem.Id, dialog.Times), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                {
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                    var result = t.Result;
                    if (result.IsSuccess)
                    {
                        ThirdLevelMenuButtonDialog.ShowMessage(this, "复制成功！", true);

                        RefreshList(_viewModel.PageIndex);
                    }
                    else
                    {
                        ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());
            }


        }
        /// <summary>
        /// Only action code 1 does anything: it sends the user to the page for opening the keywords
        /// service. Other codes are ignored.
        /// </summary>
        private void BtnUnavailableButton_Click(object sender, RoutedEventArgs e)
        {
            switch (_code)
            {
                case 1:
                    MainWindow.Current.JumpToKeywordsStartService();
                    break;
            }
        }


        /// <summary>
        /// Collapses both panels; callers that show the list must set GridMain visible afterwards.
        /// </summary>
        private void ClearUnavailableInfo()
        {
            GridMain.Visibility = Visibility.Collapsed;
            UnavailableWrapper.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Code 1 selects the "service unavailable" presentation and any other value selects "no
        /// data"; the code is saved for the button handler.
        /// </summary>
        private void SetUnavailableInfo(string description, string buttonText, int code)
        {
            GridMain.Visibility = Visibility.Collapsed;
            UnavailableWrapper.Visibility = Visibility.Visible;
            if (code == 1)
            {
                UnavailableWrapper.SetServiceUnavailable(description, buttonText);
            }
            else
            {
                UnavailableWrapper.SetNoData(description, buttonText);
            }
            _code = code;

        }

        /// <summary>
        /// Re-fetches the service model rather than just the list, so a service that has just been
        /// bought or has expired takes effect.
        /// </summary>
        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.Refresh();
        }


        /// <summary>
        /// Recalls the product on the server; on success it shows a message and reloads the current
        /// page so the row's state updates.
        /// </summary>
        private void BtnRecall_Click(object sender, RoutedEventArgs e)
        {
            var dataItem = ((FrameworkElement)sender).DataContext as ProductRecordInfo;
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => Service.RecallKeywordsProduct(dataItem.Id), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "撤回成功！", true);

                    RefreshList(_viewModel.PageIndex);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Skips silently when the row carries no record. The dialog receives the get and edit
        /// service methods as delegates and does its own loading and saving.
        /// </summary>
        private void BtnReleaseOption_Click(object sender, RoutedEventArgs e)
        {
            var dataItem = (sender as FrameworkElement).DataContext as ProductRecordInfo;
            if (dataItem != null)
            {
                var dialog = new ReleaseOptionDialog(dataItem.Id, Service.GetProductReleaseOption, Service.EditProductReleaseOption);
                // Owning the dialog by the main window keeps it above that window; ShowDialog
                // blocks, so the mask stays on until it closes.
                dialog.Owner = System.Windows.Application.Current.MainWindow;
                ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, true);
                dialog.ShowDialog();
                ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, false);
            }
        }

        /// <summary>
        /// Deletes only after the main window's confirmation returns true; false or null cancels
        /// without any server call.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var dataItem = ((FrameworkElement)sender).DataContext as ProductRecordInfo;
            ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, true);
            var dialogResult = MainWindow.Current.ShowDialog($"确认删除 '{dataItem.Name}'？");
            ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, false);
            if (dialogResult != true)
            {
                return;
            }
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => Service.DeleteProduct(dataItem.Id), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "删除成功！", true);

                    RefreshList(_viewModel.PageIndex);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Suspends promotion of the product; a successful call reloads the current page so the row
        /// shows its new state and the buttons available for it.
        /// </summary>
        private void BtnSuspend_Click(object sender, RoutedEventArgs e)
        {
            var dataItem = ((FrameworkElement)sender).DataContext as ProductRecordInfo;
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => Service.SuspendProduct(dataItem.Id), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "暂停推广成功！", true);

                    RefreshList(_viewModel.PageIndex);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Resumes promotion of a suspended product, with the same flow of mask, message on
        /// success, and page reload or error display as suspend.
        /// </summary>
        private void BtnContinue_Click(object sender, RoutedEventArgs e)
        {
            var dataItem = ((FrameworkElement)sender).DataContext as ProductRecordInfo;
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => Service.ContinueProduct(dataItem.Id), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;
                if (result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "继续推广成功！", true);

                    RefreshList(_viewModel.PageIndex);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        #endregion
    }
}
