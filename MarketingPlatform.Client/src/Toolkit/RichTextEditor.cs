/*
 * Pairs an insert-picture button with a RichTextBox and converts the box's document to and from a
 * small HTML subset. Reading HtmlText walks the blocks and inlines. It writes text HTML-encoded,
 * line breaks as br, and pictures as img tags from the data address kept in each Image's Tag.
 * Setting HtmlText parses that subset back into paragraphs. An inserted picture is read from disk,
 * checked against ImageMaxSizeBytes, turned into a data address and built by CreateImage. The
 * setter uses the same CreateImage path, so pictures survive a round trip through HtmlText.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// 富文本编辑：a rich text box with a button that inserts a picture. HtmlText is the document
    /// as HTML: a &lt;p&gt; for each paragraph, with the pictures inline as data addresses.
    /// </summary>
    public class RichTextEditor : DockPanel
    {
        private readonly RichTextBox _richTextBox = new RichTextBox { AcceptsReturn = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };

        public RichTextEditor()
        {
            // The button is docked to the top; the rich text box, added last, fills the rest of
            // the panel.
            var button = new Button { Content = "插入图片", HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(8, 2, 8, 2), Margin = new Thickness(0, 0, 0, 4) };
            button.Click += BtnInsertImage_Click;
            SetDock(button, Dock.Top);
            Children.Add(button);
            Children.Add(_richTextBox);
        }

        /// <summary>
        /// The default leaves the picture size effectively unlimited.
        /// </summary>
        public int ImageMaxSizeBytes { get; set; } = int.MaxValue;

        /// <summary>
        /// An OpenFileDialog filter: the label and the patterns are separated by '|'.
        /// </summary>
        public string ImageTypeFilter { get; set; } = "图片文件|*.png;*.jpg;*.jpeg;*.gif";

        /// <summary>
        /// When this is null, an oversized picture is rejected without any message.
        /// </summary>
        public Action<string> ShowMessageCallback { get; set; }

        /// <summary>
        /// 纯文本
        /// </summary>
        public string Text
        {
            // The text of the whole document, with paragraph breaks as line breaks.
            get { return new TextRange(_richTextBox.Document.ContentStart, _richTextBox.Document.ContentEnd).Text; }
        }

        public string HtmlText
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var block in _richTextBox.Document.Blocks)
                {
                    // Every block becomes one p element, an empty paragraph included.
                    sb.Append("<p>");
                    var paragraph = block as Paragraph;
                    var container = block as BlockUIContainer;
                    if (paragraph != null)
                    {
                        AppendInlines(sb, paragraph.Inlines);
                    }
                    else if (container != null)
                    {
                        AppendImage(sb, container.Child);
                    }
                    else
                    {
                        // Other blocks, such as lists or tables, keep only their plain text.
                        sb.Append(WebUtility.HtmlEncode(new TextRange(block.ContentStart, block.ContentEnd).Text));
                    }
                    sb.Append("</p>");
                }
                return sb.ToString();
            }
            set
            {
                var document = new FlowDocument();
                // Only the content inside p elements is read; anything outside them is ignored. A
                // null value gives an empty document. The lazy match with Singleline lets a
                // paragraph span several lines and ends it at the first closing tag.
                foreach (Match p in Regex.Matches(value ?? "", "<p>(.*?)</p>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                {
                    var paragraph = new Paragraph();
                    // Each piece is an img with a double-quoted src, a br, or a stretch of text
                    // without '<'.
                    foreach (Match part in Regex.Matches(p.Groups[1].Value, "<img src=\"([^\"]*)\"\\s*/?>|<br\\s*/?>|[^<]+", RegexOptions.IgnoreCase))
                    {
                        if (part.Groups[1].Success)
                        {
                            paragraph.Inlines.Add(new InlineUIContainer(CreateImage(part.Groups[1].Value)));
                        }
                        else if (part.Value.StartsWith("<", StringComparison.Ordinal))
                        {
                            paragraph.Inlines.Add(new LineBreak());
                        }
                        else
                        {
                            // Reverses the HtmlEncode that the getter applies to text.
                            paragraph.Inlines.Add(new Run(WebUtility.HtmlDecode(part.Value)));
                        }
                    }
                    document.Blocks.Add(paragraph);
                }
                _richTextBox.Document = document;
            }
        }

        private static void AppendInlines(StringBuilder sb, InlineCollection inlines)
        {
            // Inline kinds other than these four are left out of the HTML.
            foreach (var inline in inlines)
            {
                if (inline is Run)
                {
                    sb.Append(WebUtility.HtmlEncode(((Run)inline).Text));
                }
                else if (inline is LineBreak)
                {
                    sb.Append("<br/>");
                }
                else if (inline is InlineUIContainer)
                {
                    AppendImage(sb, ((InlineUIContainer)inline).Child);
                }
                else if (inline is Span)
                {
                    // Nested spans are flattened to their text and pictures, so their formatting
                    // is not kept.
                    AppendInlines(sb, ((Span)inline).Inlines);
                }
            }
        }

        private static void AppendImage(StringBuilder sb, UIElement element)
        {
            var image = element as Image;
            // Only images that carry their address in Tag are written, which are those made by
            // CreateImage.
            if (image?.Tag is string)
            {
                sb.Append("<img src=\"").Append(image.Tag).Append("\"/>");
            }
        }

        /// <summary>
        /// The picture of a data address; the address is kept in Tag for HtmlText.
        /// </summary>
        private static Image CreateImage(string source)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            // Everything after the first comma is decoded as Base64. With no comma, IndexOf gives
            // -1, so the whole string is decoded. Invalid Base64 throws FormatException. OnLoad
            // reads the whole stream during EndInit.
            bitmap.StreamSource = new MemoryStream(Convert.FromBase64String(source.Substring(source.IndexOf(',') + 1)));
            bitmap.EndInit();
            // The width is capped at 400, and Uniform stretch keeps the aspect ratio.
            return new Image { Source = bitmap, Tag = source, Width = Math.Min(bitmap.PixelWidth, 400), Stretch = System.Windows.Media.Stretch.Uniform };
        }

        private void BtnInsertImage_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = ImageTypeFilter };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            var data = File.ReadAllBytes(dialog.FileName);
            // The whole file is read before its size is checked. The message uses integer
            // division: 204800 bytes shows as 200KB.
            if (data.Length > ImageMaxSizeBytes)
            {
                ShowMessageCallback?.Invoke(string.Format("图片不能超过 {0}KB！", ImageMaxSizeBytes / 1024));
                return;
            }
            var extension = Path.GetExtension(dialog.FileName).TrimStart('.').ToLowerInvariant();
            // "a.PNG" gives image/png and "photo.JPG" gives image/jpeg; every extension other than
            // png or gif is labelled jpeg.
            var mime = new[] { "png", "gif" }.Contains(extension) ? "image/" + extension : "image/jpeg";
            var image = CreateImage("data:" + mime + ";base64," + Convert.ToBase64String(data));
            // This constructor inserts the container into the document at the given position; the
            // forward insertion position moves the caret point to a place where content can go.
            new InlineUIContainer(image, _richTextBox.CaretPosition.GetInsertionPosition(LogicalDirection.Forward));
        }
    }
}
