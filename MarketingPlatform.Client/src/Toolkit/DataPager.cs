/*
 * Draws a horizontal pager of buttons followed by the total count, and rebuilds it from scratch
 * whenever PageIndex, PageSize or TotalCount changes. A button click sets PageIndex through
 * SetCurrentValue, which goes through the same change callback as a binding update. That callback
 * redraws the pager at once. It raises PageChanged later, at background dispatcher priority.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Xceed.Wpf.Toolkit
{
    public class PageChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 分页：上一页、页码、下一页与总条数。PageIndex counts from 1 and binds two-way. PageChanged
    /// follows every change of PageIndex, by a click or through its binding, once the new value has
    /// reached the binding's source.
    /// </summary>
    public class DataPager : StackPanel
    {
        /// <summary>
        /// The default is 1. The property binds two-way by default, so a binding written without a
        /// Mode still carries clicks back to its source.
        /// </summary>
        public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register("PageIndex", typeof(int), typeof(DataPager),
            new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPageIndexChanged));

        /// <summary>
        /// A change of size only redraws the buttons; it does not raise PageChanged.
        /// </summary>
        public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register("PageSize", typeof(int), typeof(DataPager),
            new PropertyMetadata(10, OnPagingChanged));

        public static readonly DependencyProperty TotalCountProperty = DependencyProperty.Register("TotalCount", typeof(int), typeof(DataPager),
            new PropertyMetadata(0, OnPagingChanged));

        /// <summary>
        /// How many page numbers show at once, around the current page.
        /// </summary>
        private const int PageButtonCount = 7;

        public event EventHandler<PageChangedEventArgs> PageChanged;

        public DataPager()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Center;
            // With the default values this draws a single page: PageSize 10 and TotalCount 0.
            Rebuild();
        }

        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        private static void OnPageIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pager = (DataPager)d;
            pager.Rebuild();
            // Queued behind the data binding work, so the handlers read the new index from the
            // view model.
            pager.Dispatcher.BeginInvoke(new Action(() => pager.PageChanged?.Invoke(pager, new PageChangedEventArgs())), DispatcherPriority.Background);
        }

        private static void OnPagingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataPager)d).Rebuild();
        }

        private void Rebuild()
        {
            Children.Clear();
            // Ceiling division with at least one page: TotalCount 95 and PageSize 10 give
            // (95+9)/10 = 10. TotalCount 0 gives 1, and so does a PageSize of 0 or less.
            var pageCount = PageSize > 0 ? Math.Max(1, (TotalCount + PageSize - 1) / PageSize) : 1;
            AddButton("上一页", PageIndex - 1, PageIndex > 1);
            // Centres seven numbers on PageIndex while keeping them within 1 to pageCount. With 10
            // pages, PageIndex 9 gives min(6, 4) = 4, so buttons 4 to 10 show. PageIndex 2 gives
            // max(1, -1) = 1, so buttons 1 to 7 show.
            var first = Math.Max(1, Math.Min(PageIndex - PageButtonCount / 2, pageCount - PageButtonCount + 1));
            for (var i = first; i <= Math.Min(pageCount, first + PageButtonCount - 1); i++)
            {
                // The current page's button is disabled, which marks it.
                AddButton(i.ToString(), i, i != PageIndex);
            }
            AddButton("下一页", PageIndex + 1, PageIndex < pageCount);
            Children.Add(new TextBlock { Text = string.Format("共 {0} 条", TotalCount), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) });
        }

        private void AddButton(string text, int pageIndex, bool isEnabled)
        {
            var button = new Button { Content = text, IsEnabled = isEnabled, MinWidth = 30, Margin = new Thickness(2) };
            // SetCurrentValue keeps any binding on PageIndex, where SetValue would replace it. The
            // lambda captures this button's own target page.
            button.Click += (sender, e) => SetCurrentValue(PageIndexProperty, pageIndex);
            Children.Add(button);
        }
    }
}
