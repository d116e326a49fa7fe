/*
 * Bindable fields of the business info form, plus the IDataErrorInfo indexer that WPF queries for
 * each bound property. While ShouldValidate is off the indexer reports nothing, so a fresh form
 * shows no errors. A caller validates by turning ShouldValidate on, calling Reset and making the
 * bindings ask again. The indexer then sets HasError and FirstErrorMessage from the first failing
 * field. Product pictures live in ImageRecordList, and their IsAdded flags feed HasProductImage.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 发布企业信息; Title, Price and Unit are required while ShouldValidate is on, and only the
    /// first error since Reset is kept.
    /// </summary>
    class BusinessInfoViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Once set, this stays true until Reset; nothing else clears it.
        /// </summary>
        public bool HasError { get { return _hasError; } }

        public string FirstErrorMessage { get { return _firstErrorMessage; } }

        /// <summary>
        /// Only the flag is cleared. FirstErrorMessage keeps its old text until the next first
        /// error overwrites it, so read it only while HasError is true.
        /// </summary>
        public void Reset()
        {
            this._hasError = false;
        }

        /// <summary>
        /// Off by default, so the indexer gives empty strings for every property.
        /// </summary>
        internal bool ShouldValidate { get; set; } = false;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                this._title = value;
                this.OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 单价，as typed
        /// </summary>
        public string Price
        {
            get { return _price; }
            set
            {
                this._price = value;
                this.OnPropertyChanged("Price");
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set
            {
                this._unit = value;
                this.OnPropertyChanged("Unit");
            }
        }

        /// <summary>
        /// 关键词（逗号分隔）
        /// </summary>
        public string ProductKeywords
        {
            get { return _productKeywords; }
            set
            {
                this._productKeywords = value;
                this.OnPropertyChanged("ProductKeywords");
            }
        }

        /// <summary>
        /// 详细内容（HTML）
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                this._description = value;
                this.OnPropertyChanged("Description");
            }
        }

        public List<BusinessInfo.ImageRecord> ImageRecordList
        {
            get { return _imageRecordList; }
        }

        public bool HasProductImage
        {
            // Computed on each read, and false for an empty list. Bound controls learn of a change
            // only through NotifyHasProductImageChanged.
            get { return _imageRecordList.Any(p => p.IsAdded); }
        }

        public void NotifyHasProductImageChanged()
        {
            // Call this after adding, removing or flagging an image record, since nothing else
            // raises the change.
            OnPropertyChanged("HasProductImage");
        }

        public string this[string propertyName]
        {
            get
            {
                // Properties not listed, such as ProductKeywords and Description, never report an
                // error.
                string msg = "";
                if (this.ShouldValidate)
                {
                    switch (propertyName)
                    {
                        case nameof(Title):
                            if (string.IsNullOrWhiteSpace(Title))
                            {
                                msg = "“标题”是必填项！";
                            }
                            break;
                        case nameof(Price):
                            if (string.IsNullOrWhiteSpace(Price))
                            {
                                msg = "“单价”是必填项！";
                            }
                            break;
                        case nameof(Unit):
                            if (string.IsNullOrWhiteSpace(Unit))
                            {
                                msg = "“单位”是必填项！";
                            }
                            break;
                    }
                    // The first failing field wins. For example, with Title and Unit both empty,
                    // the message kept is the one for whichever field the bindings ask about
                    // first; later failures still return their own text but do not replace it.
                    if (!_hasError && !string.IsNullOrEmpty(msg))
                    {
                        _hasError = true;
                        _firstErrorMessage = msg;
                    }
                }
                return msg;
            }
        }

        public string Error
        {
            // An empty string means no object-level error; all errors come from the indexer.
            get { return ""; }
        }

        bool _hasError = false;
        string _firstErrorMessage;

        string _title;
        string _price;
        string _unit;
        string _productKeywords;
        string _description;
        /// <summary>
        /// Created once and exposed without a setter, so callers change its contents rather than
        /// replace it.
        /// </summary>
        List<BusinessInfo.ImageRecord> _imageRecordList = new List<BusinessInfo.ImageRecord>();
    }
}
