/*
 * Holds one page of product records for a list view, where each record works out its allowed
 * actions from its ProductStatus alone, and the view model tracks paging numbers and whether the
 * pager should show. Records stays a single collection instance, PageIndex starts at 1 with a page
 * size of 10, and setting TotalCount is what switches the pager's visibility.
 */
using MarketingPlatform.Client.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// Every Can* property reads only Status, so a Draft record can be edited and deleted, a
    /// ToAudit record can only be recalled, and a Success record can be edited, given a release
    /// period and suspended.
    /// </summary>
    public class ProductRecordInfo
    {
        public int Index { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string AddedDate { get; set; }

        public Audit AuditStatus { get; set; }

        public ProductStatus Status { get; set; }


        /// <summary>
        /// 待审核状态不能编辑
        /// </summary>
        public bool CanEdit
        {
            get
            {
                // Every status except ToAudit allows editing, Failure and Suspension included.
                return this.Status != ProductStatus.ToAudit;
            }
        }

        /// <summary>
        /// 撤回审核
        /// </summary>
        public bool CanRecall
        {
            get
            {
                return this.Status == ProductStatus.ToAudit;
            }
        }

        /// <summary>
        /// 草稿可删除或审核不通过
        /// </summary>
        public bool CanDelete
        {
            get
            {
                return this.Status == ProductStatus.Draft || this.Status == ProductStatus.Failure;
            }
        }

        /// <summary>
        /// 可以设置投放周期
        /// </summary>
        public bool CanSetReleaseOption
        {
            get
            {
                // Success and Suspension records both allow setting the release period, while
                // CanContinue below is true only for Suspension.
                return this.Status == ProductStatus.Success || this.Status == ProductStatus.Suspension;
            }
        }

        /// <summary>
        /// 可以暂停
        /// </summary>
        public bool CanSuspend
        {
            get
            {
                return this.Status == ProductStatus.Success;
            }
        }

        /// <summary>
        /// 被暂停推广可续费继续
        /// </summary>
        public bool CanContinue
        {
            get
            {
                return this.Status == ProductStatus.Suspension;
            }
        }
    }

    class ProductListViewModel : ViewModelBase
    {
        /// <summary>
        /// Only a getter exposes this one instance, so bound views keep observing the same
        /// collection and its contents change in place.
        /// </summary>
        private ObservableCollection<ProductRecordInfo> _records = new ObservableCollection<ProductRecordInfo>();

        public ObservableCollection<ProductRecordInfo> Records
        {
            get
            {
                return this._records;
            }
        }

        private int _pageIndex = 1;

        public int PageIndex
        {
            get
            {
                return this._pageIndex;
            }
            set
            {
                this._pageIndex = value;
                this.OnPropertyChanged("PageIndex");
            }
        }

        private int _pageSize = 10;

        public int PageSize
        {
            get
            {
                return this._pageSize;
            }
            set
            {
                this._pageSize = value;
                this.OnPropertyChanged("PageSize");
            }
        }

        private int _totalCount;

        public int TotalCount
        {
            get
            {
                return this._totalCount;
            }
            set
            {
                this._totalCount = value;
                this.OnPropertyChanged("TotalCount");

                // Visibility is recomputed only when TotalCount is set, so PageSize should already
                // hold its final value: with PageSize 10, a total of 10 collapses the pager and 11
                // shows it.
                this.DataPagerVisibility = value > this.PageSize ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private int _leftCount;

        public int LeftCount
        {
            get
            {
                return this._leftCount;
            }
            set
            {
                this._leftCount = value;
                this.OnPropertyChanged("LeftCount");
            }
        }

        /// <summary>
        /// Starts as the default Visibility value, Visible, until TotalCount is first assigned.
        /// </summary>
        private System.Windows.Visibility _dataPagerVisibility;

        public System.Windows.Visibility DataPagerVisibility
        {
            get
            {
                return this._dataPagerVisibility;
            }
            set
            {
                this._dataPagerVisibility = value;
                this.OnPropertyChanged("DataPagerVisibility");
            }
        }
    }
}
