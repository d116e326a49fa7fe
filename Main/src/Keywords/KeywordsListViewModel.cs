/*
 * Holds the bindable state of a keywords list view: the chosen search engine, several count and
 * total pairs, the list of records and paging values. Each setter stores the value and then raises
 * OnPropertyChanged with the property name written as a string literal, so renaming a property
 * means changing that string too. No setter compares the old and new values, so assigning an
 * unchanged value still notifies bindings. Records has no setter and keeps one collection for the
 * life of the object.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace MarketingPlatform.Client.Keywords
{
	class KeywordsListViewModel : ViewModelBase
	{
		/// <summary>
		/// Because the instance never changes, bindings stay attached to it. Callers change the
		/// contents by clearing and adding items, and ObservableCollection reports each of those
		/// changes to the view.
		/// </summary>
		private ObservableCollection<KeywordsRecordInfo> _records = new ObservableCollection<KeywordsRecordInfo>();
		private MarketingPlatform.Client.Model.CodeNamePair _searchEngine;
		private int _keywordsCount;
		private int _KeywordsCountFirstPage;
		private int _KeywordsCountFirstPageTotal;
		private int _yellowPageCount;
		private int _yellowPageCountTotal;
		private int _productCount;
		private int _productCountTotal;
		private int _productPromotionCount;
		private int _productPromotionCountTotal;
		/// <summary>
		/// Pages are counted from 1, not 0, and a page holds 10 records until PageSize is set.
		/// </summary>
		private int _pageIndex = 1;
		private int _pageSize = 10;
		private int _totalCount;
		/// <summary>
		/// Until a caller sets it, this holds the default Visibility value, which is Visible, so
		/// the pager starts out shown.
		/// </summary>
		private Visibility _dataPagerVisibility;

		public MarketingPlatform.Client.Model.CodeNamePair SearchEngine
		{
			get
			{
				return _searchEngine;
			}

			set
			{
				_searchEngine = value;
				OnPropertyChanged("SearchEngine");
			}
		}

		public int KeywordsCount
		{
			get
			{
				return _keywordsCount;
			}

			set
			{
				_keywordsCount = value;
				OnPropertyChanged("KeywordsCount");
			}
		}

		/// <summary>
		/// Each count here has a matching Total property. They are paired by name only, and nothing
		/// in this class relates or checks their values.
		/// </summary>
		public int KeywordsCountFirstPage
		{
			get
			{
				return _KeywordsCountFirstPage;
			}

			set
			{
				_KeywordsCountFirstPage = value;
				OnPropertyChanged("KeywordsCountFirstPage");
			}
		}

		public int KeywordsCountFirstPageTotal
		{
			get
			{
				return _KeywordsCountFirstPageTotal;
			}

			set
			{
				_KeywordsCountFirstPageTotal = value;
				OnPropertyChanged("KeywordsCountFirstPageTotal");
			}
		}

		public int YellowPageCount
		{
			get
			{
				return _yellowPageCount;
			}

			set
			{
				_yellowPageCount = value;
				OnPropertyChanged("YellowPageCount");
			}
		}

		public int YellowPageCountTotal
		{
			get
			{
				return _yellowPageCountTotal;
			}

			set
			{
				_yellowPageCountTotal = value;
				OnPropertyChanged("YellowPageCountTotal");
			}
		}

		public int ProductCount
		{
			get
			{
				return _productCount;
			}

			set
			{
				_productCount = value;
				OnPropertyChanged("ProductCount");
			}
		}

		public int ProductCountTotal
		{
			get
			{
				return _productCountTotal;
			}

			set
			{
				_productCountTotal = value;
				OnPropertyChanged("ProductCountTotal");
			}
		}

		public int ProductPromotionCount
		{
			get
			{
				return _productPromotionCount;
			}

			set
			{
				_productPromotionCount = value;
				OnPropertyChanged("ProductPromotionCount");
			}
		}

		public int ProductPromotionCountTotal
		{
			get
			{
				return _productPromotionCountTotal;
			}

			set
			{
				_productPromotionCountTotal = value;
				OnPropertyChanged("ProductPromotionCountTotal");
			}
		}

		public ObservableCollection<KeywordsRecordInfo> Records
		{
			get
			{
				return _records;
			}
		}

		/// <summary>
		/// Changing PageIndex or PageSize only raises a notification. It does not reload Records or
		/// recompute TotalCount.
		/// </summary>
		public int PageIndex
		{
			get
			{
				return _pageIndex;
			}

			set
			{
				_pageIndex = value;
				OnPropertyChanged("PageIndex");
			}
		}

		public int PageSize
		{
			get
			{
				return _pageSize;
			}

			set
			{
				_pageSize = value;
				OnPropertyChanged("PageSize");
			}
		}

		public int TotalCount
		{
			get
			{
				return _totalCount;
			}

			set
			{
				_totalCount = value;
				OnPropertyChanged("TotalCount");
			}
		}

		public Visibility DataPagerVisibility
		{
			get
			{
				return _dataPagerVisibility;
			}

			set
			{
				_dataPagerVisibility = value;
				OnPropertyChanged("DataPagerVisibility");
			}
		}
	}
}
