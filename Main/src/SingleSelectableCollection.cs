/*
 * Keeps a nullable select-all flag, starting at false, on a collection of view models. Its setter
 * stores the value and then calls the base notifier with zero. The constructor passes the base the
 * names IsSelected, IsSelectedAll and _isSelectedAll.
 */
using System.Collections.Concurrent;
using System.Windows;
using System.Security.Policy;

namespace MarketingPlatform.Client
{
    public class SingleSelectableCollection<T> : SelectableCollection<T> where T : ViewModelBase
    {
        private bool? _isSelectedAll = false;

        public SingleSelectableCollection() : base(new string[] { "IsSelected" }, new string[] { "IsSelectedAll" }, new string[] { "_isSelectedAll" })
        {
        }

        public bool? IsSelectedAll
        {
            get
            {
                return _isSelectedAll;
            }

            set
            {
                _isSelectedAll = value;

                NotifyIsSelectedAllPropertyChanged(0);
            }
        }
    }
}
