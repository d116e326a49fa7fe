/*
 * Holds the fields of a form for adding a B2B account and validates them through IDataErrorInfo,
 * with each setter raising a change notification through ViewModelBase's OnPropertyChanged.
 * Validation stays off until ShouldValidate is set. After that, each indexer lookup checks one
 * property and records the first failure it sees in HasError and FirstErrorMessage. HasError only
 * becomes false again through Reset, so Reset must run before a fresh pass of lookups if earlier
 * failures should not count.
 */
using System.ComponentModel;

namespace MarketingPlatform.Client.Keywords
{
    class B2bAccountAddViewModel : ViewModelBase, IDataErrorInfo
    {
        private string _name = null;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private string _website = null;
        public string Website
        {
            get { return _website; }
            set
            {
                _website = value;
                this.OnPropertyChanged("Website");
            }
        }

        private string _storeAddress = null;
        public string StoreAddress
        {
            get { return _storeAddress; }
            set
            {
                _storeAddress = value;
                this.OnPropertyChanged("StoreAddress");
            }
        }

        private string _userName = null;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                this.OnPropertyChanged("UserName");
            }
        }

        private string _password = null;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// While this is false, the indexer returns an empty message for every property and records
        /// nothing.
        /// </summary>
        internal bool ShouldValidate { get; set; }

        /// <summary>
        /// Returns the error text for one property name, or an empty string if it passes.
        /// StoreAddress and unknown names have no case here, so they always pass.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                string message = "";

                if (this.ShouldValidate)
                {
                    switch (propertyName)
                    {
                        case "Name":
                            if (string.IsNullOrWhiteSpace(this.Name))
                                message = "“B2B网站名称”是必填项！";
                            break;
                        case "Website":
                            if (string.IsNullOrWhiteSpace(this.Website))
                                message = "“网址”是必填项！";
                            else if (!BusinessHelper.CheckUrl(this.Website, false, false, out message))
                                message = "“网址”格式不正确！";
                            break;
                        case "UserName":
                            if (string.IsNullOrWhiteSpace(this.UserName))
                                message = "“用户名”是必填项！";
                            break;
                        case "Password":
                            if (string.IsNullOrWhiteSpace(this.Password))
                                message = "“密码”是必填项！";
                            break;
                    }

                    // This latches on the first non-empty message. Later failures neither
                    // overwrite FirstErrorMessage nor clear HasError.
                    if (!this._hasError && !string.IsNullOrEmpty(message))
                    {
                        this._hasError = true;
                        this._firstErrorMessage = message;
                    }
                }

                return message;
            }
        }

        /// <summary>
        /// Always empty, so per-property indexer messages are the only error text reported.
        /// </summary>
        public string Error
        {
            get { return ""; }
        }

        private bool _hasError = false;
        public bool HasError
        {
            get { return this._hasError; }
        }

        private string _firstErrorMessage = null;
        public string FirstErrorMessage
        {
            get { return this._firstErrorMessage; }
        }

        /// <summary>
        /// Clears only the flag. FirstErrorMessage keeps its old text until the next first failure
        /// replaces it.
        /// </summary>
        public void Reset()
        {
            this._hasError = false;
        }
    }
}
