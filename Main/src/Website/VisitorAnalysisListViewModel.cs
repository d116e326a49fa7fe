/*
 * Supplies a paged visitor list for binding. StartDate and EndDate hold the filter range,
 * PageIndex and PageSize hold the page, and Records holds the rows shown. Each setter raises a
 * change notification, and setting TotalCount also recomputes DataPagerVisibility.
 */
namespace MarketingPlatform.Client.Website
{
    using System;
    using System.Collections.ObjectModel;

    public class VisitorAnalysisRecord : ViewModelBase
    {
        /// <summary>
        /// These auto-properties raise no change notification, so editing a record after it is
        /// shown does not refresh bound views.
        /// </summary>
        public int Id { get; set; }

        public int Index { get; set; }

        public string Date { get; set; }

        public string Origin { get; set; }

        public string OriginWord { get; set; }

        public string Time { get; set; }

        public string IP { get; set; }

        public string Area { get; set; }

        public string Url { get; set; }
    }
    
    class VisitorAnalysisListViewModel : ViewModelBase
    {
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set { this._startDate = value; this.OnPropertyChanged("StartDate"); }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set { this._endDate = value; this.OnPropertyChanged("EndDate"); }
        }

        private ObservableCollection<VisitorAnalysisRecord> _records = new ObservableCollection<VisitorAnalysisRecord>();
        /// <summary>
        /// Records is get-only, so callers must refill the same ObservableCollection in place.
        /// </summary>
        public ObservableCollection<VisitorAnalysisRecord> Records => this._records;

        private int _pageIndex = 1;
        public int PageIndex
        {
            get { return this._pageIndex; }
            set { this._pageIndex = value; this.OnPropertyChanged("PageIndex"); }
        }

        private int _pageSize = 10;
        public int PageSize
        {
            get { return this._pageSize; }
            set { this._pageSize = value; this.OnPropertyChanged("PageSize"); }
        }

        private int _totalCount = 0;
        public int TotalCount
        {
            get { return _totalCount; }
            set {
                _totalCount = value;
                this.OnPropertyChanged("TotalCount");
                // The cutoff is the literal 10, not PageSize. A TotalCount of 11 shows the pager,
                // while 10 or fewer collapses it, whatever PageSize holds.
                if (value > 10)
                    DataPagerVisibility = System.Windows.Visibility.Visible;
                else
                    DataPagerVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Until TotalCount is first set, this keeps the enum default, Visible.
        /// </summary>
        private System.Windows.Visibility _dataPagerVisibility;
        public System.Windows.Visibility DataPagerVisibility
        {
            get { return this._dataPagerVisibility; }
            set { this._dataPagerVisibility = value; this.OnPropertyChanged("DataPagerVisibility"); }
        }
    }
}
