// Stand-in for the Extended WPF Toolkit (not served by the package registry): a TextBox that shows its Watermark while empty.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkTextBox));

        private WatermarkAdorner _adorner;

        public WatermarkTextBox()
        {
            Loaded += (sender, e) =>
            {
                var layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null && _adorner == null)
                {
                    _adorner = new WatermarkAdorner(this);
                    layer.Add(_adorner);
                }
            };
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            _adorner?.InvalidateVisual();
        }

        private class WatermarkAdorner : Adorner
        {
            public WatermarkAdorner(WatermarkTextBox textBox) : base(textBox)
            {
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                var textBox = (WatermarkTextBox)AdornedElement;
                // This stub draws the watermark whenever the text is empty, focused or not, as its
                // ToString in gray. The toolkit's own box hides it on focus unless
                // KeepWatermarkOnGotFocus is set, and it renders the watermark through
                // WatermarkTemplate.
                if (string.IsNullOrEmpty(textBox.Text) && textBox.Watermark != null)
                {
                    var text = new FormattedText(textBox.Watermark.ToString(), CultureInfo.CurrentCulture, textBox.FlowDirection,
                        new Typeface(textBox.FontFamily, textBox.FontStyle, textBox.FontWeight, textBox.FontStretch), textBox.FontSize, Brushes.Gray,
                        VisualTreeHelper.GetDpi(textBox).PixelsPerDip);
                    drawingContext.DrawText(text, new Point(textBox.Padding.Left + textBox.BorderThickness.Left + 2, (textBox.ActualHeight - text.Height) / 2));
                }
            }
        }
    }
}
