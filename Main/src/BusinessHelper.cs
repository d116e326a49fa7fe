using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace MarketingPlatform.Client
{
    public static class BusinessHelper
    {
        /// <summary>
        /// The keywords of a list separated by ASCII or full-width commas, trimmed, with empty
        /// pieces left out.
        /// </summary>
        public static List<string> GetProductKeywords(string keywords)
        {
            if (keywords == null)
            {
                return new List<string>();
            }
            return keywords.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
        }

        /// <summary>
        /// True for an http or https address whose host has a dot. Without requireScheme a bare
        /// "www.example.com" passes too; an empty url passes only with allowEmpty.
        /// </summary>
        public static bool CheckUrl(string url, bool allowEmpty, bool requireScheme, out string message)
        {
            message = "";
            if (string.IsNullOrWhiteSpace(url))
            {
                if (!allowEmpty)
                {
                    message = "网址不能为空";
                }
                return allowEmpty;
            }
            var text = url.Trim();
            if (!requireScheme && text.IndexOf("://", StringComparison.Ordinal) < 0)
            {
                text = "http://" + text;
            }
            Uri uri;
            if (Uri.TryCreate(text, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) && uri.Host.Contains("."))
            {
                return true;
            }
            message = "网址格式不正确";
            return false;
        }
    }

    public static class Const
    {
        /// <summary>
        /// 单个关键词的最大长度，按 GB2312 字节计（汉字占 2 个字节）
        /// </summary>
        public const int MaxKeywordByteCount = 40;

        public const int MaxKeywordCountKeywords = 200;

        public const int MaxImageCountKeywords = 5;

        public const int MaxIntroductionWordCountKeywords = 1000;
    }

    public static class OEMInfo
    {
        public static string ContactQQLink
        {
            get { return ConfigurationManager.AppSettings["ContactQQLink"]; }
        }
    }
}
