using System.IO;
using System.Windows.Controls;

namespace MarketingPlatform.Client.Keywords
{
    /// <summary>
    /// 产品图片；IsAdded false is the placeholder that adds pictures. Path is the local file until
    /// the upload replaces it with the picture's address.
    /// </summary>
    public class ProductImageRecord
    {
        public int Id { get; set; }

        public int ProductId { get; set; }

        public bool IsAdded { get; set; }

        public bool IsReadOnly { get; set; }

        public string Path { get; set; }

        public MemoryStream Stream { get; set; }

        public Image Image { get; set; }
    }

    /// <summary>
    /// 产品素材；IsAdded false is the placeholder card "添加素材". Content is loaded once
    /// (IsLoaded) for a saved material.
    /// </summary>
    public class ProductIntroductionRecord
    {
        public int Index { get; set; }

        public int Id { get; set; }

        public int ProductId { get; set; }

        public bool IsAdded { get; set; }

        public bool IsLoaded { get; set; }

        public bool IsReadOnly { get; set; }

        public bool CanClosable { get; set; }

        public int TextBoxMaxLength { get; set; }

        public string Content { get; set; }
    }
}
