/*
 * Runs a WPF form where the user enters a product listing: title, several keyword boxes, price,
 * unit, rich-text details and up to three images. The listing is then published to B2B sites
 * picked in a dialog. Reset pushes a blank model through SetViewModel, and SyncImage rebuilds the
 * image grid from the view model's ImageRecordList after every change to that list. Image picks
 * are read from disk, shrunk on CustomTaskScheduler, and finished on the UI thread. On submit,
 * local images are uploaded, their paths are replaced with the returned values, and the release
 * request is sent in the same background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using System.IO;
using System.Threading.Tasks;
using MarketingPlatform.Client.Model;
using System.Threading;
using MarketingPlatform.Client.Common;
using System.Text.RegularExpressions;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Windows.Markup;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;

namespace MarketingPlatform.Client.Keywords
{
    public partial class BusinessInfo : Grid, IRefreshable
    {
        /// <summary>
        /// Invoked only after a successful publish, once Reset has already cleared the form.
        /// </summary>
        public Action SaveCompleteCallback { get; internal set; }
        public Action MovePreviousCallback { get; internal set; }

        public BusinessInfo()
        {
            InitializeComponent();

            // The same view-model instance is kept in _viewModel; SetValidatable later detaches
            // and reattaches this exact instance.
            this.DataContext = _viewModel = new BusinessInfoViewModel();
            // The unit list is a static list shared by every instance of this control.
            ComboboxUnit.ItemsSource = ProductUnitList;

            // In the designer, editor setup and Reset are skipped, so the form shows only its XAML
            // defaults.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // 1024 * 200 = 204,800 bytes, the same cap the click handlers pass to
                // ImageUtils.EnsureImageSize.
                this.TxtContent.ImageMaxSizeBytes = 1024 * 200;
                this.TxtContent.ImageTypeFilter = "图片文件(*png,*.jpg,*.gif)|*.png;*.jpg;*.jpeg;*.gif";
                this.TxtContent.ShowMessageCallback = msg =>
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, msg);
                };
                Reset();
            }

            // Focus is deferred to Loaded because the control is not yet in a visual tree while
            // the constructor runs.
            this.Loaded += (sender, e) =>
            {
                TxtTitle.Focus();
            };
        }

        /// <summary>
        /// The continuation uses the synchronization context current at call time, so Refresh must
        /// be called on the UI thread for the visibility changes to be legal.
        /// </summary>
        public void Refresh(Action completedCallback = null)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
            Task.Factory.StartNew(() => Service.GetCurrentKeywordsService(), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current)
                .ContinueWith(t =>
                {
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                    var model = t.Result;
                    // Stores the fetched state on App, so it is kept beyond this control.
                    App.Current.BaseModel_CurrentKeywordsServiceModel = model;
                    // Code 2008 swaps the form for the unavailable panel; any other code shows the
                    // form.
                    if (model.Code == 2008) // 您还没有购买此服务
                    {
                        SetUnavailableInfo("您还没有购买此服务", "立即开通");
                    }
                    else
                    {
                        ClearUnavailableInfo();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// One image slot. IsAdded false marks the placeholder tile that opens the file picker.
        /// Path is either a local file path or an http address. Stream holds the resized bytes of a
        /// local image, and Image points back to the grid element showing it.
        /// </summary>
        public class ImageRecord
        {
            public bool IsAdded { get; set; }

            public String Path { get; set; }

            public System.IO.MemoryStream Stream { get; set; }

            public Image Image { get; set; }
        }

        private BusinessInfoViewModel _viewModel;

        /// <summary>
        /// The clicked element's Tag carries its ImageRecord. A placeholder starts a multi-file
        /// batch add, while an added image is replaced by a single picked file. The original Path,
        /// Stream and IsAdded are captured first, so any failure restores the record unchanged.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image image = (Image)sender;
            ImageRecord info = (ImageRecord)image.Tag;
            if (_isReadOnly)
            {
                return;
            }
            else
            {
                if (!info.IsAdded)
                {
                    AddImageBatch(info);
                }
                else
                {
                    var fileDialog = new OpenFileDialog { Filter = "图片文件(*png,*.jpg)|*.png;*.jpg;*.jpeg" };
                    if (fileDialog.ShowDialog() == true)
                    {
                        var filePath = fileDialog.FileName;

                        // undo
                        var originalPath = info.Path;
                        var originalStream = info.Stream;
                        var originalIsAdded = info.IsAdded;
                        // This try covers opening and reading the file and scheduling the task;
                        // failures inside the UI continuation are handled by the inner try
                        // instead.
                        try
                        {
                            using (var stream = File.OpenRead(filePath))
                            {
                                var data = new byte[stream.Length];
                                stream.Read(data, 0, data.Length);
                                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                                Task.Factory.StartNew(() =>
                                {
                                    // data is passed by ref and captured by both lambdas, so if
                                    // EnsureImageSize swaps in a smaller array, the continuation
                                    // builds the stream from that new array.
                                    ImageUtils.EnsureImageSize(ref data, 1024 * 200);
                                }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                                {
                                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                                    // A non-null exception here means the resize failed; the
                                    // record has not been touched yet, so nothing needs undoing.
                                    if (t.Exception != null)
                                    {
                                        var exceptionMsg = t.Exception?.InnerException?.Message;
                                        ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", exceptionMsg);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            info.Stream = new MemoryStream(data);
                                            info.Path = filePath;
                                            info.IsAdded = true;
                                            var bitmap = new BitmapImage();
                                            bitmap.BeginInit();
                                            bitmap.StreamSource = info.Stream;
                                            bitmap.EndInit();
                                            image.Source = bitmap;
                                            // After the record changes, SyncImage re-renders every
                                            // image from its record, including this one.
                                            _viewModel.NotifyHasProductImageChanged();
                                            SyncImage();
                                        }
                                        catch (Exception ex)
                                        {
                                            // undo
                                            info.Path = originalPath;
                                            info.Stream = originalStream;
                                            info.IsAdded = originalIsAdded;

                                            Logger.Log(Logger.GetExceptionDetails(ex));
                                            ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", ex.Message);
                                        }
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                            }
                        }
                        catch (Exception ex)
                        {
                            // undo
                            info.Path = originalPath;
                            info.Stream = originalStream;
                            info.IsAdded = originalIsAdded;

                            Logger.Log(Logger.GetExceptionDetails(ex));
                            ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Name and Code are identical in every entry. The first entry is the custom choice, which
        /// ComboBox_SelectionChanged turns into an empty Unit for free typing.
        /// </summary>
        public static List<CodeNamePair> ProductUnitList = new List<CodeNamePair>
        {
            new CodeNamePair(){ Name =　"自定义", Code = "自定义" },
            new CodeNamePair(){ Name =　"套", Code = "套" },
            new CodeNamePair(){ Name =　"个", Code = "个" },
            new CodeNamePair(){ Name =　"台", Code = "台" },
            new CodeNamePair(){ Name =　"斤", Code = "斤" },
            new CodeNamePair(){ Name =　"千克", Code = "千克" },
            new CodeNamePair(){ Name =　"吨", Code = "吨" },
            new CodeNamePair(){ Name =　"箱", Code = "箱" },
            new CodeNamePair(){ Name =　"瓶", Code = "瓶" },
            new CodeNamePair(){ Name =　"盒", Code = "盒" },
            new CodeNamePair(){ Name =　"桶", Code = "桶" },
            new CodeNamePair(){ Name =　"件", Code = "件" },
        };

        /// <summary>
        /// A single static instance is shared by all forms; it is called from the background task
        /// in BtnOk_Click.
        /// </summary>
        private static IUploadImageManager _UploadImageManager = new UploadImageManagerQiniu();

        /// <summary>
        /// A blank model clears every field and keyword box and reduces the images to one
        /// placeholder. Validation is switched off so the empty form shows no errors.
        /// </summary>
        public void Reset()
        {
            SetViewModel(new BusinessInfoModel());
            this.TxtContent.HtmlText = "";
            SetValidatable(false);
        }

        /// <summary>
        /// Runs inside BtnOk_Click's background task. Only added records whose path does not start
        /// with "http" are uploaded, because the others are already remote. Each such Path is
        /// overwritten with the returned value, so a second submit does not upload the same image
        /// again.
        /// </summary>
        private void UploadImage(BusinessInfoModel model)
        {
            foreach (var image in _viewModel.ImageRecordList)
            {
                if (image.IsAdded)
                {
                    var path = image.Path;
                    if (!string.IsNullOrEmpty(path) && !path.StartsWith("http"))
                    {
                        var data = image.Stream.ToArray();
                        image.Path = _UploadImageManager.UploadImage(data);
                    }
                }
            }
            // The final value is the added paths, in list order, joined by '|'; the placeholder is
            // excluded. For example, one remote record and one local file give two returned paths
            // joined as "first|second".
            model.Image = string.Join("|", 
                from p in _viewModel.ImageRecordList
                where p.IsAdded
                select p.Path);
        }

        /// <summary>
        /// Validation is enabled first so the view model computes its errors, and keyword boxes are
        /// collected before the keyword check reads ProductKeywords. The checks run in order
        /// (view-model errors, keywords, details, then GetModel), and each stops at its first
        /// message.
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            SetValidatable(true);
            SetViewModelKeywords();
            if (_viewModel.HasError)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, _viewModel.FirstErrorMessage);
                return;
            }
            if (string.IsNullOrWhiteSpace(_viewModel.ProductKeywords))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "“关键词”是必填项！");
                return;
            }
            // Checks the editor's Text rather than HtmlText.
            if (string.IsNullOrWhiteSpace(this.TxtContent.Text))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "“详细内容”不能为空！");
                return;
            }
            // GetModel returns null after showing its own message, so nothing more is shown here.
            var model = GetModel();
            if (model != null)
            {
                // 选择B2B网址
                var dialog = new BusinessInfoB2bList();
                dialog.Initialize(model);
                var result = ThirdLevelMenuButtonDialog.ShowDialog("选择B2B网站", dialog, null, true, SizeToContent.Manual, 600, 600, this);
                // Anything other than an explicit true, including closing the dialog, cancels the
                // publish.
                if (result != true)
                {
                    return;
                }

                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                // Uploading and releasing share one task, so an upload exception skips the release
                // and surfaces in t.Exception below.
                Task.Factory.StartNew(() =>
                {
                    UploadImage(model);
                    return Service.ManualReleaseBusinessInfo(model);
                }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current)
                    .ContinueWith(t =>
                    {
                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                        if (t.Exception != null)
                        {
                            // Only the inner exception's message is shown; the default text is
                            // used when that message is missing or empty.
                            var exceptionMsg = t.Exception?.InnerException?.Message;
                            if (string.IsNullOrEmpty(exceptionMsg))
                            {
                                exceptionMsg = "提交失败！";
                            }
                            ThirdLevelMenuButtonDialog.ShowMessage(this, exceptionMsg);
                        }
                        else
                        {
                            var response = t.Result;
                            if (response.IsSuccess)
                            {
                                ThirdLevelMenuButtonDialog.ShowMessage(this, "发布成功", "", true);
                                Reset();
                                SaveCompleteCallback?.Invoke();
                            }
                            else
                            {
                                // The server's code and message are passed on, and the form keeps
                                // its contents so the user can retry.
                                ThirdLevelMenuButtonDialog.ShowErrorMessage(this, response.Code, response.Msg);
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// The form is cleared before it closes, so it is empty if it is shown again.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Reset();
            ThirdLevelMenuButtonDialog.Close(this);
        }

        /// <summary>
        /// Switching ShouldValidate and resetting the view model before rebinding makes the re-read
        /// bindings reflect the new validation mode. Assigning the same DataContext again would
        /// raise no change, which is why null is set in between.
        /// </summary>
        private void SetValidatable(bool shouldValidate)
        {
            _viewModel.ShouldValidate = shouldValidate;
            _viewModel.Reset();
			// WPF Hack，否则 PropertyChange 无法触发
            this.DataContext = null;
            this.DataContext = _viewModel;
        }

        /// <summary>
        /// Re-collects the keyword boxes, then rejects the input if any keyword is digits only
        /// ("123" fails, "a123" passes). Price is parsed with decimal.TryParse in the current
        /// culture, so an empty field fails. The editor's HTML is read last.
        /// </summary>
        private BusinessInfoModel GetModel()
        {
            SetViewModelKeywords();
            var keywords = BusinessHelper.GetProductKeywords(_viewModel.ProductKeywords);
            foreach (var keyword in keywords)
            {
                if (Regex.IsMatch(keyword, @"^\d+$"))
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "“关键词”不能都是数字！");
                    return null;
                }
            }
            decimal price;
            if (!decimal.TryParse(_viewModel.Price, out price))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "“单价”输入不正确！只能输入数字。");
                return null;
            }
            try
            {
                _viewModel.Description = this.TxtContent.HtmlText;
            }
            catch (Exception ex)
            {
                // A failure reading the editor's HTML is logged, reported asynchronously and
                // shown, and no model is built.
                var exceptionMsg = Logger.GetExceptionDetails(ex);
                Logger.Log(exceptionMsg);
                Report.ReportExceptionAsync(exceptionMsg);
                ThirdLevelMenuButtonDialog.ShowMessage(this, ex.Message);
                return null;
            }
            return new BusinessInfoModel
            {
                Name = _viewModel.Title?.Trim(),
                Keywords = string.Join("|", keywords),
                MainDetails = _viewModel.Description,
                Price = price,
                ProUnit = _viewModel.Unit?.Trim(),
            };
        }

        /// <summary>
        /// Copies a model into the view model, the keyword boxes and the image list, and ends with
        /// SyncImage so the grid matches the new list.
        /// </summary>
        private void SetViewModel(BusinessInfoModel model)
        {
            _viewModel.Title = model.Name;
            _viewModel.ProductKeywords = model.Keywords;
            // A zero price is shown as an empty field, so a blank model does not display 0.
            _viewModel.Price = (model.Price == 0) ? "" : String.Format("{0}", model.Price);
            _viewModel.Unit = model.ProUnit;
            // Clearing the selection leaves SelectedValue null, so ComboBox_SelectionChanged does
            // not overwrite the Unit just set.
            ComboboxUnit.SelectedIndex = -1;

            // Keywords are split on commas and assigned to the boxes in order. For example, "a,b"
            // with four boxes gives "a", "b", "", "". Keywords beyond the number of boxes are
            // dropped.
            var keywords = model.Keywords == null ? new string[] { } : model.Keywords.Split(',');

            var textBoxes = KeywordsWrapper.Children.OfType<WatermarkTextBox>().ToArray();
            for (var i = 0; i < textBoxes.Length; i++)
            {
                var textBox = textBoxes[i];

                if (keywords.Length == 0)
                {
                    textBox.Text = "";
                    continue;
                }

                if (i < keywords.Length)
                {
                    textBox.Text = keywords[i];
                }
                else
                {
                    textBox.Text = "";
                }
            }

            // The list is rebuilt from the '|'-separated model.Image with empty segments skipped;
            // these records carry only a Path, so SyncImage downloads the http ones.
            _viewModel.ImageRecordList.Clear();
            if (!String.IsNullOrEmpty(model.Image))
            {
                var images = model.Image.Split('|').Where(p => !String.IsNullOrEmpty(p));
                foreach (var image in images)
                {
                    var item = new ImageRecord { IsAdded = true, Path = image };
                    _viewModel.ImageRecordList.Add(item);
                }
            }

            SyncImage();

            _viewModel.Description = model.MainDetails;
        }

        /// <summary>
        /// Joins the text of visible, non-blank keyword boxes with commas and removes the trailing
        /// comma. For example, boxes "a", "" and "b" give "a,b", and no filled boxes give an empty
        /// string.
        /// </summary>
        private void SetViewModelKeywords()
        {
            var textBoxes = KeywordsWrapper.Children.OfType<WatermarkTextBox>();
            var sb = new StringBuilder();
            foreach (var textBox in textBoxes)
            {
                if (textBox.Visibility == Visibility.Visible && !string.IsNullOrWhiteSpace(textBox.Text))
                {
                    sb.Append(textBox.Text).Append(',');
                }
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }
            _viewModel.ProductKeywords = sb.ToString();
        }

        /// <summary>
        /// Ignored while read-only. The custom entry empties Unit, and any other entry copies its
        /// Code into Unit.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isReadOnly)
            {
                return;
            }
            CodeNamePair item;
            if ((item = ComboboxUnit.SelectedValue as CodeNamePair) != null)
            {
                if (item.Code == "自定义")
                {
                    _viewModel.Unit = "";
                }
                else
                {
                    _viewModel.Unit = item.Code;
                }
            }
        }

        private const float Precision = 0.000001f;
        /// <summary>
        /// When true, image clicks, hover editing and unit selection are ignored, and SyncImage
        /// adds no placeholder and shows an arrow cursor.
        /// </summary>
        private bool _isReadOnly = false;

        /// <summary>
        /// Moves the single edit/delete overlay into the hovered image's grid cell and remembers
        /// that element for the overlay buttons. The placeholder never gets the overlay.
        /// </summary>
        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isReadOnly)
            {
                return;
            }
            var image = (Image)sender;
            var item = (ImageRecord)image.Tag;
            if (item.IsAdded)
            {
                var row = Grid.GetRow(image);
                var column = Grid.GetColumn(image);
                Grid.SetRow(ImageEditButtonWrapper, row);
                Grid.SetColumn(ImageEditButtonWrapper, column);
                ImageEditButtonWrapper.Visibility = Visibility.Visible;
                _editImage = image;
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the overlay keeps its layout slot.
        /// </summary>
        private void GridImageEditButtonWrapper_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The cap is enforced in two places: AddImageBatch trims the selection, and SyncImage
        /// stops adding a placeholder once the list reaches this count.
        /// </summary>
        private const int MaxImageCount = 3;

        private void AddImageBatch(ImageRecord imageInfoAdd)
        {
            var fileDialog = new OpenFileDialog { Filter = "图片文件(*png,*.jpg)|*.png;*.jpg;*.jpeg", Multiselect = true };
            if (fileDialog.ShowDialog() != true)
            {
                return;
            }

            // Free slots equal the cap minus the records already added. For example, with one
            // image added and four files chosen, only the first two are processed.
            var processCount = MaxImageCount - _viewModel.ImageRecordList.Where(p => p.IsAdded).Count();

            var fileNames = fileDialog.FileNames.Take(processCount).ToArray();
            var errorMsgs = new string[fileNames.Length];
            var errorDetails = new string[fileNames.Length];
            // The error arrays are indexed by file position and are filled in as the chain of
            // single-file steps runs.
            AddImageBatch(imageInfoAdd, fileNames, 0, errorMsgs, errorDetails);
        }

        /// <summary>
        /// Handles fileNames[index], then starts the next index from the UI continuation, so files
        /// are processed one after another. The first file fills the clicked placeholder, and later
        /// files are appended as new records. Only index 0 needs undoing, because later records are
        /// added only after they are fully built.
        /// </summary>
        private void AddImageBatch(ImageRecord imageInfoAdd, string[] fileNames, int index, string[] errorMsgs, string[] errorDetails)
        {
            var filePath = fileNames[index];

            // undo
            var originalPath = imageInfoAdd.Path;
            var originalStream = imageInfoAdd.Stream;
            var originalIsAdded = imageInfoAdd.IsAdded;
            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    var data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                    Task.Factory.StartNew(() =>
                    {
                        ImageUtils.EnsureImageSize(ref data, 1024 * 200);
                        try
                        {
                            ImageRecord info = null;
                            var imageStream = new MemoryStream(data);
                            if (index == 0)
                            {
                                info = imageInfoAdd;
                                imageInfoAdd.Stream = imageStream;
                                imageInfoAdd.Path = filePath;
                                imageInfoAdd.IsAdded = true;
                            }
                            else
                            {
                                info = new ImageRecord
                                {
                                    Stream = imageStream,
                                    Path = filePath,
                                    IsAdded = true,
                                };
                                _viewModel.ImageRecordList.Add(info);
                            }
                            // The step reports success whenever no exception was thrown.
                            return new BaseModel<object> { Code = 0, Msg = "" };
                        }
                        catch (Exception ex)
                        {
                            // undo
                            if (index == 0)
                            {
                                imageInfoAdd.Path = originalPath;
                                imageInfoAdd.Stream = originalStream;
                                imageInfoAdd.IsAdded = originalIsAdded;
                            }
                            Logger.Log(Logger.GetExceptionDetails(ex));
                            // Rethrowing makes t.Exception non-null in the continuation, which
                            // records the failure for this index.
                            throw;
                        }
                    }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                    {
                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                        if (t.Exception != null)
                        {
                            var exceptionMsg = t.Exception?.InnerException?.Message;
                            errorMsgs[index] = "上传图片失败！";
                            errorDetails[index] = exceptionMsg;
                        }
                        else if (!t.Result.IsSuccess)
                        {
                            errorMsgs[index] = t.Result.Msg;
                        }

                        // The chain continues after a failed file; only the last index finishes
                        // the batch.
                        if (index < fileNames.Length - 1)
                        {
                            AddImageBatch(imageInfoAdd, fileNames, index + 1, errorMsgs, errorDetails);
                        }
                        else
                        {
                            AddImageBatchComplete(errorMsgs, errorDetails);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            catch (Exception ex)
            {
                // undo
                if (index == 0)
                {
                    imageInfoAdd.Path = originalPath;
                    imageInfoAdd.Stream = originalStream;
                    imageInfoAdd.IsAdded = originalIsAdded;
                }
                // A failure before the task starts, such as opening the file, is recorded the same
                // way and passes to the next file without a task.
                Logger.Log(Logger.GetExceptionDetails(ex));
                errorMsgs[index] = "上传图片失败！";
                errorDetails[index] = ex.Message;

                if (index < fileNames.Length - 1)
                {
                    AddImageBatch(imageInfoAdd, fileNames, index + 1, errorMsgs, errorDetails);
                }
                else
                {
                    AddImageBatchComplete(errorMsgs, errorDetails);
                }
            }
        }

        /// <summary>
        /// The grid is refreshed once for the whole batch. Only the first recorded error is shown;
        /// for example, if files 2 and 3 fail, only file 2's message appears.
        /// </summary>
        private void AddImageBatchComplete(string[] errorMsgs, string[] errorDetails)
        {
            _viewModel.NotifyHasProductImageChanged();
            SyncImage();

            for (var i = 0; i < errorMsgs.Length; i++)
            {
                if (!String.IsNullOrEmpty(errorMsgs[i]))
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, errorMsgs[i], errorDetails[i]);
                    return;
                }
            }
        }

        #region 图片上传弹出对话框按钮：编辑/删除

        /// <summary>
        /// Set by Image_MouseMove; the edit and delete buttons act on whichever element was hovered
        /// last.
        /// </summary>
        private Image _editImage;

        private void BtnEditImage_Click(object sender, RoutedEventArgs e)
        {
            // The overlay only appears over added images, so reusing the click handler always
            // takes its single-file replace branch.
            Image_MouseLeftButtonDown(_editImage, null);
            ImageEditButtonWrapper.Visibility = Visibility.Hidden;
        }

        private void BtnDeleteImage_Click(object sender, RoutedEventArgs e)
        {
            var imageRecord = (ImageRecord)_editImage.Tag;
            // SyncImage removes the element whose record is gone and adds a placeholder if the
            // count drops below the cap.
            RemoveImage(imageRecord);
            ImageEditButtonWrapper.Visibility = Visibility.Hidden;
        }

        private void RemoveImage(ImageRecord item)
        {
            _viewModel.ImageRecordList.Remove(item);
            SyncImage();
        }

        #endregion

        /// <summary>
        /// Rebuilds ImageWrapper from ImageRecordList. It keeps at most one placeholder, sizes the
        /// row definitions, drops elements whose records were removed, creates elements for new
        /// records, and then assigns each element's source, cursor and cell by position.
        /// </summary>
        private void SyncImage()
        {
            // 最多加3个
            ImageRecord addItem = null;
            foreach (var item in _viewModel.ImageRecordList)
            {
                if (!item.IsAdded)
                {
                    addItem = item;
                    break;
                }
            }
            // A placeholder is appended only when none exists, the form is editable and the list
            // is below the cap, so three added images leave no add tile.
            if (!_isReadOnly && addItem == null && _viewModel.ImageRecordList.Count < MaxImageCount)
            {
                _viewModel.ImageRecordList.Add(new ImageRecord { IsAdded = false, });
            }

            var columnCount = ImageWrapper.ColumnDefinitions.Count;
            // Rows equal records divided by columns, plus one. For example, two records in three
            // columns give 2 / 3 + 1 = 1 row.
            var rowCount = _viewModel.ImageRecordList.Count / columnCount + 1;

            var toCount = ImageWrapper.RowDefinitions.Count - rowCount;
            while (toCount-- > 0)
            {
                ImageWrapper.RowDefinitions.RemoveAt(ImageWrapper.RowDefinitions.Count - 1);
            }
            var rowCountDiff = rowCount - ImageWrapper.RowDefinitions.Count;
            while (rowCountDiff-- > 0)
            {
                ImageWrapper.RowDefinitions.Add(new RowDefinition());
            }

            var existedImages = ImageWrapper.Children.OfType<Image>().ToList();
            // Elements whose Tag is no longer in the list belong to deleted records and are
            // removed from both the grid and the working list.
            foreach (var remove in existedImages.Where(p => !_viewModel.ImageRecordList.Contains(p.Tag)).ToList())
            {
                ImageWrapper.Children.Remove(remove);
                existedImages.Remove(remove);
            }

            var imageDiff = _viewModel.ImageRecordList.Count - existedImages.Count;
            while (imageDiff-- > 0)
            {
                // New records are the ones past the end of the existing elements, so the next
                // element is built for the record at index existedImages.Count.
                var info = _viewModel.ImageRecordList[existedImages.Count];
                var image = new Image
                {
                    Width = 120,
                    Height = 120,
                    Margin = new Thickness(4),
                    Tag = info,
                };
                info.Image = image;
                image.MouseMove += Image_MouseMove;
                image.MouseLeftButtonDown += Image_MouseLeftButtonDown;
                // Inserting before the last child keeps that child after every image, so it draws
                // above them.
                ImageWrapper.Children.Insert(ImageWrapper.Children.Count - 1, image);
                existedImages.Add(image);
            }

            // Records and elements are paired by position; the nth record's picture, cursor and
            // cell are applied to the nth element.
            var n = 0;
            foreach (var item in _viewModel.ImageRecordList)
            {
                var image = existedImages[n];
                if (item.IsAdded)
                {
                    // Remote paths are downloaded through Util; local records are decoded from
                    // their resized Stream.
                    if (item.Path != null && item.Path.StartsWith("http"))
                    {
                        Util.ManualImageDownload(image, item.Path);
                    }
                    else
                    {
                        var bmpImage = new BitmapImage();
                        bmpImage.BeginInit();
                        item.Stream.Position = 0; // 设置流的 Position，重复读取相同的 Stream。
                        bmpImage.StreamSource = item.Stream;
                        bmpImage.EndInit();
                        image.Source = bmpImage;
                    }
                }
                else
                {
                    // The placeholder shows the add-background image from the application's
                    // resources.
                    image.Source = new BitmapImage(new Uri("/Main;component/images/keywords/background.png", UriKind.RelativeOrAbsolute));
                }
                if (_isReadOnly)
                {
                    image.Cursor = Cursors.Arrow;
                }
                else
                {
                    image.Cursor = Cursors.Hand;
                }
                // The cell comes from the position index; for example, index 4 in three columns
                // lands in row 1, column 1.
                Grid.SetRow(image, n / columnCount);
                Grid.SetColumn(image, n % columnCount);
                n++;
            }
        }

        #region 未开通post提示

        /// <summary>
        /// Hides the form and shows the unavailable panel with the given text and button label.
        /// </summary>
        private void SetUnavailableInfo(string description, string buttonText)
        {
            MainWrapper.Visibility = Visibility.Collapsed;
            UnavailableWrapper.Visibility = Visibility.Visible;
            UnavailableWrapper.SetServiceUnavailable(description, buttonText);
        }

        private void ClearUnavailableInfo()
        {
            MainWrapper.Visibility = Visibility.Visible;
            // Hidden, not Collapsed, so the panel keeps its layout space while the form is shown.
            UnavailableWrapper.Visibility = Visibility.Hidden;
        }

        private void BtnUnavailableButton_Click(object sender, RoutedEventArgs e)
        {
            // Leaves this form and goes to the screen for starting the keywords service.
            MainWindow.Current.JumpToKeywordsStartService();
        }

        #endregion
    }
}
