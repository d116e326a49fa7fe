/*
 * Hosts a page in a modal window and lets code inside the page control that window through static
 * helpers. Both ShowDialog overloads build the window with the private constructor. It places the
 * element, sizes the window and picks its owner, and may remove the close button. Once the content
 * has rendered, it runs the page's Initialize with the passed data and then Refresh. The helpers
 * find the host with Window.GetWindow, so they act only when the element sits in this window
 * class. Messages go through a DialogMessage owned by the element's window or by the active
 * window.
 */
using MarketingPlatform.Client.Dialog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace MarketingPlatform.Client
{
    /// <summary>
    /// The window that hosts a screen or a dialog page. Once shown it calls the page's
    /// IInitializable.Initialize(data) and IRefreshable.Refresh(), and asks IClosable.Closing
    /// before it closes. The static helpers act on the host window of the element they are given.
    /// </summary>
    public partial class ThirdLevelMenuButtonDialog : Window
    {
        /// <summary>
        /// The hosted page, kept so that OnClosing can ask it whether closing may go ahead.
        /// </summary>
        private readonly FrameworkElement _element;

        private ThirdLevelMenuButtonDialog(string title, FrameworkElement element, Thickness? margin, bool showCloseButton, object data, SizeToContent sizeToContent, double width, double height, FrameworkElement owner)
        {
            InitializeComponent();

            _element = element;
            Title = title;
            ContentWrapper.Content = element;
            // A null margin keeps whatever margin the window markup gives ContentWrapper.
            if (margin.HasValue)
            {
                ContentWrapper.Margin = margin.Value;
            }
            SizeToContent = sizeToContent;
            // With Manual sizing, width and height fix the window's size; in any other mode the
            // window grows to its content and uses them only as upper limits.
            if (sizeToContent == SizeToContent.Manual)
            {
                Width = width;
                Height = height;
            }
            else
            {
                MaxWidth = width;
                MaxHeight = height;
            }
            // Falls back to the active window when owner is null or is not inside a window.
            Owner = (owner == null ? null : GetWindow(owner)) ?? GetActiveWindow();

            if (!showCloseButton)
            {
                // The style can be changed only after the native handle exists, which
                // SourceInitialized provides. Clearing WS_SYSMENU removes the title bar's system
                // menu, and the close button goes with it.
                SourceInitialized += (sender, e) =>
                {
                    var hwnd = new WindowInteropHelper(this).Handle;
                    SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
                };
            }

            // Runs after the first render, so the page is already on screen when Initialize runs.
            // Initialize runs before Refresh, so Refresh can use whatever Initialize stored from
            // data.
            ContentRendered += (sender, e) =>
            {
                (element as IInitializable)?.Initialize(data);
                (element as IRefreshable)?.Refresh();
            };
        }

        /// <summary>
        /// The page can set e.Cancel here before the base raises Closing; a cancelled close keeps
        /// the window open.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            (_element as IClosable)?.Closing(e);
            base.OnClosing(e);
        }

        /// <summary>
        /// Opens the screen whose full class name is startupClass, handing data to its Initialize.
        /// </summary>
        public static bool? ShowDialog(string title, string startupClass, Thickness margin, bool showCloseButton, object data, SizeToContent sizeToContent, int width, int height, FrameworkElement owner)
        {
            // Because throwOnError is true, GetType throws when the name is not found in this
            // assembly. The type also needs a public parameterless constructor and must be a
            // FrameworkElement, or the creation or the cast throws.
            var element = (FrameworkElement)Activator.CreateInstance(typeof(ThirdLevelMenuButtonDialog).Assembly.GetType(startupClass, true));
            // The margin here is not nullable, so it always replaces the margin from the markup;
            // the int sizes widen to double.
            return new ThirdLevelMenuButtonDialog(title, element, margin, showCloseButton, data, sizeToContent, width, height, owner).ShowDialog();
        }

        /// <summary>
        /// Opens the given element over the window of owner, or over the active window.
        /// </summary>
        public static bool? ShowDialog(string title, FrameworkElement element, Thickness? margin, bool showCloseButton, SizeToContent sizeToContent, double width, double height, FrameworkElement owner = null)
        {
            // No data is passed, so a page that implements IInitializable receives null in
            // Initialize.
            return new ThirdLevelMenuButtonDialog(title, element, margin, showCloseButton, null, sizeToContent, width, height, owner).ShowDialog();
        }

        /// <summary>
        /// Closes the host window of the element, with the result when one is given.
        /// </summary>
        public static void Close(FrameworkElement element, bool? dialogResult = null)
        {
            var window = GetWindow(element) as ThirdLevelMenuButtonDialog;
            // An element that is not hosted in this window class is ignored.
            if (window == null)
            {
                return;
            }
            // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
            // return that value; without a value the window is simply closed.
            if (dialogResult.HasValue)
            {
                window.DialogResult = dialogResult;
            }
            else
            {
                window.Close();
            }
        }

        /// <summary>
        /// Shows or hides the host window's loading overlay; does nothing when the element is not
        /// in this window class.
        /// </summary>
        public static void SetLoadingMaskVisible(FrameworkElement element, bool visible)
        {
            var window = GetWindow(element) as ThirdLevelMenuButtonDialog;
            if (window != null)
            {
                window.GridLoadingMask.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows or hides the host window's dialog overlay; does nothing when the element is not in
        /// this window class.
        /// </summary>
        public static void SetDialogMaskVisible(FrameworkElement element, bool visible)
        {
            var window = GetWindow(element) as ThirdLevelMenuButtonDialog;
            if (window != null)
            {
                window.GridDialogMask.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the message alone with the warning icon.
        /// </summary>
        public static void ShowMessage(FrameworkElement element, string message)
        {
            ShowMessage(element, message, "", false);
        }

        public static void ShowMessage(FrameworkElement element, string message, bool isSuccess)
        {
            ShowMessage(element, message, "", isSuccess);
        }

        public static void ShowMessage(FrameworkElement element, string title, string detail)
        {
            ShowMessage(element, title, detail, false);
        }

        /// <summary>
        /// Shows title with detail under it; isSuccess picks the information icon, else the
        /// warning one.
        /// </summary>
        public static void ShowMessage(FrameworkElement element, string title, string detail, bool isSuccess)
        {
            // A null or empty detail gives the title alone; title "A" with detail "B" gives "A"
            // and "B" on two lines.
            var message = string.IsNullOrEmpty(detail) ? title : title + Environment.NewLine + detail;
            var dialog = new DialogMessage(MessageBoxButton.OK, isSuccess ? MessageBoxImage.Information : MessageBoxImage.Warning, message);
            // The owner falls back to the active window in the same way as in the constructor.
            dialog.Owner = (element == null ? null : GetWindow(element)) ?? GetActiveWindow();
            dialog.ShowDialog();
        }

        public static void ShowErrorMessage(FrameworkElement element, int code, string msg)
        {
            // A code the application declines is dropped silently; any other code shows as a
            // warning.
            if (App.Current.ShouldShowErrorMessage(code))
            {
                ShowMessage(element, msg, false);
            }
        }

        /// <summary>
        /// For example "成功导入 3 个关键词" and "已过滤 2 个关键词".
        /// </summary>
        public static void ShowItemsCount(FrameworkElement element, string itemName, string action, int count, int filteredCount, bool isSuccess)
        {
            // When filteredCount is 0 the detail is empty, so only the first line shows.
            ShowMessage(element, string.Format("成功{0} {1} 个{2}", action, count, itemName), filteredCount > 0 ? string.Format("已过滤 {0} 个{1}", filteredCount, itemName) : "", isSuccess);
        }

        internal static Window GetActiveWindow()
        {
            // The first window whose IsActive is true, or else the application's main window.
            return Application.Current.Windows.OfType<Window>().FirstOrDefault(p => p.IsActive) ?? Application.Current.MainWindow;
        }

        /// <summary>
        /// The Win32 index of the window style for GetWindowLong and SetWindowLong.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
