/*
 * Holds the editable fields of a product (name, brand, keywords, introduction and image records,
 * and the ids of removed records) and checks them one property at a time through IDataErrorInfo.
 * The text setters raise change notifications. The indexer runs only while ShouldValidate is on
 * and records the first failing message in HasError and FirstErrorMessage. HasError stays true
 * until Reset is called, so each new round of checks should start with Reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MarketingPlatform.Client.Keywords
{
    class ProductInfoViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// The setter copies the id into ProductTitles so the two stay equal. It raises no change
        /// notification, and a ProductTitles object assigned later keeps its own id until ProductId
        /// is set again.
        /// </summary>
        public int ProductId {
            get {
                return _productId;
            }
            set {
                _productId = value;
                this.ProductTitles.ProductId = value;
            }
        }

        public bool HasError { get { return _hasError; } }

        public string FirstErrorMessage { get { return _firstErrorMessage; } }

        /// <summary>
        /// Clears only the flag. The old message stays until the next failing check replaces it,
        /// because the indexer writes a message only while the flag is false.
        /// </summary>
        public void Reset() {
            this._hasError = false;
        }

        /// <summary>
        /// With ShouldValidate off, the indexer returns "" for every property. IsSaveDraft turns
        /// off only the required-field checks; length and count limits still apply.
        /// </summary>
        internal bool ShouldValidate { get; set; } = false;
        internal bool IsSaveDraft { get; set; } = false;

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName {
            get { return _productName; }
            set {
                this._productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName {
            get { return _brandName; }
            set {
                this._brandName = value;
                this.OnPropertyChanged("BrandName");
            }
        }

        /// <summary>
        /// 产品关键词
        /// </summary>
        public string ProductKeywords {
            get { return _productKeywords; }
            set {
                this._productKeywords = value;
                this.OnPropertyChanged("ProductKeywords");
            }
        }

        /// <summary>
        /// 产品介绍记录子集，将每个介绍保存为一条记录
        /// </summary>
        public List<ProductIntroductionRecord> ProductIntroductionRecordList {
            get {
                return _productIntroductionRecordList;
            }
        }

        /// <summary>
        /// 标记删除的产品介绍
        /// </summary>
        public List<int> DeletedIntroductionIdList {
            get { return _deletedIntroductionIdList; }
        }

        /// <summary>
        /// 产品图片记录子集，将每个图片保存为一条记录
        /// </summary>
        public List<ProductImageRecord> ProductImageRecordList {
            get {
                return _productImageRecordList;
            }
        }

        /// <summary>
        /// 标记删除的产品图片
        /// </summary>
        public List<int> DeletedImageIdList {
            get { return _deletedImageIdList; }
            set { _deletedImageIdList = value; }
        }

        /// <summary>
        /// 是否有真正新增的图片
        /// </summary>

        public bool HasProductImage {
            // Only records whose IsAdded is true count, so a list holding only other records still
            // fails the image check.
            get {
                return _productImageRecordList.Any(p => p.IsAdded);
            }
        }

        /// <summary>
        /// HasProductImage is computed from the list and has no setter, so changing the image list
        /// notifies no one by itself. Call this after adding or removing images so listeners
        /// re-read the value and its validation.
        /// </summary>
        public void NotifyHasProductImageChanged() {
            OnPropertyChanged("HasProductImage");
        }

        #region 数据验证

        /// <summary>
        /// For example, with ShouldValidate on and IsSaveDraft on, a blank ProductName returns ""
        /// but a 51-character one returns the length message. With IsSaveDraft off, a blank name
        /// returns the required message. Names not listed in the switch return "".
        /// </summary>
        public string this[string propertyName] {
            get {
                string msg = "";
                if (this.ShouldValidate) {
                    switch (propertyName) {
                        case nameof(ProductName): {
                                if (!this.IsSaveDraft && string.IsNullOrWhiteSpace(ProductName)) {
                                    msg = "“产品名称”是必填项！";
                                } else if (ProductName?.Length > 50) {
                                    msg = "“产品名称”最长 50 个字符！";
                                }
                                break;
                            }
                        case nameof(BrandName): {
                                if (!this.IsSaveDraft && string.IsNullOrWhiteSpace(BrandName)) {
                                    msg = "“品牌名称”是必填项！";
                                } else if (BrandName?.Length > 15) {
                                    msg = "“品牌名称”最长 15 个字符！";
                                }
                                break;
                            }
                        case nameof(ProductKeywords): {
                                if (!this.IsSaveDraft && string.IsNullOrWhiteSpace(ProductKeywords)) {
                                    msg = "“产品关键词”是必填项！";
                                } else if (ProductKeywords != null && BusinessHelper.GetProductKeywords(ProductKeywords).Count() > Const.MaxKeywordCountKeywords) {
                                    msg = "“产品关键词”最多 200 个！";
                                }
                                break;
                            }
                        case nameof(HasProductImage): {
                                if (!this.IsSaveDraft && !HasProductImage) {
                                    msg = "“产品图片”是必选项！";
                                }
                                break;
                            }
                    }
                    // Later failures still return their own message but do not overwrite the
                    // stored first one.
                    if (!_hasError && !string.IsNullOrEmpty(msg)) {
                        _hasError = true;
                        _firstErrorMessage = msg;
                    }
                }
                return msg;
            }
        }
        /// <summary>
        /// Always empty; every message comes from the indexer.
        /// </summary>
        public string Error {
            get { return ""; }
        }

        #endregion

        #region

        /// <summary>
        /// Has a public setter, so it can be replaced without going through ProductId.
        /// </summary>
        public Model.ProductTitles ProductTitles { get; set; } = new Model.ProductTitles();

        int _productId;
        bool _hasError = false;
        string _firstErrorMessage;

        string _productName;
        string _brandName;
        string _productKeywords;
        List<ProductIntroductionRecord> _productIntroductionRecordList = new List<ProductIntroductionRecord>();
        List<int> _deletedIntroductionIdList = new List<int>();
        List<ProductImageRecord> _productImageRecordList = new List<ProductImageRecord>();
        List<int> _deletedImageIdList = new List<int>();

        #endregion
    }
}
