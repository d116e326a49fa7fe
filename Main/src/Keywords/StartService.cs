/*
 * Fills a price comparison grid with the keyword service plans returned by the server, one column
 * per plan, while a loading mask covers the dialog. Refresh fetches the plans off the UI thread,
 * then on the UI thread writes row labels, per-plan values and button states into the base class's
 * text and button arrays, and finally sizes grid columns so only filled columns show.
 */
using MarketingPlatform.Client.Model;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
    public class StartService : MarketingPlatform.Client.StartService, IRefreshable
    {
        /// <summary>
        /// Holds the rows of the last successful fetch and is replaced on each successful Refresh.
        /// </summary>
        KeywordsService[] _serviceArray;
        void Initialize()
        {
        }

        public void Refresh(Action completedCallback = null)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            // The service call runs on a thread-pool task, and the continuation is scheduled on
            // the captured synchronization context so it can touch controls and hide the mask.
            Task.Factory.StartNew(() =>
            {
                return Service.GetKeywordsServices();
            }).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result;

                if (result.IsSuccess)
                {
                    _serviceArray = result.Result.Rows;
                    var length = _serviceArray.Length;
                    // No more plans are shown than there are title columns: with 4 title columns
                    // and 6 plans, length becomes 4 and the last two plans are dropped.
                    length = length > _textTitleArray.Length ? _textTitleArray.Length : length;
                    string[] textNameItems = { "发布平台数量", "平台会员级别", "推广产品数量", "首页关键词数量", "数据报表", "服务时间" };

                    SetPriceVisible(false);

                    InitializeDimensionAndFontSize(textNameItems.Length, length);

                    for (var i = 0; i < textNameItems.Length; i++)
                    {
                        _textNameArray[i].Text = textNameItems[i];
                    }

                    // These three cells of row 1 get fixed text regardless of how many plans came
                    // back.
                    _textArrays[1][0].Text = "VIP会员";
                    _textArrays[1][1].Text = "VIP会员";
                    _textArrays[1][2].Text = "VIP会员";

                    for (var i = 0; i < length; i++)
                    {
                        var service = _serviceArray[i];

                        _textTitleArray[i].Text = string.Format("￥{0}", service.Price);
                        _textArrays[0][i].Text = string.Format("{0}", service.PushPlatformMaxCount);
                        _textArrays[2][i].Text = string.Format("{0}", service.ProductMaxCount);
                        _textArrays[3][i].Text = string.Format("{0}", service.KeywordCount);

                        if (service.AutoUpdateData)
                        {
                            _textArrays[4][i].Text = "每天自动更新";
                        }
                        else
                        {
                            _textArrays[4][i].Text = "每天手动更新";
                        }
                        _textArrays[5][i].Text = service.ServiceLimit;

                        var btn = _buttonArray[i];
                        btn.IsEnabled = service.ButtonEnabled;
                        // The numeric ButtonState is cast to ServicePurchaseType and also kept in
                        // Tag; a value outside the enum matches no case and leaves Content and
                        // Style unchanged.
                        var state = (ServicePurchaseType)service.ButtonState;
                        btn.Tag = service.ButtonState;
                        switch (state)
                        {
                            case ServicePurchaseType.Purchase:
                                btn.Content = "立即申请";
                                _buttonArray[i].Style = (Style)this.Resources["CyanButtonStyle"];
                                break;
                            case ServicePurchaseType.Renewal:
                                btn.Content = "立即申请";
                                _buttonArray[i].Style = (Style)this.Resources["CyanButtonStyle"];
                                break;
                            case ServicePurchaseType.Upgrade:
                                btn.Content = "立即申请";
                                _buttonArray[i].Style = (Style)this.Resources["CyanButtonStyle"];
                                break;
                            case ServicePurchaseType.End:
                                btn.Content = "立即申请";
                                _buttonArray[i].Style = (Style)this.Resources["CyanButtonStyle"];
                                break;
                            // Only Using gets a different caption, and every case applies the same
                            // style.
                            case ServicePurchaseType.Using:
                                btn.Content = "使用中";
                                _buttonArray[i].Style = (Style)this.Resources["CyanButtonStyle"];
                                break;
                            case ServicePurchaseType.ComingSoon:
                                btn.Content = "立即申请";
                                _buttonArray[i].Style = (Style)this.Resources["CyanButtonStyle"];
                                break;
                        }
                    }

                    for (var i = 0; i < length; i++)
                    {
                        // Column 0 holds the row labels, so plan i sits in grid column i + 1 and
                        // takes an equal star share.
                        this.MainWrapper.ColumnDefinitions[i + 1].Width = new GridLength(1, GridUnitType.Star);
                        _borderColumnSeperatorArray[i].Visibility = Visibility.Visible;
                    }

                    // Unused columns are hidden from the end: with 4 title columns and length 2,
                    // columns 4 and 3 get zero width and separators 3 and 2 collapse.
                    for (var i = 0; i < (_textTitleArray.Length - length); i++)
                    {
                        this.MainWrapper.ColumnDefinitions[_textTitleArray.Length - i].Width = new GridLength(0);
                        _borderColumnSeperatorArray[_textTitleArray.Length - i - 1].Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // On failure the grid keeps what it showed before, and the server's code and
                    // message go to the app's error display.
                    App.Current.ShowErrorMessage(result.Code, result.Msg);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
