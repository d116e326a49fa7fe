/*
 * Three request shapes share one path: a GET with a query string, a form POST and a JSON POST.
 * Each builds only its address or body and passes a WebClient callback to Send, which adds the
 * headers, carries the token both ways and deserializes the reply into T. ServerAddress must be
 * set before the first call, since every address is resolved against it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace MarketingPlatform.Client.Common
{
    /// <summary>
    /// Sends the web API requests. Every request carries LastToken in a "token" header, and a
    /// "token" header in a reply replaces it. A failed request or an unreadable reply gives null.
    /// </summary>
    public static class HttpClientHelper
    {
        public static string ServerAddress { get; set; }

        public static string LastToken { get; set; }

        public static T GetResponseWithJsonAccept<T>(string url, IEnumerable<KeyValuePair<string, string>> data = null) where T : class
        {
            var query = BuildQuery(data);
            if (query.Length > 0)
            {
                // The query is appended with the right separator. For example, "list?type=1" with
                // the pair page=2 becomes "list?type=1&page=2".
                url += (url.Contains("?") ? "&" : "?") + query;
            }
            return Send<T>(client => client.DownloadString(GetAddress(url)));
        }

        public static T PostResponseWithJsonAccept<T>(string url, IEnumerable<KeyValuePair<string, string>> data = null) where T : class
        {
            return Send<T>(client =>
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                // With no data the body is an empty string, not an omitted body.
                return client.UploadString(GetAddress(url), BuildQuery(data));
            });
        }

        public static T PostJsonWithJsonAccept<T>(string url, string json) where T : class
        {
            return Send<T>(client =>
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(GetAddress(url), json);
            });
        }

        /// <summary>
        /// Pairs as "key=value" joined with "&amp;", both escaped; a null value is sent empty.
        /// </summary>
        private static string BuildQuery(IEnumerable<KeyValuePair<string, string>> data)
        {
            if (data == null)
            {
                return "";
            }
            return string.Join("&", data.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        private static Uri GetAddress(string url)
        {
            // This runs inside the callback, so a null or malformed ServerAddress throws within
            // Send's try and ends as a logged null result.
            return new Uri(new Uri(ServerAddress), url);
        }

        private static T Send<T>(Func<WebClient, string> request) where T : class
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.Accept] = "application/json";
                    if (!string.IsNullOrEmpty(LastToken))
                    {
                        client.Headers["token"] = LastToken;
                    }
                    var json = request(client);
                    // A new token is taken only when the reply carries a non-empty one; otherwise
                    // the old token stays.
                    var token = client.ResponseHeaders?["token"];
                    if (!string.IsNullOrEmpty(token))
                    {
                        LastToken = token;
                    }
                    return JsonConvert.DeserializeObject<T>(json);
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether network, HTTP status or JSON, is logged and turned into
                // null, so callers must check for null before reading the result.
                Logger.Log(Logger.GetExceptionDetails(ex), true, false, "HttpClientHelper");
                return null;
            }
        }
    }
}
