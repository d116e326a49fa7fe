/*
 * Holds an optional start and end date for an origin analysis list, and each set raises a change
 * notification through ViewModelBase. Nothing checks that StartDate comes before EndDate.
 */
namespace MarketingPlatform.Client.Website
{
    using System;

    class OriginAnalysisListViewModel : ViewModelBase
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
    }
}
