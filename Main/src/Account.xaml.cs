/*
 * Edits the signed-in user's contact and company details. Refresh loads the user and the top-level
 * industry list together. Save sends the form back and reads the user again. The upload buttons
 * put a picture's address into a text box. Each action follows the same order: show the loading
 * mask, run the service calls on a pool thread through CustomTaskScheduler, then hide the mask and
 * update controls in a continuation on the synchronization context captured when the action
 * started. That capture means these methods must be called on the UI thread.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MarketingPlatform.Client
{
    /// <summary>
    /// 账户信息：联系人与公司资料，保存草稿或提交认证
    /// </summary>
    public partial class Account : ScrollViewer, IRefreshable
    {
        /// <summary>
        /// Static, so every Account instance shares one uploader; it only turns bytes into an
        /// address and keeps no per-form state.
        /// </summary>
        private static IUploadImageManager _UploadImageManager = new UploadImageManagerQiniu();

        public Account()
        {
            InitializeComponent();
            // SetModel selects by matching user.Sex against these exact strings. Any other value
            // leaves no selection, and GetModel then sends Sex as null.
            ComboboxSex.ItemsSource = new[] { "男", "女" };
        }

        public void Refresh(Action completedCallback = null)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            // Both service calls run one after the other on the same pool thread. The tuple
            // carries both results to the continuation. RefreshUserInfo also replaces
            // App.Current.UserModel on success.
            Task.Factory.StartNew(() => Tuple.Create(App.Current.RefreshUserInfo(), Service.GetIndustryCategoriesByParent("0")),
                CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var user = t.Result.Item1;
                var industries = t.Result.Item2;
                // The industry list is bound before SetModel runs, so company.Industry can find
                // its item in ComboboxIndustry. If this call fails, the industry combobox keeps
                // its old items.
                if (industries.IsSuccess)
                {
                    ComboboxIndustry.ItemsSource = industries.Result.Rows;
                }
                if (user.IsSuccess)
                {
                    SetModel(user.Result);
                }
                else
                {
                    // Only the user call reports an error; a failed industry call is passed over
                    // without a message.
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, user.Code, user.Msg);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void SetModel(UserModel model)
        {
            // A missing part is replaced with an empty object, so its fields are set to null and
            // show as empty instead of throwing.
            var user = model.UserInfo ?? new UserInfo();
            var company = model.CompanyInfo ?? new CompanyInfo();
            var audit = model.Audit ?? new Audit();

            TxtAuditState.Text = audit.StateDesc;
            // Only the two failure states add the reason. For example, a StateDesc of "A" with a
            // StateMsg of "B" shows "A：B"; other states show StateDesc alone.
            if ((audit.State == (int)UserStatus.Failure || audit.State == (int)UserStatus.FilesFailure) && !string.IsNullOrEmpty(audit.StateMsg))
            {
                TxtAuditState.Text += "：" + audit.StateMsg;
            }

            TxtName.Text = user.Name;
            ComboboxSex.SelectedItem = user.Sex;
            TxtTel.Text = user.Tel;
            TxtMobile.Text = user.Mobile;
            TxtMobileBackup.Text = user.MobileBackup;
            TxtQQ.Text = user.QQ;

            TxtCompanyName.Text = company.Name;
            ComboboxIndustry.SelectedValue = company.Industry;
            TxtWebsite.Text = company.Website;
            TxtAddress.Text = company.Address;
            TxtCompanyLogo.Text = company.CompanyLogo;
            TxtQRCode.Text = company.QRCode;
            TxtCompanyLicense.Text = company.CompanyLicense;
            TxtIntroduce.Text = company.Introduce;
        }

        /// <summary>
        /// The contact and company text fields are trimmed. The three picture addresses and the
        /// introduction are taken as typed. A combobox with nothing selected gives null.
        /// </summary>
        private UserModel GetModel()
        {
            return new UserModel
            {
                UserInfo = new UserInfo
                {
                    Name = TxtName.Text.Trim(),
                    Sex = ComboboxSex.SelectedItem as string,
                    Tel = TxtTel.Text.Trim(),
                    Mobile = TxtMobile.Text.Trim(),
                    MobileBackup = TxtMobileBackup.Text.Trim(),
                    QQ = TxtQQ.Text.Trim(),
                },
                CompanyInfo = new CompanyInfo
                {
                    Name = TxtCompanyName.Text.Trim(),
                    Industry = ComboboxIndustry.SelectedValue as string,
                    Website = TxtWebsite.Text.Trim(),
                    Address = TxtAddress.Text.Trim(),
                    CompanyLogo = TxtCompanyLogo.Text,
                    QRCode = TxtQRCode.Text,
                    CompanyLicense = TxtCompanyLicense.Text,
                    Introduce = TxtIntroduce.Text,
                },
            };
        }

        private void BtnSaveDraft_Click(object sender, RoutedEventArgs e)
        {
            // A draft save skips the verification request in Save.
            Save(true, "保存成功");
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // A submit saves and then asks for verification in the same background task.
            Save(false, "提交成功");
        }

        /// <summary>
        /// Saves the fields; a submit then asks for verification. Either way the user is fetched
        /// again, so the product screens see the new audit state.
        /// </summary>
        private void Save(bool isDraft, string successMessage)
        {
            // The form is read here on the UI thread, because WPF controls cannot be read from the
            // pool thread the task runs on.
            var model = GetModel();
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() =>
            {
                var result = Service.EditUserInfo(model, isDraft);
                // Verification is requested only after a successful non-draft save. Its result
                // then replaces the save result, so the message shown reflects the check.
                if (result.IsSuccess && !isDraft)
                {
                    result = Service.CheckUserInfo();
                }
                var user = App.Current.RefreshUserInfo();
                return Tuple.Create(result, user);
            }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                var result = t.Result.Item1;
                var user = t.Result.Item2;
                if (user.IsSuccess)
                {
                    // The form is refilled from the server's copy whenever the fetch succeeds,
                    // even after a failed save. Edits the server did not accept are therefore
                    // replaced by what it holds.
                    SetModel(user.Result);
                }
                if (result.IsSuccess)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, successMessage, true);
                }
                else
                {
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, result.Code, result.Msg);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Uploads the chosen picture and puts its address in the text box named by the button's
        /// Tag.
        /// </summary>
        private void BtnUpload_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag must hold the target TextBox itself; any other Tag makes this cast
            // throw.
            var textBox = (TextBox)((Button)sender).Tag;
            var dialog = new OpenFileDialog { Filter = "图片文件(*png,*.jpg)|*.png;*.jpg;*.jpeg" };
            // ShowDialog returns bool?, so both false and null count as cancelled.
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            // The path is copied out before the task starts, so the pool thread never touches the
            // dialog.
            var fileName = dialog.FileName;
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() =>
            {
                var data = File.ReadAllBytes(fileName);
                // The limit is 204800 bytes, which is 200 × 1024. toJpeg is true, so even a small
                // PNG is re-encoded as JPEG, which matches the .jpg name and image/jpeg type the
                // upload uses.
                ImageUtils.EnsureImageSize(ref data, 204800, true);
                return _UploadImageManager.UploadImage(data);
            }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                // A read, resize or upload error faults the task. Task.Exception is an
                // AggregateException, so the real message sits in InnerException.
                if (t.Exception != null)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", t.Exception.InnerException?.Message, false);
                    return;
                }
                // On success the box receives the uploaded picture's address, which GetModel later
                // sends with the company data.
                textBox.Text = t.Result;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
