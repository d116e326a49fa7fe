using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MarketingPlatform.Client
{
    public static class Util
    {
        /// <summary>
        /// The sign-in token is the Base64 of the UTF-8 text "&lt;user id&gt;\t..."; a token that
        /// does not decode gives null.
        /// </summary>
        public static string GetToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(token));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the address in the browser; one without a scheme, as CheckUrl allows, opens as http://.
        /// </summary>
        public static void StartBrowser(string url)
        {
            Process.Start(url.IndexOf("://", StringComparison.Ordinal) < 0 ? "http://" + url.Trim() : url);
        }

        /// <summary>
        /// The encoding its byte order mark names; without one UTF-8 when all of the file decodes
        /// as strict UTF-8, else GB2312.
        /// </summary>
        public static Encoding GetEncoding(string fileName)
        {
            var bytes = File.ReadAllBytes(fileName);
            if (bytes.Length < 3)
            {
                Array.Resize(ref bytes, 3);
            }
            if (bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF)
            {
                return Encoding.UTF8;
            }
            if (bytes[0] == 0xFF && bytes[1] == 0xFE)
            {
                return Encoding.Unicode;
            }
            if (bytes[0] == 0xFE && bytes[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode;
            }
            try
            {
                new UTF8Encoding(false, true).GetString(bytes);
                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding("GB2312");
            }
        }

        /// <summary>
        /// Downloads the picture off the UI thread and shows it in the image; call it on the UI
        /// thread.
        /// </summary>
        public static void ManualImageDownload(Image image, string url)
        {
            Task.Factory.StartNew(() =>
            {
                using (var client = new WebClient())
                {
                    return client.DownloadData(url);
                }
            }, CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current).ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    Logger.Log(Logger.GetExceptionDetails(t.Exception), true, false, "ManualImageDownload");
                    return;
                }
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = new MemoryStream(t.Result);
                bitmap.EndInit();
                image.Source = bitmap;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    public static class Logger
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Appends one line to Main.log beside the program.
        /// </summary>
        public static void Log(string message, bool withTime = true, bool withThread = false, string source = null)
        {
            var sb = new StringBuilder();
            if (withTime)
            {
                sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(' ');
            }
            if (withThread)
            {
                sb.Append('[').Append(Thread.CurrentThread.ManagedThreadId).Append("] ");
            }
            if (!string.IsNullOrEmpty(source))
            {
                sb.Append(source).Append(": ");
            }
            sb.Append(message);
            try
            {
                lock (_lock)
                {
                    File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Main.log"), sb.ToString() + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public static string GetExceptionDetails(Exception ex)
        {
            var sb = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException)
            {
                sb.AppendLine(e.GetType().FullName + ": " + e.Message).AppendLine(e.StackTrace);
            }
            return sb.ToString();
        }
    }

    public static class Report
    {
        /// <summary>
        /// Posts the text to the server in the background; the reply is not awaited.
        /// </summary>
        public static void ReportExceptionAsync(string content)
        {
            Task.Factory.StartNew(() => HttpClientHelper.PostResponseWithJsonAccept<BaseModel<object>>("api/common/reportexception",
                new[] { new KeyValuePair<string, string>("content", content) }), CancellationToken.None, TaskCreationOptions.None, CustomTaskScheduler.Current);
        }
    }
}
