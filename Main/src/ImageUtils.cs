using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MarketingPlatform.Client
{
    public static class ImageUtils
    {
        /// <summary>
        /// Re-encodes the picture as JPEG, lowering the quality to 50 and then the size, until it
        /// takes at most maxBytes. A picture that fits already is kept as it is, unless toJpeg asks
        /// for JPEG in any case.
        /// </summary>
        public static void EnsureImageSize(ref byte[] data, int maxBytes, bool toJpeg = false)
        {
            if (data.Length <= maxBytes && !toJpeg)
            {
                return;
            }
            BitmapSource source;
            using (var stream = new MemoryStream(data))
            {
                source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            var scale = 1.0;
            var quality = 90;
            while (true)
            {
                var encoder = new JpegBitmapEncoder { QualityLevel = quality };
                encoder.Frames.Add(BitmapFrame.Create(scale < 1 ? new TransformedBitmap(source, new ScaleTransform(scale, scale)) : source));
                using (var output = new MemoryStream())
                {
                    encoder.Save(output);
                    data = output.ToArray();
                }
                if (data.Length <= maxBytes)
                {
                    return;
                }
                if (quality > 50)
                {
                    quality -= 10;
                }
                else
                {
                    scale *= 0.8;
                }
            }
        }
    }

    public static class UploadImageManager
    {
        /// <summary>
        /// Stores the bytes under fileName in the image storage (App.config's ImageServerAddress)
        /// and returns their address.
        /// </summary>
        public static string UploadImage(byte[] data, string fileName)
        {
            var address = new Uri(new Uri(ConfigurationManager.AppSettings["ImageServerAddress"]), fileName).ToString();
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "image/jpeg";
                client.UploadData(address, "PUT", data);
            }
            return address;
        }
    }

    public interface IUploadImageManager
    {
        string UploadImage(byte[] data);
    }

    /// <summary>
    /// Names the picture by the time and uploads it through UploadImageManager.
    /// </summary>
    public class UploadImageManagerQiniu : IUploadImageManager
    {
        public string UploadImage(byte[] data)
        {
            var fileName = DateTime.Now.ToString("yyMMddHHmmssfff") + Guid.NewGuid().ToString().Substring(0, 3) + ".jpg";
            return UploadImageManager.UploadImage(data, fileName);
        }
    }
}
