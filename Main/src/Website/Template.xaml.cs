/*
 * Builds a card for one website template. The constructor fills the thumbnail from the record,
 * sets TxtName and then hides it, and picks the main button label from WebsiteServiceAvailable.
 * The enable button hands the record to a caller-set callback, which is skipped when null.
 * Preview, or a left click on the thumbnail, opens the record's non-empty Url in a browser.
 */
namespace MarketingPlatform.Client.Website
{
    using MarketingPlatform.Client.Model;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Template.xaml 的交互逻辑
    /// </summary>
    public partial class Template
    {
        public Action<WebsiteTemplateRecordModel> EnableTemplateCallback { get; set; }

        public WebsiteTemplateRecordModel DataItem => this._dataItem;

        private WebsiteTemplateRecordModel _dataItem;

        public Template(WebsiteTemplateRecordModel dataItem)
        {
            this.InitializeComponent();
            this._dataItem = dataItem;
            this.TxtName.Text = dataItem.Title;
            // A null Thumbnail makes the Uri constructor throw, so the record must carry one;
            // relative paths are accepted.
            this.ImageWebsite.Source = new BitmapImage(new
                System.Uri(dataItem.Thumbnail, System.UriKind.RelativeOrAbsolute));

            if (this._dataItem.WebsiteServiceAvailable)
            {
                BtnStart.Content = "启用";
            }
            else
            {
                BtnStart.Content = "开通";
            }
            TxtName.Visibility = Visibility.Hidden;
        }
        
        private void ButtonEnable_Click(object sender, RoutedEventArgs e)
        {
            if (this.EnableTemplateCallback != null)
                this.EnableTemplateCallback(this._dataItem);
        }

        private void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this._dataItem.Url))
                Util.StartBrowser(this._dataItem.Url);
        }

        private void ImageWebsite_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Passes a null sender and null args; the preview handler never reads either.
            this.ButtonPreview_Click(null, null);
        }
    }
}
