/*
 * Code-behind for a scrollable product editor with a name, a brand, a comma-separated keyword
 * string, a grid of images and a grid of introductions, all backed by a ProductInfoViewModel.
 * LoadProduct or Reset copies a KeyWordModel into the view model through SetViewModel. SyncImage
 * and SyncIntroduction then rebuild the grids from the record lists, usually ending each list with
 * an unadded placeholder record that acts as the add tile. Submit and draft save validate, build a
 * request with GetModel, then upload local images and call Service.EditProduct on a background
 * scheduler, returning to the UI thread in a continuation. The _isReadOnly and _canEditContent
 * flags choose between an editable form, a read-only view, and a read-only view whose keywords and
 * images are sent to the server as soon as they change; both flags are read when records are
 * built, so they should be set before loading. Typing in the name box rewrites the keywords
 * through templates that hold the name as {0}.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Dialog;
using MarketingPlatform.Client.Model;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// ProductInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ProductInfo : ScrollViewer
    {
        /// <summary>
        /// The view model that every handler here reads and writes: record lists, keyword string,
        /// deleted-id lists and validation state. SetValidatable briefly detaches it from
        /// DataContext and then reattaches it.
        /// </summary>
        private ProductInfoViewModel _viewModel;

        public ProductInfo()
        {
            InitializeComponent();
            // The instance is assigned to both the field and DataContext, so the code-behind and
            // the bindings share one view model.
            DataContext = _viewModel = new ProductInfoViewModel();
            // Focus is deferred to Loaded because the text box cannot take keyboard focus before
            // it is in the visual tree.
            Loaded += (sender, e) =>
                {
                    TxtProductName.Focus();
                };
        }

        /// <summary>
        /// Invoked with true after a successful save or submit, and with false when the read-only
        /// return button is pressed. Every call uses ?.Invoke, so leaving it unset is allowed.
        /// </summary>
        public Action<bool> SaveCompleteCallback { get; internal set; }

        /// <summary>
        /// The image under the edit/delete overlay. Image_MouseMove sets it, and BtnEditImage_Click
        /// and BtnDeleteImage_Click act on it.
        /// </summary>
        private Image _editImage;

        /// <summary>
        /// model.Id must have a value; reading Value on an empty nullable throws
        /// InvalidOperationException.
        /// </summary>
        public void LoadProduct(KeyWordModel model)
        {
            // Reset runs SetViewModel on an empty model first, and the real id is stored only
            // afterwards. The second SetViewModel call then stamps every image and introduction
            // record with the loaded id.
            Reset();
            _viewModel.ProductTitles.Reset();
            _viewModel.ProductId = model.Id.Value;
            SetViewModel(model);
        }

        /// <summary>
        /// _closeNormal becomes true after a successful save or submit, or after a read-only
        /// return, and then Closing skips its draft prompt. _isReadOnly and _canEditContent
        /// together select editable, read-only, or read-only with content editing.
        /// </summary>
        private bool _closeNormal = false;
        private bool _isReadOnly = false;
        private bool _canEditContent = false;

        /// <summary>
        /// Takes the host's cancel arguments. Unless the panel already closed through a save or is
        /// read-only, it asks whether to keep a draft. A true result cancels the close and runs the
        /// draft save, whose success callback then becomes the way out. Any other result lets the
        /// close go ahead unsaved.
        /// </summary>
        public void Closing(System.ComponentModel.CancelEventArgs e)
        {
            if (!_closeNormal && !_isReadOnly)
            {
                ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, true);
                var result = MainWindow.Current.ShowDialog("是否保存草稿？", "", "否", "是");
                ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, false);
                if (result == true)
                {
                    e.Cancel = true;
                    BtnSaveDraft_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Only stores the flag. SetReadOnly, SetViewModel, the Sync methods and the click handlers
        /// read it, so it has to be set before those run.
        /// </summary>
        public void SetCanEditContent(bool canEditContent)
        {
            _canEditContent = canEditContent;
        }

        public void SetReadOnly(bool isReadOnly)
        {
            // Clears validation and switches to draft rules, so no error message from the previous
            // mode remains visible.
            SetValidatable(false, true);

            TxtProductName.IsReadOnly = isReadOnly;
            TxtBrandName.IsReadOnly = isReadOnly;
            BtnEditProductName.Visibility = Visibility.Collapsed;

            if (isReadOnly)
            {
                // In read-only mode the draft button becomes a return button; BtnSaveDraft_Click
                // checks _isReadOnly and then only reports false through the callback.
                BtnSaveDraft.Content = "返回";
                BtnSave.Visibility = Visibility.Collapsed;

                // Add, search and import stay available when content editing is allowed, because
                // in that mode they save keywords directly through EditKeywords.
                if (_canEditContent)
                {
                    BtnAdd.Visibility = Visibility.Visible;
                    BtnSearch.Visibility = Visibility.Visible;
                    BtnImport.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnAdd.Visibility = Visibility.Collapsed;
                    BtnSearch.Visibility = Visibility.Collapsed;
                    BtnImport.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                BtnSaveDraft.Content = "保存草稿";
                BtnSave.Visibility = Visibility.Visible;
                BtnAdd.Visibility = Visibility.Visible;
                BtnSearch.Visibility = Visibility.Visible;
                BtnImport.Visibility = Visibility.Visible;
            }

            // Stored last. Records already in the lists keep the IsReadOnly values they were
            // created with until the next SetViewModel rebuilds them.
            _isReadOnly = isReadOnly;
        }

        public void Reset()
        {
            // Validation is turned off first, so the empty model does not show required-field
            // errors.
            SetValidatable(false, true);

            SetViewModel(new KeyWordModel());
            _viewModel.ProductId = 0;

            TxtErrorInfo.Visibility = Visibility.Collapsed;

            // A fresh form always starts scrolled to the top, even when the previous product was
            // scrolled down.
            ScrollToTop();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Submit turns on full, non-draft validation first. The checks then run in a fixed
            // order and stop at the first failure: keywords present, every keyword within the
            // GB2312 byte limit, then the view model's own errors.
            SetValidatable(true, false);

            if (string.IsNullOrWhiteSpace(_viewModel.ProductKeywords))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "“产品关键词”是必选项！", false);
                return;
            }

            // Bytes are counted in GB2312, where a Chinese character takes two bytes and ASCII
            // one; that is why the message states the limit divided by two. With a 40-byte limit,
            // for example, a keyword of 21 Chinese characters is 42 bytes and is reported as
            // exceeding 20. Only the first offending keyword is shown, cut to 30 characters plus
            // an ellipsis.
            var encoding = Encoding.GetEncoding("GB2312");
            string keyword = BusinessHelper.GetProductKeywords(_viewModel.ProductKeywords).Where(p => encoding.GetByteCount(p) > Const.MaxKeywordByteCount).FirstOrDefault();

            if (keyword != null)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, $"关键词 '{(keyword.Length > 30 ? keyword.Substring(0, 30) + "..." : keyword)}' 字数超过{Const.MaxKeywordByteCount / 2}！", false);
                return;
            }

            if (_viewModel.HasError)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, _viewModel.FirstErrorMessage, false);
                return;
            }

            var model = GetModel();

            if (model != null)
            {
                // Introduce holds only introductions marked as added (see GetModel), so the
                // placeholder is not counted. A true result means the user chose to go back and
                // add material, so submission stops; any other result goes on to the release
                // options.
                if (model.Introduce.Count < 10)
                {
                    ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, true);
                    var continueResult = MainWindow.Current.ShowDialog("您添加的素材少于10个，将影响排名效果。是否继续添加素材？", "", "提交审核", "添加素材");
                    ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, false);
                    if (continueResult == true)
                    {
                        return;
                    }
                }

                // The release options dialog's three check boxes are copied onto the model only
                // when it returns true. Closing it any other way abandons the submit without a
                // message.
                var releaseOptionDialog = new ReleaseOptionDialog();
                releaseOptionDialog.Owner = Application.Current.MainWindow;

                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                var result = releaseOptionDialog.ShowDialog();
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);

                if (result == true)
                {
                    model.CustomerExt = releaseOptionDialog.CheckBoxAddIntroduction.IsChecked == true;
                    model.IsCombinIntro = releaseOptionDialog.CheckBoxCombineIntroduction.IsChecked == true;
                    model.IsIssuePicture = releaseOptionDialog.CheckBoxReleaseWithImage.IsChecked == true;

                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                    // Upload and save run on CustomTaskScheduler.Current, off the UI thread.
                    // UploadImage must come before EditProduct because it fills model.Imgs, which
                    // GetModel leaves empty. The continuation uses the synchronization context
                    // captured here on the UI thread, so it can touch controls.
                    Task.Factory.StartNew(() =>
                    {
                        UploadImage(model);
                        return Service.EditProduct(model);
                    }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                    {
                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);

                        // A faulted task carries an AggregateException. Its inner message is
                        // shown, or a generic failure text when there is none. t.Result is read
                        // only after this check, because reading it on a faulted task would throw.
                        if (t.Exception != null)
                        {
                            var msg = t.Exception?.InnerException?.Message;
                            if (string.IsNullOrEmpty(msg))
                            {
                                msg = "提交失败！";
                            }
                            ThirdLevelMenuButtonDialog.ShowMessage(this, msg, false);
                            return;
                        }

                        var response = t.Result;
                        if (response.IsSuccess)
                        {
                            ThirdLevelMenuButtonDialog.ShowMessage(this, "提交成功", "我们会在24小时之内审核。", true);
                            // Set before the callback, so Closing does not prompt for a draft if
                            // the host closes the panel in response.
                            _closeNormal = true;

                            SaveCompleteCallback?.Invoke(true);
                        }
                        else
                        {
                            ThirdLevelMenuButtonDialog.ShowErrorMessage(this, response.Code, response.Msg);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        private void BtnSaveDraft_Click(object sender, RoutedEventArgs e)
        {
            // In read-only mode this button only returns: it marks the close as normal and reports
            // false without saving anything.
            if (_isReadOnly)
            {
                _closeNormal = true;
                SaveCompleteCallback?.Invoke(false);
                return;
            }

            // A draft with an empty name but with keywords asks first. Confirming empties the
            // keyword string and its counter; declining stops the save.
            if (string.IsNullOrWhiteSpace(_viewModel.ProductName) && !string.IsNullOrEmpty(_viewModel.ProductKeywords))
            {
                ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, true);
                var result = MainWindow.Current.ShowDialog("产品名称为空，保存会清空所有关键词！");
                ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, false);
                if (result == true)
                {
                    _viewModel.ProductKeywords = "";
                    SyncKeywordCount();
                }
                else
                {
                    return;
                }
            }

            // Unlike submit, the byte check here runs before validation is switched on, and a
            // draft skips the required-keyword check and the material-count prompt.
            var lstKeywords = BusinessHelper.GetProductKeywords(_viewModel.ProductKeywords);
            var encoding = Encoding.GetEncoding("GB2312");
            string keyword = lstKeywords.Where(p => encoding.GetByteCount(p) > Const.MaxKeywordByteCount).FirstOrDefault();
            if (keyword != null)
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, $"关键词 '{(keyword.Length > 30 ? keyword.Substring(0, 30) + "..." : keyword)}' 字数超过{Const.MaxKeywordByteCount / 2}！", false);
                return;
            }

            // Validation runs with IsSaveDraft set. If any error results, its first message is
            // shown instead of saving.
            SetValidatable(true, true);

            if (!_viewModel.HasError)
            {
                var model = GetModel();

                if (model != null)
                {
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                    // Same background upload-and-save sequence as submit. Here the model's IsDraft
                    // field carries "True", produced by bool.ToString.
                    Task.Factory.StartNew(() =>
                    {
                        UploadImage(model);
                        return Service.EditProduct(model);
                    }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                    {
                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);

                        if (t.Exception != null)
                        {
                            var msg = t.Exception?.InnerException?.Message;
                            if (string.IsNullOrEmpty(msg))
                            {
                                msg = "保存失败！";
                            }
                            ThirdLevelMenuButtonDialog.ShowMessage(this, msg, false);
                            return;
                        }

                        var response = t.Result;
                        if (response.IsSuccess)
                        {
                            ThirdLevelMenuButtonDialog.ShowMessage(this, "保存成功", true);
                            _closeNormal = true;

                            SaveCompleteCallback?.Invoke(true);
                        }
                        else
                        {
                            ThirdLevelMenuButtonDialog.ShowErrorMessage(this, response.Code, response.Msg);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            else
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, _viewModel.FirstErrorMessage, false);
            }
        }

        /// <summary>
        /// Runs on the background thread before EditProduct. Each added record whose path does not
        /// start with http is treated as a local pick: its in-memory bytes are uploaded, and Path
        /// is replaced by the value UploadImageManager returns. Every added record then goes into
        /// model.Imgs, with that path used as both image and thumbnail.
        /// </summary>
        private void UploadImage(KeyWordModel model)
        {
            foreach (var item in _viewModel.ProductImageRecordList)
            {
                if (item.IsAdded)
                {
                    var path = item.Path;
                    if (!string.IsNullOrEmpty(path) && !path.StartsWith("http"))
                    {
                        var bytes = item.Stream.ToArray();
                        // The name is 15 digits of local time down to milliseconds, the first
                        // three hex characters of a new GUID, and .jpg: 22 characters in all. The
                        // extension is .jpg whatever the source format was.
                        var ossFileName = DateTime.Now.ToString("yyMMddHHmmssfff") + Guid.NewGuid().ToString().Substring(0, 3) + ".jpg";

                        item.Path = UploadImageManager.UploadImage(bytes, ossFileName);
                    }

                    var img = new Pro_ImageList()
                    {
                        Id = item.Id,
                        Image = item.Path,
                        Thumbnail = item.Path,
                    };

                    model.Imgs.Add(img);
                }
            }
        }

        /// <summary>
        /// Sets both validation flags and resets the view model's error state. It then rebinds
        /// DataContext from null back to the view model, so the bindings re-read their values under
        /// the new flags. TextChanged is detached meanwhile, because refreshing the name box would
        /// otherwise run the keyword rewriting in TxtProductName_TextChanged.
        /// </summary>
        private void SetValidatable(bool shouldValidate, bool isSaveDraft)
        {
            _viewModel.IsSaveDraft = isSaveDraft;
            _viewModel.ShouldValidate = shouldValidate;
            _viewModel.Reset();

            TxtProductName.TextChanged -= TxtProductName_TextChanged;
            DataContext = null;
            DataContext = _viewModel;
            TxtProductName.TextChanged += TxtProductName_TextChanged;
        }

        /// <summary>
        /// Builds the save request from the view model. Imgs starts empty for UploadImage to fill.
        /// Introductions are sent by id only, with empty text and OnlyIntroductionIds set, and only
        /// for records marked as added. Deleted ids go out as comma-joined strings, which are empty
        /// when nothing was removed.
        /// </summary>
        private KeyWordModel GetModel()
        {
            var imageList = new List<Pro_ImageList>();
            var introList = new List<Pro_Introduce>();

            foreach (var item in _viewModel.ProductIntroductionRecordList)
            {
                if (item.IsAdded)
                {
                    var intro = new Pro_Introduce()
                    {
                        Id = item.Id,
                        Introduce = "",
                    };

                    introList.Add(intro);
                }
            }

            // Title ids are sent only when ProductId is 0 or less, that is, for a product not yet
            // saved; otherwise TitleIds is null.
            int[] titleIds = _viewModel.ProductId > 0 ? null : _viewModel.ProductTitles.Titles.Select(p => p.Id).ToArray();

            return new KeyWordModel()
            {
                Id = _viewModel.ProductId,
                IsDraft = _viewModel.IsSaveDraft.ToString(),
                Name = _viewModel.ProductName?.Trim(),
                Brand = _viewModel.BrandName?.Trim(),
                Keywords = _viewModel.ProductKeywords,
                Imgs = imageList,
                Introduce = introList,
                RemoveImagesIds = string.Join(",", _viewModel.DeletedImageIdList),
                RemoveIntroduceIds = string.Join(",", _viewModel.DeletedIntroductionIdList),
                OnlyIntroductionIds = true,
                TitleIds = titleIds,
            };
        }

        /// <summary>
        /// Copies a loaded model into the view model, rebuilds both record lists, and resyncs the
        /// grids and the keyword count. When the audit is in the failure state, its message is
        /// shown above the form.
        /// </summary>
        private void SetViewModel(KeyWordModel model)
        {
            if (model.Audit != null && model.Audit.State == (int)ProductStatus.Failure)
            {
                TxtErrorInfo.Text = model.Audit.StateMsg;
                TxtErrorInfo.Visibility = Visibility.Visible;
            }
            else
            {
                TxtErrorInfo.Visibility = Visibility.Collapsed;
            }

            // The name is assigned with TextChanged detached, so loading does not rewrite
            // keywords. The trimmed loaded name becomes the baseline for the next edit.
            TxtProductName.TextChanged -= TxtProductName_TextChanged;
            _viewModel.ProductName = model.Name;
            _previousProductName = _viewModel.ProductName?.Trim();
            TxtProductName.TextChanged += TxtProductName_TextChanged;
            _viewModel.BrandName = model.Brand;

            _viewModel.ProductImageRecordList.Clear();
            _viewModel.ProductIntroductionRecordList.Clear();
            // Keywords are kept as one comma-joined string of the model's keys. A null list
            // becomes an empty string, and SyncKeywordCount and the keyword splitting need that
            // non-null value.
            _viewModel.ProductKeywords = model.Keyword == null ? "" : string.Join(",", model.Keyword.Select(p => p.Key));

            _viewModel.DeletedIntroductionIdList.Clear();
            _viewModel.DeletedImageIdList.Clear();

            if (model.Imgs != null)
            {
                foreach (var item in model.Imgs)
                {
                    // Loaded images keep their server path in Path and have no Stream; SyncImage
                    // and UploadImage tell them apart from local picks by the http prefix. They
                    // are read-only only in plain read-only mode, not when content editing is
                    // allowed.
                    var info = new ProductImageRecord()
                    {
                        Id = item.Id,
                        IsAdded = true,
                        IsReadOnly = !_canEditContent && _isReadOnly,
                        Path = item.Image,
                        ProductId = _viewModel.ProductId
                    };

                    _viewModel.ProductImageRecordList.Add(info);
                }
            }

            // Introductions are numbered from 1 in load order. They are created with IsLoaded
            // false and no Content, because the model supplies only their ids here.
            var index = 1;
            if (model.Introduce != null)
            {
                foreach (var item in model.Introduce)
                {
                    var introduction = new ProductIntroductionRecord()
                    {
                        Index = index++,
                        Id = item.Id,
                        IsAdded = true,
                        IsLoaded = false,
                        IsReadOnly = _isReadOnly,
                        TextBoxMaxLength = Const.MaxIntroductionWordCountKeywords,
                    };
                    _viewModel.ProductIntroductionRecordList.Add(introduction);
                }
            }

            SyncImage();
            // The keywords now come from the model, so templates from earlier name edits are
            // discarded. The next name change rebuilds them from these keywords.
            _isKeywordsLastUpdatedByProductName = false;
            SyncKeywordCount();
            SyncIntroduction();
        }

        /// <summary>
        /// A modal OK/Cancel message owned by the application's main window; it returns whatever
        /// ShowDialog reports.
        /// </summary>
        internal bool? ShowMessageResult(string message)
        {
            var dialog = new DialogMessage(MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, message);
            dialog.Owner = Application.Current.MainWindow;
            return dialog.ShowDialog();
        }

        private void BtnAddKeywords_Click(object sender, RoutedEventArgs e)
        {
            // The keyword dialogs get EditKeywords as their save callback only when content
            // editing is allowed; otherwise they get null. The cast on null gives the conditional
            // expression a common delegate type.
            Func<string, BaseModel<object>> saveCallback = _canEditContent ? EditKeywords : (Func<string, BaseModel<object>>)null;

            if (string.IsNullOrWhiteSpace(_viewModel.ProductName))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "请填写产品名称！", false);
                return;
            }

            // The dialog starts from the current name and keywords. On a true result, its Keywords
            // replace the view model's string, and that also invalidates the name-derived
            // templates.
            var dialogAddKeywords = new KeywordsAddByCategory(_viewModel.ProductName, _viewModel.ProductKeywords, CheckKeywords, saveCallback, null, false)
            {
                MaxKeywordsCount = Const.MaxKeywordCountKeywords,
            };
            var result = ThirdLevelMenuButtonDialog.ShowDialog("", dialogAddKeywords, new Thickness(20, 20, 20, 10), true, SizeToContent.Manual, 950, 650);
            if (result == true)
            {
                _viewModel.ProductKeywords = dialogAddKeywords.Keywords;
                _isKeywordsLastUpdatedByProductName = false;
                SyncKeywordCount();
            }
        }

        /// <summary>
        /// The check hook passed to the keyword dialogs and used by import. It returns the list
        /// unchanged, with code 0 and an empty message.
        /// </summary>
        private BaseModel<List<string>> CheckKeywords(List<string> keywords)
        {
            return new BaseModel<List<string>>() { Code = 0, Msg = "", Result = keywords };
        }

        private void BtnSearchKeywords_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_viewModel.ProductName))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "请填写产品名称！", false);
                return;
            }

            Func<string, BaseModel<object>> saveCallback = _canEditContent ? EditKeywords : (Func<string, BaseModel<object>>)null;

            var dialogAddKeywords = new KeywordsAddBySearch(_viewModel.ProductName, _viewModel.ProductKeywords, CheckKeywords, saveCallback, false)
            {
                MaxKeywordCount = Const.MaxKeywordCountKeywords,
            };
            var result = ThirdLevelMenuButtonDialog.ShowDialog("", dialogAddKeywords, new Thickness(20, 20, 20, 10), true, SizeToContent.WidthAndHeight, 955, 630);
            if (result == true)
            {
                _viewModel.ProductKeywords = dialogAddKeywords.Keywords;
                _isKeywordsLastUpdatedByProductName = false;
                SyncKeywordCount();
            }
        }

        private void BtnImportKeywords_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_viewModel.ProductName))
            {
                ThirdLevelMenuButtonDialog.ShowMessage(this, "请填写产品名称！", false);
                return;
            }

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "文本文件(*.txt)|*.txt";

            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // Reads the whole file with the encoding Util detects, splits on ASCII commas,
                    // full-width commas and line breaks, and drops empty pieces.
                    Encoding encoding = Util.GetEncoding(dialog.FileName);
                    var content = System.IO.File.ReadAllText(dialog.FileName, encoding);
                    var keywords = content.Split(new char[] { ',', '，', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    var currentKeywords = BusinessHelper.GetProductKeywords(_viewModel.ProductKeywords);
                    var encodingGb2312 = System.Text.Encoding.GetEncoding("GB2312");
                    // A candidate is kept if it is non-blank and within the GB2312 byte limit; the
                    // limit is measured before trimming, so surrounding spaces count. Kept
                    // candidates are then trimmed and de-duplicated ignoring case.
                    List<string> keywordsOriginal = keywords.Where(p => !string.IsNullOrWhiteSpace(p) && encodingGb2312.GetByteCount(p) <= Const.MaxKeywordByteCount).Select(p => p.Trim()).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                    // A candidate is added only if it contains the product name (case-sensitive)
                    // and is not already present (Except, default comparer). For example, with
                    // name 'tea', current 'green tea' and file 'green tea, Tea cup, tea pot', only
                    // 'tea pot' is added.
                    List<string> keywordsAdditional = keywordsOriginal.Where(p => p.Contains(_viewModel.ProductName)).Except(currentKeywords).ToList();

                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                    // The check runs on the background scheduler and the continuation on the UI
                    // thread. The surrounding try/catch covers only the reading and filtering done
                    // before this call.
                    Task.Factory.StartNew(() =>
                    {
                        return CheckKeywords(keywordsAdditional);
                    }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                    {
                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                        var response = t.Result;
                        if (response.IsSuccess)
                        {
                            // Import stops at the keyword cap. With a cap of 100 and 95 current
                            // keywords, only the first 5 new ones are taken; if the current count
                            // is already over the cap, Take gets a negative number and returns
                            // nothing. filteredCount also counts lines dropped for lacking the
                            // name or already being present, but not blank or oversize lines,
                            // which never reached keywordsOriginal.
                            var acceptableKeyWords = response.Result.Take(Const.MaxKeywordCountKeywords - currentKeywords.Count()).ToList();
                            var filteredCount = keywordsOriginal.Count - acceptableKeyWords.Count;
                            AddKeywordsByImport(acceptableKeyWords, currentKeywords, filteredCount);
                            return;
                        }
                        ThirdLevelMenuButtonDialog.ShowErrorMessage(this, response.Code, response.Msg);

                    }, TaskScheduler.FromCurrentSynchronizationContext());

                }
                catch (Exception)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "关键词导入失败！", false);
                }
            }
        }

        /// <summary>
        /// Puts the new keywords first, then the current ones not among them, all comma-joined. In
        /// content-editing mode the combined string is saved through EditKeywords, and the view
        /// model changes only on success. In the other modes it changes locally at once.
        /// </summary>
        private void AddKeywordsByImport(List<string> keywords, List<string> currentKeywords, int filteredCount)
        {
            var result = string.Join(",", keywords.Union(currentKeywords));
            if (_canEditContent)
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                Task.Factory.StartNew(() =>
                {
                    return EditKeywords(result);
                }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                {
                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);
                    var response = t.Result;
                    if (response.IsSuccess)
                    {
                        ThirdLevelMenuButtonDialog.ShowItemsCount(this, "关键词", "导入", keywords.Count(), filteredCount, true);
                        _viewModel.ProductKeywords = result;
                        _isKeywordsLastUpdatedByProductName = false;
                        SyncKeywordCount();
                        return;
                    }
                    ThirdLevelMenuButtonDialog.ShowErrorMessage(this, response.Code, response.Msg);

                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                ThirdLevelMenuButtonDialog.ShowItemsCount(this, "关键词", "导入", keywords.Count(), filteredCount, true);
                _viewModel.ProductKeywords = result;
                _isKeywordsLastUpdatedByProductName = false;
                SyncKeywordCount();
            }
        }

        private void BtnExportKeywords_Click(object sender, RoutedEventArgs e)
        {
            // Writes one keyword per line in UTF-8, shortest first and sorted within each length,
            // to a file whose suggested name is the product name in square brackets.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "文本文件(*.txt)|*.txt";
            dialog.FileName = "[" + _viewModel.ProductName + "]-" + "关键词.txt";

            if (dialog.ShowDialog() == true)
            {
                try
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(dialog.FileName, false, System.Text.Encoding.UTF8))
                    {
                        var keywords = BusinessHelper.GetProductKeywords(_viewModel.ProductKeywords).OrderBy(p => p.Length).ThenBy(p => p);
                        foreach (var item in keywords)
                        {
                            sw.WriteLine(item);
                        }
                    }
                }
                catch (Exception)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "关键词导出失败！", false);
                }
            }
        }

        /// <summary>
        /// Saves a three-line UTF-8 sample of the one-keyword-per-line format; import also accepts
        /// commas as separators.
        /// </summary>
        private void Hyperlink_ImportReference(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "文本文件(*.txt)|*.txt";
            dialog.FileName = "关键词导入模板样例.txt";

            if (dialog.ShowDialog() == true)
            {
                try
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(dialog.FileName, false, System.Text.Encoding.UTF8))
                    {
                        var keywords = new string[] { "关键词1", "关键词2", "关键词3" };
                        foreach (var item in keywords)
                        {
                            sw.WriteLine(item);
                        }
                    }
                }
                catch (Exception)
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "关键词导入模板样例保存失败！", false);
                }
            }
        }

        /// <summary>
        /// A record with Id 0 has never been saved, so it is simply dropped. Any other id is queued
        /// and sent as RemoveImagesIds by GetModel. SyncImage then removes the Image control and
        /// may restore the add placeholder.
        /// </summary>
        private void RemoveImage(ProductImageRecord item)
        {
            if (item.Id != 0)
            {
                _viewModel.DeletedImageIdList.Add(item.Id);
            }
            _viewModel.ProductImageRecordList.Remove(item);
            SyncImage();
        }

        /// <summary>
        /// Same rule for introductions: only saved records (nonzero Id) are queued, for
        /// RemoveIntroduceIds. SyncIntroduction then renumbers the rest and rebuilds the controls.
        /// </summary>
        private void RemoveIntroduction(ProductIntroductionRecord item)
        {
            if (item.Id != 0)
            {
                _viewModel.DeletedIntroductionIdList.Add(item.Id);
            }
            _viewModel.ProductIntroductionRecordList.Remove(item);
            SyncIntroduction();
        }

        /// <summary>
        /// A callback for the Introduction controls. It saves one record's text together with the
        /// ids of every added introduction. IsDraft is the inverse of _canEditContent, so a save
        /// made in content-editing mode is not a draft.
        /// </summary>
        private BaseModel<Model.Introduction> EditIntroduction(ProductIntroductionRecord record, bool ignoreSimilarity)
        {
            return Service.EditProductIntroductionKeywords(new KeywordsProductIntroductionModel
            {
                Id = record.Id,
                ProductId = record.ProductId,
                Introduce = record.Content,
                IntroductionIds = _viewModel.ProductIntroductionRecordList.Where(p => p.IsAdded).Select(p => p.Id).ToArray(),
                IsDraft = !_canEditContent,
                IgnoreSimilarity = ignoreSimilarity,
            });
        }

        private BaseModel<Model.Introduction> LoadIntroduction(int id)
        {
            return Service.GetIntroductionDetail(id);
        }

        private BaseModel<TitleListModel> LoadTitles(int id)
        {
            return Service.GetTitlesKeywords(id);
        }

        /// <summary>
        /// Saves the whole comma-joined keyword string for the current product id. The dialogs use
        /// it as their save callback, and import uses it in content-editing mode.
        /// </summary>
        private BaseModel<object> EditKeywords(string keywords)
        {
            return Service.EditKeywordsKeywords(new KeywordsProductKeywordsModel
            {
                ProductId = _viewModel.ProductId,
                Keywords = keywords,
            });
        }

        private BaseModel<SaveResultTitles> EditTitle(List<string> titleList)
        {
            return Service.EditTitleKeywords(new ProductTitlesModel
            {
                ProductId = _viewModel.ProductId,
                Titles = titleList,
            });
        }

        /// <summary>
        /// Appends a fresh placeholder numbered after the current last item and returns it to the
        /// calling control; the incoming item is not read. SyncIntroduction later renumbers it and
        /// sets its ProductId.
        /// </summary>
        private ProductIntroductionRecord AddIntroduction(ProductIntroductionRecord item)
        {
            var newItem = new ProductIntroductionRecord()
            {
                Index = _viewModel.ProductIntroductionRecordList.Count + 1,
                ProductId = _viewModel.ProductId,
                IsAdded = false,
                TextBoxMaxLength = Const.MaxIntroductionWordCountKeywords,
            };
            _viewModel.ProductIntroductionRecordList.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// CanContinue and CheckIntroduction are the continue and text-check callbacks given to
        /// each Introduction control. Here every step is allowed and no problem is reported (an
        /// empty string).
        /// </summary>
        private bool CanContinue()
        {
            return true;
        }

        private string CheckIntroduction(string introduction)
        {
            return "";
        }

        /// <summary>
        /// Makes the image grid match ProductImageRecordList. It stamps the product id on each
        /// record, keeps an unadded placeholder as the add tile, and resizes the rows. It then
        /// removes stale Image controls, creates missing ones, loads each source, and sets each
        /// image's cell and cursor.
        /// </summary>
        private void SyncImage()
        {
            // If several unadded records exist, the last one is remembered; any non-null value is
            // enough to skip adding another.
            ProductImageRecord addButtonTag = null;
            foreach (var item in _viewModel.ProductImageRecordList)
            {
                item.ProductId = _viewModel.ProductId;
                if (!item.IsAdded)
                {
                    addButtonTag = item;
                }
            }
            // A placeholder is added when the form is editable, when content editing is allowed,
            // or when the list is empty, and only while the list is below the image cap. A full
            // list has no add tile.
            if (!_isReadOnly || _viewModel.ProductImageRecordList.Count == 0 || _canEditContent)
            {
                if (addButtonTag == null && _viewModel.ProductImageRecordList.Count < Const.MaxImageCountKeywords)
                {
                    _viewModel.ProductImageRecordList.Add(new ProductImageRecord() { ProductId = _viewModel.ProductId, IsAdded = false });
                }
            }

            int columnCount = ImageWrapper.ColumnDefinitions.Count;
            // Rows are count / columns + 1, so a full last row still gets a spare row: with 4
            // columns, 5 records need 2 rows and 8 records need 3. Extra rows are removed from the
            // end, then any shortfall is added.
            int rowCount = _viewModel.ProductImageRecordList.Count / columnCount + 1;
            int rows = ImageWrapper.RowDefinitions.Count - rowCount;

            while (rows-- > 0)
            {
                ImageWrapper.RowDefinitions.RemoveAt(ImageWrapper.RowDefinitions.Count - 1);
            }

            rows = rowCount - ImageWrapper.RowDefinitions.Count;
            while (rows-- > 0)
            {
                ImageWrapper.RowDefinitions.Add(new RowDefinition());
            }

            var imageInfos = ImageWrapper.Children.OfType<Image>().ToList();

            // Controls whose Tag record has left the list are removed. ToList copies the query
            // first, so removing children does not disturb the enumeration.
            foreach (var item in imageInfos.Where(p => !_viewModel.ProductImageRecordList.Contains(p.Tag)).ToList())
            {
                ImageWrapper.Children.Remove(item);
                imageInfos.Remove(item);
            }

            // Images pair with records by position, so each new control takes the record at index
            // imageInfos.Count, the first one without a control. Inserting at Children.Count - 1
            // keeps the grid's last existing child after every image, so it draws above them.
            var count = _viewModel.ProductImageRecordList.Count - imageInfos.Count;
            while (count-- > 0)
            {
                var imageInfo = _viewModel.ProductImageRecordList[imageInfos.Count];

                var image = new Image();
                image.Width = 120;
                image.Height = 120;
                image.Margin = new Thickness(4);
                image.Tag = imageInfo;
                _viewModel.ProductImageRecordList[imageInfos.Count].Image = image;
                image.MouseMove += Image_MouseMove;
                image.MouseLeftButtonDown += Image_MouseLeftButtonDown;
                ImageWrapper.Children.Insert(ImageWrapper.Children.Count - 1, image);
                imageInfos.Add(image);
            }

            columnCount = ImageWrapper.ColumnDefinitions.Count;
            // An http path is downloaded through Util, a local pick is decoded from its stream
            // after rewinding it, and the placeholder shows the packaged background image. Cells
            // fill row by row: with 4 columns, the record at index 6 goes to row 1, column 2.
            var index = 0;
            foreach (var item in _viewModel.ProductImageRecordList)
            {
                var image = imageInfos[index];
                if (item.IsAdded)
                {
                    if (item.Path != null && item.Path.StartsWith("http"))
                    {
                        Util.ManualImageDownload(image, item.Path);
                    }
                    else
                    {
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        item.Stream.Position = 0;
                        bitmap.StreamSource = item.Stream;
                        bitmap.EndInit();
                        image.Source = bitmap;
                    }
                }
                else
                {
                    image.Source = new BitmapImage(new Uri("/Main;component/images/keywords/background.png", UriKind.RelativeOrAbsolute));
                }

                // The hand cursor marks clickable tiles, matching Image_MouseLeftButtonDown: in
                // read-only mode, only the placeholder is clickable, and only when content editing
                // is allowed.
                if (_isReadOnly)
                {
                    if (!_canEditContent || (_canEditContent && item.IsAdded))
                    {
                        image.Cursor = Cursors.Arrow;
                    }
                    else
                    {
                        image.Cursor = Cursors.Hand;
                    }
                }
                else
                {
                    image.Cursor = Cursors.Hand;
                }
                Grid.SetRow(image, index / columnCount);
                Grid.SetColumn(image, index % columnCount);
                index++;
            }
        }

        /// <summary>
        /// Renumbers introductions from 1, stamps the product id, and keeps one add placeholder
        /// when editing is possible. It then rebuilds every Introduction control, passing itself,
        /// the add and remove handlers and the service callbacks, so a control can trigger a full
        /// rebuild.
        /// </summary>
        private void SyncIntroduction()
        {
            var index = 1;
            ProductIntroductionRecord addButtonTag = null;
            foreach (var item in _viewModel.ProductIntroductionRecordList)
            {
                item.Index = index++;
                item.ProductId = _viewModel.ProductId;
                if (!item.IsAdded)
                {
                    addButtonTag = item;
                    // Outside content-editing mode, the placeholder's ProductId is forced to 0,
                    // the same value a new placeholder gets below.
                    if (!_canEditContent)
                    {
                        addButtonTag.ProductId = 0;
                    }
                }
                // A record is closable only when it is added and not read-only, and never in
                // content-editing mode.
                item.CanClosable = !(item.IsReadOnly || !item.IsAdded || _canEditContent);
            }

            if (!_isReadOnly || _canEditContent)
            {
                if (addButtonTag == null)
                {
                    _viewModel.ProductIntroductionRecordList.Add(new ProductIntroductionRecord()
                    {
                        Index = index,
                        ProductId = _canEditContent ? _viewModel.ProductId : 0,
                        IsAdded = false,
                        TextBoxMaxLength = Const.MaxIntroductionWordCountKeywords,
                    });
                }
            }

            // Children and rows are cleared each time, so each control is rebuilt from its record.
            // A new Auto-height row starts every columnCount items: with 3 columns, items 0, 3 and
            // 6 open rows, so 7 items use 3 rows.
            IntroductionWrapper.Children.Clear();
            IntroductionWrapper.RowDefinitions.Clear();
            var columnCount = IntroductionWrapper.ColumnDefinitions.Count;
            index = 0;
            foreach (var item in _viewModel.ProductIntroductionRecordList)
            {
                if (index % columnCount == 0)
                {
                    IntroductionWrapper.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }

                var info = new Introduction(item, SyncIntroduction, RemoveIntroduction, null, EditIntroduction, LoadIntroduction, AddIntroduction, CanContinue, CheckIntroduction);
                info.Margin = new Thickness(5);
                Grid.SetRow(info, index / columnCount);
                Grid.SetColumn(info, index % columnCount);
                IntroductionWrapper.Children.Add(info);
                index++;
            }
        }

        /// <summary>
        /// Counts the non-empty pieces between ASCII or full-width commas, so 'a,,b，c' gives 3.
        /// ProductKeywords must not be null here.
        /// </summary>
        private void SyncKeywordCount()
        {
            RunKeywordsCount.Text = string.Format("{0}", _viewModel.ProductKeywords.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        private void BtnViewKeywords_Click(object sender, RoutedEventArgs e)
        {
            // The view is told whether the panel is read-only. A true result writes its keywords
            // back and invalidates the name templates.
            var keywordsView = new ProductKeywordsView(_viewModel.ProductKeywords, _isReadOnly);
            var result = ThirdLevelMenuButtonDialog.ShowDialog("查看关键词", keywordsView, null, true, SizeToContent.Manual, 955, 630, this);
            if (result == true)
            {
                _viewModel.ProductKeywords = keywordsView.Keywords;
                _isKeywordsLastUpdatedByProductName = false;
                SyncKeywordCount();
            }
        }

        /// <summary>
        /// Moves the overlay grid into the same cell as an added image, shows it, and remembers the
        /// image for the overlay buttons. Placeholders get no overlay, and nothing gets one in
        /// read-only mode.
        /// </summary>
        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isReadOnly)
            {
                return;
            }

            var image = (Image)sender;
            var info = (ProductImageRecord)image.Tag;
            if (info.IsAdded)
            {
                var row = Grid.GetRow(image);
                var col = Grid.GetColumn(image);
                Grid.SetRow(ImageEditButtonWrapper, row);
                Grid.SetColumn(ImageEditButtonWrapper, col);
                ImageEditButtonWrapper.Visibility = Visibility.Visible;
                _editImage = image;
            }
        }

        /// <summary>
        /// Hides the overlay once the pointer leaves it.
        /// </summary>
        private void GridImageEditButtonWrapper_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Handles tile clicks, and also the overlay's edit button, which passes a null event
        /// argument that is never read. In read-only mode, only a placeholder click with content
        /// editing allowed gets through. A placeholder opens the multi-select batch add; an added
        /// image is replaced by a single picked file.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var image = (Image)sender;
            var info = (ProductImageRecord)image.Tag;

            if (_isReadOnly)
            {
                if (!_canEditContent || (_canEditContent && info.IsAdded))
                {
                    return;
                }
            }

            if (!info.IsAdded)
            {
                AddImageBatch(info);
                return;
            }

            var dialog = new OpenFileDialog();
            dialog.Filter = "图片文件(*png,*.jpg)|*.png;*.jpg;*.jpeg";

            if (dialog.ShowDialog() == true)
            {
                var filePath = dialog.FileName;

                // The path, stream and added flag are captured, so each failure path, whether
                // synchronous or in the continuation, can restore the record.
                var originalPath = info.Path;
                var originalStream = info.Stream;
                var originalIsAdded = info.IsAdded;
                try
                {
                    using (var fs = System.IO.File.OpenRead(filePath))
                    {
                        var data = new byte[fs.Length];

                        fs.Read(data, 0, data.Length);

                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);

                        // data is passed by ref, so EnsureImageSize can replace the captured
                        // array, and the continuation builds its stream from the updated bytes.
                        Task.Factory.StartNew(() =>
                        {
                            ImageUtils.EnsureImageSize(ref data, 204800, true);
                        }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                        {
                            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);

                            if (t.Exception != null)
                            {
                                var msg = t.Exception?.InnerException?.Message;
                                ThirdLevelMenuButtonDialog.ShowMessage(this, "压缩图片失败！", msg, false);
                                return;
                            }

                            try
                            {
                                info.Stream = new System.IO.MemoryStream(data);

                                if (_isReadOnly && _canEditContent)
                                {
                                    EditImage(info, filePath, image, originalPath, originalStream, originalIsAdded);
                                    return;
                                }
                                else
                                {
                                    // In the editable form, the new file changes only the record:
                                    // its local path stays in Path, so UploadImage uploads it at
                                    // save time.
                                    info.Path = filePath;
                                    info.IsAdded = true;
                                    BitmapImage bitmap = new BitmapImage();
                                    bitmap.BeginInit();
                                    bitmap.StreamSource = info.Stream;
                                    bitmap.EndInit();
                                    image.Source = bitmap;
                                    _viewModel.NotifyHasProductImageChanged();
                                    SyncImage();
                                }
                            }
                            catch (Exception ex)
                            {
                                info.Path = originalPath;
                                info.Stream = originalStream;
                                info.IsAdded = originalIsAdded;
                                Logger.Log(Logger.GetExceptionDetails(ex), true, true, "Image_MouseLeftButtonDown");

                                ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", ex.Message, false);
                            }

                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
                catch (Exception ex)
                {
                    info.Path = originalPath;
                    info.Stream = originalStream;
                    info.IsAdded = originalIsAdded;
                    Logger.Log(Logger.GetExceptionDetails(ex), true, true, "Image_MouseLeftButtonDown");
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", ex.Message, false);
                }
            }
        }

        private void AddImageBatch(ProductImageRecord imageInfoAdd)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "图片文件(*png,*.jpg)|*.png;*.jpg;*.jpeg";
            dialog.Multiselect = true;

            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // Capacity counts only added images, so the placeholder takes no slot. With a cap of
            // 10 and 7 added images, picking 5 files processes the first 3. There is one error
            // slot for each processed file.
            var capacity = Const.MaxImageCountKeywords - _viewModel.ProductImageRecordList.Count(p => p.IsAdded);
            var fileNames = dialog.FileNames.Take(capacity).ToArray();
            var errorMessages = new string[fileNames.Length];
            var errorDetails = new string[fileNames.Length];
            AddImageBatch(imageInfoAdd, fileNames, 0, errorMessages, errorDetails);
        }

        /// <summary>
        /// Handles fileNames[index], then calls itself from the UI-thread continuation for the next
        /// index, so files go strictly one at a time and in order. The first file fills the clicked
        /// placeholder record; each later file becomes a new record appended to the list. The
        /// placeholder is restored only when the first file fails.
        /// </summary>
        private void AddImageBatch(ProductImageRecord imageInfoAdd, string[] fileNames, int index, string[] errorMessages, string[] errorDetails)
        {
            var filePath = fileNames[index];
            var originalPath = imageInfoAdd.Path;
            var originalStream = imageInfoAdd.Stream;
            var originalIsAdded = imageInfoAdd.IsAdded;
            try
            {
                using (var fs = System.IO.File.OpenRead(filePath))
                {
                    var data = new byte[fs.Length];

                    fs.Read(data, 0, data.Length);

                    ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);
                    Task.Factory.StartNew(() =>
                    {
                        // Compression runs on the background scheduler, along with record creation
                        // and, in content-editing mode, the upload and immediate save with Id 0.
                        ImageUtils.EnsureImageSize(ref data, 204800, true);
                        try
                        {
                            ProductImageRecord info = null;

                            var stream = new System.IO.MemoryStream(data);
                            if (index == 0)
                            {
                                info = imageInfoAdd;
                                imageInfoAdd.Stream = stream;
                                imageInfoAdd.Path = filePath;
                                imageInfoAdd.IsAdded = true;
                            }
                            else
                            {
                                info = new ProductImageRecord()
                                {
                                    Stream = stream,
                                    Path = filePath,
                                    IsReadOnly = !_canEditContent && _isReadOnly,
                                    IsAdded = true,
                                    ProductId = _viewModel.ProductId
                                };
                                _viewModel.ProductImageRecordList.Add(info);
                            }

                            // Only read-only mode with content editing uploads here. The other
                            // modes return a result with code 0 and leave the upload to
                            // UploadImage at save time.
                            if (_isReadOnly && _canEditContent)
                            {
                                var ossFileName = DateTime.Now.ToString("yyMMddHHmmssfff") + Guid.NewGuid().ToString().Substring(0, 3) + ".jpg";
                                info.Path = UploadImageManager.UploadImage(info.Stream.ToArray(), ossFileName);
                                return Service.EditProductImageKeywords(new KeywordsProductImageModel
                                {
                                    ProductId = _viewModel.ProductId,
                                    Id = 0,
                                    Image = info.Path,
                                    Thumbnail = info.Path,
                                });
                            }
                            else
                            {
                                return new BaseModel<object>() { Code = 0, Msg = "" };
                            }
                        }
                        catch (Exception ex)
                        {
                            if (index == 0)
                            {
                                imageInfoAdd.Path = originalPath;
                                imageInfoAdd.Stream = originalStream;
                                imageInfoAdd.IsAdded = originalIsAdded;
                            }
                            Logger.Log(Logger.GetExceptionDetails(ex), true, true, "AddImageBatch");
                            // Rethrowing faults the task, so the continuation records the failure
                            // for this index.
                            throw;
                        }

                    }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
                    {
                        ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);

                        // A fault records a generic message with the exception text as detail, and
                        // an unsuccessful server result records its message. Either way, the chain
                        // then moves on.
                        if (t.Exception != null)
                        {
                            var msg = t.Exception?.InnerException?.Message;
                            errorMessages[index] = "上传图片失败！";
                            errorDetails[index] = msg;
                        }
                        else
                        {
                            if (!t.Result.IsSuccess)
                            {
                                errorMessages[index] = t.Result.Msg;
                            }
                        }

                        if (index < fileNames.Length - 1)
                        {
                            AddImageBatch(imageInfoAdd, fileNames, index + 1, errorMessages, errorDetails);
                            return;
                        }

                        AddImageBatchComplete(errorMessages, errorDetails);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            catch (Exception ex)
            {
                // Reached when opening or reading the file fails synchronously. The error is
                // recorded and the chain goes straight to the next file without a background step.
                if (index == 0)
                {
                    imageInfoAdd.Path = originalPath;
                    imageInfoAdd.Stream = originalStream;
                    imageInfoAdd.IsAdded = originalIsAdded;
                }
                Logger.Log(Logger.GetExceptionDetails(ex), true, true, "AddImageBatch");

                errorMessages[index] = "上传图片失败！";
                errorDetails[index] = ex.Message;

                if (index < fileNames.Length - 1)
                {
                    AddImageBatch(imageInfoAdd, fileNames, index + 1, errorMessages, errorDetails);
                    return;
                }

                AddImageBatchComplete(errorMessages, errorDetails);
            }
        }

        /// <summary>
        /// Runs once after the last file. It raises the image-changed notification and resyncs the
        /// grid so new records get controls. Only the first recorded error is shown, even when
        /// several files failed.
        /// </summary>
        private void AddImageBatchComplete(string[] errorMessages, string[] errorDetails)
        {
            _viewModel.NotifyHasProductImageChanged();
            SyncImage();

            for (int i = 0; i < errorMessages.Length; i++)
            {
                if (!string.IsNullOrEmpty(errorMessages[i]))
                {
                    ThirdLevelMenuButtonDialog.ShowMessage(this, errorMessages[i], errorDetails[i], false);
                    break;
                }
            }
        }

        /// <summary>
        /// The content-editing path for a replaced image. It uploads the current stream, saves it
        /// as a new image with Id 0, and only on success shows the new bitmap and resyncs. A fault,
        /// or an exception in the continuation, restores the captured path, stream and added flag.
        /// </summary>
        private void EditImage(ProductImageRecord info, string filePath, Image image, string originalPath, System.IO.MemoryStream originalStream, bool originalIsAdded)
        {
            ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, true);

            Task.Factory.StartNew(() =>
            {
                var ossFileName = DateTime.Now.ToString("yyMMddHHmmssfff") + Guid.NewGuid().ToString().Substring(0, 3) + ".jpg";
                info.Path = UploadImageManager.UploadImage(info.Stream.ToArray(), ossFileName);

                return Service.EditProductImageKeywords(new KeywordsProductImageModel
                {
                    ProductId = _viewModel.ProductId,
                    Id = 0,
                    Image = info.Path,
                    Thumbnail = info.Path,
                });
            }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                ThirdLevelMenuButtonDialog.SetLoadingMaskVisible(this, false);

                if (t.Exception != null)
                {
                    info.Path = originalPath;
                    info.Stream = originalStream;
                    info.IsAdded = originalIsAdded;
                    var msg = t.Exception?.InnerException?.Message;
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", msg, false);
                    return;
                }

                try
                {
                    var response = t.Result;
                    if (response.IsSuccess)
                    {
                        info.Path = filePath;
                        info.IsAdded = true;
                        // Rewound because BitmapImage reads the stream from its current position.
                        info.Stream.Position = 0;
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.StreamSource = info.Stream;
                        bitmap.EndInit();
                        image.Source = bitmap;
                        _viewModel.NotifyHasProductImageChanged();
                        SyncImage();
                    }
                    else
                    {
                        ThirdLevelMenuButtonDialog.ShowErrorMessage(this, response.Code, response.Msg);
                    }
                }
                catch (Exception ex)
                {
                    info.Path = originalPath;
                    info.Stream = originalStream;
                    info.IsAdded = originalIsAdded;
                    Logger.Log(Logger.GetExceptionDetails(ex), true, true, "EditImage");
                    ThirdLevelMenuButtonDialog.ShowMessage(this, "上传图片失败！", ex.Message, false);
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnEditImage_Click(object sender, RoutedEventArgs e)
        {
            // Reuses the tile click handler for the image under the overlay; the null arguments
            // are never read there.
            Image_MouseLeftButtonDown(_editImage, null);
            ImageEditButtonWrapper.Visibility = Visibility.Collapsed;
        }

        private void BtnDeleteImage_Click(object sender, RoutedEventArgs e)
        {
            // Removes the record of the image under the overlay; _editImage is set only when
            // Image_MouseMove shows that overlay.
            var info = (ProductImageRecord)_editImage.Tag;
            RemoveImage(info);
            ImageEditButtonWrapper.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// _previousProductName holds the trimmed name as of the last processed change, which the
        /// templates are filled with. _isKeywordsLastUpdatedByProductName says whether the keyword
        /// string still comes from those templates; every other way of setting the keywords clears
        /// it. _keywordsFormatList holds one format string per keyword, with {0} in place of the
        /// name.
        /// </summary>
        private string _previousProductName;
        private bool _isKeywordsLastUpdatedByProductName = false;
        private List<string> _keywordsFormatList = new List<string>();
        /// <summary>
        /// Keeps the keywords in step with the product name as it is typed. A blank name changes
        /// nothing and keeps the old baseline. The first change after keywords were set elsewhere
        /// builds templates from them; later changes refill the templates. Either way, the keyword
        /// string and counter are rewritten, and the baseline moves to the new trimmed name.
        /// </summary>
        private void TxtProductName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_viewModel.ProductName))
            {
                return;
            }

            var keywords = new List<string>();
            var keywordFormat = "";

            // Template path example: baseline 'red', template '{0} apple'. Typing 'red a' formats
            // 'red apple', which contains the longer new name, so the keyword stays and the
            // template becomes '{0}pple'; typing 'red ap' then keeps it again with '{0}ple'. From
            // the first state, a new name 'blue' is substituted instead, giving 'blue apple'.
            if (_isKeywordsLastUpdatedByProductName)
            {
                for (var i = 0; i < _keywordsFormatList.Count; i++)
                {
                    var info = _keywordsFormatList[i];
                    var keyword = string.Format(info, _previousProductName);
                    if (_viewModel.ProductName?.Trim().Length >= _previousProductName?.Trim().Length)
                    {
                        if (keyword.IndexOf(_viewModel.ProductName?.Trim(), StringComparison.Ordinal) > -1)
                        {
                            keywords.Add(keyword);
                            _keywordsFormatList[i] = keyword.Replace(_viewModel.ProductName?.Trim(), "{0}");
                            continue;
                        }
                    }
                    keywords.Add(string.Format(info, _viewModel.ProductName?.Trim()));
                }
                _keywordsFormatList = _keywordsFormatList.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                keywords = keywords.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            }
            else
            {
                // Example for this path: baseline 'tea', keywords 'tea cup', 'green tea' and 'tea
                // tea'. 'tea tea' fails CheckKeywords and is dropped. With the new name 'teas',
                // the other two become templates '{0} cup' and 'green {0}', and keywords 'teas
                // cup' and 'green teas'.
                _keywordsFormatList.Clear();
                // With no earlier name there is nothing to replace, so the keyword list becomes
                // empty when it is joined below.
                if (!string.IsNullOrWhiteSpace(_previousProductName))
                {
                    // Keywords that contain the old name zero times or more than once fail
                    // CheckKeywords and are left out, which removes them from the product. This is
                    // the loss the dialog in BtnEditProductName_Click warns about.
                    var list = BusinessHelper.GetProductKeywords(_viewModel.ProductKeywords).OrderBy(p => p.Length).ThenBy(p => p).Where(p => CheckKeywords(p));
                    foreach (var info in list)
                    {
                        // Same growth rule as the branch above: a keyword that already contains the
                        // longer new name is kept verbatim.
                        if (_viewModel.ProductName?.Trim().Length > _previousProductName?.Trim().Length
                            && info.IndexOf(_viewModel.ProductName?.Trim(), StringComparison.Ordinal) > -1)
                        {
                            keywordFormat = info.Replace(_viewModel.ProductName?.Trim(), "{0}");
                            keywords.Add(info);
                        }
                        else
                        {
                            // string.Replace here is case-sensitive, but the CheckKeywords filter above
                            // matched case-sensitively too, so the old name is present in info.
                            keywordFormat = info.Replace(_previousProductName, "{0}");
                            keywords.Add(string.Format(keywordFormat, _viewModel.ProductName));
                        }
                        _keywordsFormatList.Add(keywordFormat);
                    }
                }
                _keywordsFormatList = _keywordsFormatList.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                keywords = keywords.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                // Set only in this branch, so the next change takes the template path.
                _isKeywordsLastUpdatedByProductName = true;
            }



            _viewModel.ProductKeywords = string.Join(",", keywords);
            SyncKeywordCount();
            _previousProductName = _viewModel.ProductName?.Trim();
        }

        /// <summary>
        /// True when there is no baseline name, or when the baseline appears exactly once, so that
        /// its first and last match positions coincide. In 'tea tea' with baseline 'tea' they are 0
        /// and 4, so it fails; 'green tea' passes.
        /// </summary>
        private bool CheckKeywords(string keywords)
        {
            if (string.IsNullOrWhiteSpace(_previousProductName))
            {
                return true;
            }
            var index = keywords.IndexOf(_previousProductName);
            if (index != -1 && index == keywords.LastIndexOf(_previousProductName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Asks for confirmation before renaming. After a true result, it unlocks the name box,
        /// hides this button, and focuses the box with the selection starting after the last
        /// character. Any other result leaves everything as it was.
        /// </summary>
        private void BtnEditProductName_Click(object sender, RoutedEventArgs e)
        {
            ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, true);
            var result = MainWindow.Current.ShowDialog("更改产品名称会删除不包含产品名称的关键词");
            ThirdLevelMenuButtonDialog.SetDialogMaskVisible(this, false);
            if (result == true)
            {
                TxtProductName.IsReadOnly = false;
                BtnEditProductName.Visibility = Visibility.Collapsed;
                TxtProductName.Focus();
                if (!string.IsNullOrEmpty(TxtProductName.Text))
                {
                    TxtProductName.Select(TxtProductName.Text.Length, 1);
                }
            }
        }
    }
}
