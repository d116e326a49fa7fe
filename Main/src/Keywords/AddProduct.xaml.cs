/*
 * Shows a product form, or in its place a panel whose button jumps to starting the keywords
 * service, depending on the keywords-service result cached on App.Current. Refresh first sends
 * users whose audit state is Draft, Failure or FilesFailure to the account page and closes the
 * dialog. Otherwise, unless IsEdit is set, it fetches the service status off the UI thread, stores
 * it on App.Current and calls Initialize, which reads that cached model to choose the panel.
 * Closing is passed on to the form only while the form is showing.
 */
using MarketingPlatform.Client.Model;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
	/// <summary>
	/// 添加产品
	/// </summary>
	public partial class AddProduct : Grid, IRefreshable, IClosable
	{
		/// <summary>
		/// 0 while the product form is showing. SetUnavailableInfo sets it to 1, and
		/// ClearUnavailableInfo sets it back to 0.
		/// </summary>
		private int _code;

		public bool IsEdit { get; set; }

		public AddProduct()
		{
			InitializeComponent();

			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			// When the form finishes saving, it closes the enclosing dialog with its own result.
			ProductInfo.SaveCompleteCallback = delegate (bool dialogResult)
			{
				ThirdLevelMenuButtonDialog.Close(this, dialogResult);
			};

			ProductInfo.Reset();
		}

		public void Closing(CancelEventArgs e)
		{
			if (_code == 0)
			{
				ProductInfo.Closing(e);
			}
		}

		public void Initialize()
		{
			BaseModel<CurrentKeywordsServiceModel> model = App.Current.BaseModel_CurrentKeywordsServiceModel;

			// These codes are checked before IsSuccess, so they always show the unavailable panel.
			// Any other failure shows an error and leaves the current panel as it was.
			if (model.Code == 2008)
			{
				SetUnavailableInfo("您还没有购买此服务", "立即开通", 1);
				return;
			}
			if (model.Code == 2005 || model.Code == 17)
			{
				SetUnavailableInfo("您购买的服务已过期", "立即开通", 1);
				return;
			}

			if (model.IsSuccess)
			{
				ClearUnavailableInfo();
			}
			else
			{
				ThirdLevelMenuButtonDialog.ShowErrorMessage(this, model.Code, model.Msg);
			}
		}

		public void Refresh(Action completedCallback = null)
		{
			switch ((UserStatus)App.Current.UserModel.Audit.State)
			{
				case UserStatus.Draft:
				case UserStatus.Failure:
				case UserStatus.FilesFailure:
					ThirdLevelMenuButtonDialog.ShowMessage(this, "请完善公司资料并提交认证");
					ThirdLevelMenuButtonDialog.Close(this, false);
					MainWindow.Current.JumpToAccount();
					return;
				default:
					break;
			}

			// In edit mode nothing is refetched and Initialize is not called, so the panel stays
			// as it is.
			if (IsEdit)
			{
				return;
			}

			ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
			// The fetch runs on CustomTaskScheduler. The continuation runs on the context captured
			// here, so the mask and Initialize are updated from the calling thread. If the fetch
			// faults, t.Result throws after the mask is already hidden.
			Task.Factory.StartNew(() =>
			{
				return Service.GetCurrentKeywordsService();
			}, default(System.Threading.CancellationToken), TaskCreationOptions.None, Common.CustomTaskScheduler.Current).ContinueWith((Task<BaseModel<CurrentKeywordsServiceModel>> t) =>
			{
				ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
				var model = t.Result;
				App.Current.BaseModel_CurrentKeywordsServiceModel = model;
				Initialize();
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void BtnUnavailableButton_Click(object sender, RoutedEventArgs e)
		{
			MainWindow.Current.JumpToKeywordsStartService();
		}

		void ClearUnavailableInfo()
		{
			ProductInfo.Visibility = Visibility.Visible;
			GridUnavailable.Visibility = Visibility.Collapsed;
			_code = 0;
		}

		void SetUnavailableInfo(string text, string buttonText, int code)
		{
			ProductInfo.Visibility = Visibility.Collapsed;
			GridUnavailable.Visibility = Visibility.Visible;

			TxtUnavailableText.Text = text;
			BtnUnavailableButton.Content = buttonText;
			_code = code;
		}
	}
}
