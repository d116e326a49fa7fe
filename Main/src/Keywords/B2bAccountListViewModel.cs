/*
 * Row types and bindable view models for two paged lists: the user's B2B accounts and the
 * available B2B platforms. B2bListViewModel<T> holds the rows and the paging numbers. Each
 * subclass adds one bindable setting. Every setter raises PropertyChanged with its property's name
 * so bound controls refresh.
 */
using MarketingPlatform.Client.Model;
using System.Collections.ObjectModel;
using System.Windows;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// A plain data row with no change notification; editing a row after it is shown does not
    /// update the list.
    /// </summary>
    public class B2bAccountRecordInfo
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public string Website { get; set; }

        public string StoreAddress { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// IsOpened and IsOpenedDesc are set separately; nothing here keeps the two in step.
    /// </summary>
    public class B2bAccountPlatform
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public string Website { get; set; }

        public string StoreAddress { get; set; }

        public bool IsOpened { get; set; }

        public string IsOpenedDesc { get; set; }
    }

    /// <summary>
    /// Paging state shared by the two B2B lists; pages count from 1.
    /// </summary>
    class B2bListViewModel<T> : ViewModelBase
    {
        /// <summary>
        /// The collection instance never changes, so bindings stay attached. Callers clear and
        /// refill it, and ObservableCollection reports those changes itself.
        /// </summary>
        private ObservableCollection<T> _records = new ObservableCollection<T>();

        public ObservableCollection<T> Records
        {
            get { return this._records; }
        }

        private int _pageIndex = 1;

        public int PageIndex
        {
            get { return this._pageIndex; }
            set
            {
                // The setter stores any value without a range check and raises PropertyChanged
                // even when the value is unchanged.
                this._pageIndex = value;
                this.OnPropertyChanged("PageIndex");
            }
        }

        private int _totalCount;

        public int TotalCount
        {
            get { return this._totalCount; }
            set
            {
                // The total row count, which a pager can combine with PageIndex; nothing here
                // checks it against Records.
                this._totalCount = value;
                this.OnPropertyChanged("TotalCount");
            }
        }
    }

    class B2bAccountListViewModel : B2bListViewModel<B2bAccountRecordInfo>
    {
        /// <summary>
        /// Starts hidden until a caller sets it.
        /// </summary>
        private Visibility _dataPagerVisibility = Visibility.Collapsed;

        public Visibility DataPagerVisibility
        {
            get { return this._dataPagerVisibility; }
            set
            {
                this._dataPagerVisibility = value;
                this.OnPropertyChanged("DataPagerVisibility");
            }
        }
    }

    class B2bAccountPlatformListViewModel : B2bListViewModel<B2bAccountPlatform>
    {
        /// <summary>
        /// Null until a filter is chosen.
        /// </summary>
        private CodeNamePair _openFilter;

        /// <summary>
        /// 开通状态筛选
        /// </summary>
        public CodeNamePair OpenFilter
        {
            get { return this._openFilter; }
            set
            {
                this._openFilter = value;
                this.OnPropertyChanged("OpenFilter");
            }
        }
    }
}
