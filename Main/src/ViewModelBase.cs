using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace MarketingPlatform.Client
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Keeps aggregate "all selected" values in step with a bool property of its items. Entry i of
    /// the three arrays names the item property, the aggregate property that the derived class
    /// raises, and the derived class's backing field: all items true gives true, all false gives
    /// false, a mix gives null.
    /// </summary>
    public class SelectableCollection<T> : ObservableCollection<T> where T : ViewModelBase
    {
        private readonly string[] _itemPropertyNames;
        private readonly string[] _propertyNames;
        private readonly string[] _fieldNames;
        private bool _isUpdatingItems;

        public SelectableCollection(string[] itemPropertyNames, string[] propertyNames, string[] fieldNames)
        {
            _itemPropertyNames = itemPropertyNames;
            _propertyNames = propertyNames;
            _fieldNames = fieldNames;
        }

        /// <summary>
        /// Call after setting aggregate i's backing field: a true or false value is copied to every
        /// item, then the aggregate is raised.
        /// </summary>
        protected void NotifyIsSelectedAllPropertyChanged(int index)
        {
            var value = (bool?)GetField(index).GetValue(this);
            if (value.HasValue)
            {
                var property = typeof(T).GetProperty(_itemPropertyNames[index]);
                _isUpdatingItems = true;
                foreach (var item in Items)
                {
                    property.SetValue(item, value.Value);
                }
                _isUpdatingItems = false;
            }
            OnPropertyChanged(new PropertyChangedEventArgs(_propertyNames[index]));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.PropertyChanged -= Item_PropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.PropertyChanged += Item_PropertyChanged;
                }
            }
            base.OnCollectionChanged(e);
            for (var i = 0; i < _itemPropertyNames.Length; i++)
            {
                UpdateAggregate(i);
            }
        }

        protected override void ClearItems()
        {
            foreach (var item in Items)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
            base.ClearItems();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = System.Array.IndexOf(_itemPropertyNames, e.PropertyName);
            if (index >= 0 && !_isUpdatingItems)
            {
                UpdateAggregate(index);
            }
        }

        private void UpdateAggregate(int index)
        {
            var property = typeof(T).GetProperty(_itemPropertyNames[index]);
            var values = Items.Select(p => (bool)property.GetValue(p)).Distinct().ToList();
            bool? value = values.Count == 0 ? false : values.Count == 1 ? values[0] : (bool?)null;
            GetField(index).SetValue(this, value);
            OnPropertyChanged(new PropertyChangedEventArgs(_propertyNames[index]));
        }

        private FieldInfo GetField(int index)
        {
            return GetType().GetField(_fieldNames[index], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }
    }
}
