/*
 * Runs HttpClientHelper and Service against a local HttpListener on a free port. Echo answers a
 * set number of requests on a background task and records what arrived, so each test can compare
 * method, path, token, content type and body. The second reply of each run carries a new token,
 * which the third request must send. The collection attribute keeps ServiceTests from changing
 * these static settings at the same time.
 */
using MarketingPlatform.Client.Common;
using MarketingPlatform.Client.Model;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace MarketingPlatform.Client.Tests
{
    [Collection("HttpClientHelper")]
    public class HttpClientHelperTests
    {
        /// <summary>
        /// Answers each request with a BaseModel whose Result describes it; the second reply
        /// carries a new token. Without answer the replies are empty, and the task gives the
        /// requests it saw.
        /// </summary>
        private static Task<List<string>> Echo(HttpListener listener, int count, bool answer = true)
        {
            return Task.Run(() =>
            {
                var seen = new List<string>();
                for (var i = 0; i < count; i++)
                {
                    var context = listener.GetContext();
                    var request = context.Request;
                    var body = new StreamReader(request.InputStream).ReadToEnd();
                    // TrimEnd drops the spaces left by a missing content type or body, as in the
                    // GET line asserted below.
                    var text = $"{request.HttpMethod} {request.RawUrl} {request.Headers["token"]} {request.ContentType} {body}".TrimEnd();
                    seen.Add(text);
                    var reply = Encoding.UTF8.GetBytes(answer ? JsonSerializer.Serialize(new { Code = 0, Msg = "", Result = text }) : "");
                    if (i == 1)
                    {
                        context.Response.Headers["token"] = "t2";
                    }
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
                return seen;
            });
        }

        private static HttpListener Listen(out int port)
        {
            // Binding a TcpListener to port 0 lets the system pick a free port; it is stopped at
            // once so the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            return listener;
        }

        [Fact]
        public void RequestFormsCarryTheTokenAndComeBackAsBaseModel()
        {
            int port;
            using (var listener = Listen(out port))
            {
                var server = Echo(listener, 3);
                HttpClientHelper.ServerAddress = $"http://127.0.0.1:{port}/";
                HttpClientHelper.LastToken = "t1";

                var get = HttpClientHelper.GetResponseWithJsonAccept<BaseModel<string>>("api/a?x=1",
                    new[] { new KeyValuePair<string, string>("k", "v w"), new KeyValuePair<string, string>("n", null) });
                // The fields are joined with '&' onto a path that already has a query. A space is
                // sent as %20 and a null value as an empty one.
                Assert.Equal("GET /api/a?x=1&k=v%20w&n= t1", get.Result);

                var post = HttpClientHelper.PostResponseWithJsonAccept<BaseModel<string>>("api/b", new[] { new KeyValuePair<string, string>("名", "值") });
                Assert.Equal("POST /api/b t1 application/x-www-form-urlencoded %E5%90%8D=%E5%80%BC", post.Result);

                var json = HttpClientHelper.PostJsonWithJsonAccept<BaseModel<string>>("api/c", "{\"a\":1}");
                Assert.True(json.IsSuccess);
                // The token is t2 here because the second reply set it, so the helper takes over a
                // token found in a reply as LastToken.
                Assert.Equal("POST /api/c t2 application/json {\"a\":1}", json.Result);
                Assert.True(server.Wait(5000));
            }

            // The listener is closed by now, so the call fails. The helper gives null, and Service
            // turns the failure into a BaseModel with Code int.MinValue and the no-network
            // message.
            HttpClientHelper.ServerAddress = $"http://127.0.0.1:{port}/";
            Assert.Null(HttpClientHelper.GetResponseWithJsonAccept<BaseModel<string>>("api/a"));
            var result = Service.GetCurrentKeywordsService();
            Assert.Equal(int.MinValue, result.Code);
            Assert.Equal("当前网络不可用，请检查你的网络设置", result.Msg);
        }

        [Fact]
        public void WebsiteRequestsGoToTheirOwnPathWithEachFieldUnderItsName()
        {
            int port;
            using (var listener = Listen(out port))
            {
                var server = Echo(listener, 3, false);
                HttpClientHelper.ServerAddress = $"http://127.0.0.1:{port}/";
                HttpClientHelper.LastToken = "t1";

                // With empty replies, these calls are checked only by what the server saw. Each
                // toggle posts an empty form to its own path, and the recruitment form sends each
                // field under its property name, with a bool as "True".
                Service.ToggleWebsiteServiceEnabled(7);
                Service.AddOrEditWebsiteRecruitment(new WebsiteRecruitmentModel { Salary = "5000", Negotiable = true });
                Service.ToggleWebsiteOnlineCustomServiceEnabled(7);
                Assert.True(server.Wait(5000));
                Assert.Equal("POST /api/cms/service/disorena/7 t1 application/x-www-form-urlencoded", server.Result[0]);
                Assert.Contains("&Salary=5000&Negotiable=True&", server.Result[1]);
                Assert.Equal("POST /api/systemset/cs/disorena/7 t2 application/x-www-form-urlencoded", server.Result[2]);
            }
        }
    }
}
