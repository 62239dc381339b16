/*
 * Runs both web services end to end over loopback HTTP against the test system's real settings and
 * stores, and checks their JSON replies. Each test saves fresh free ports through SetPorts and
 * then starts one service's ApiManager, which listens on those saved ports. It seeds data through
 * the application services and then drives the endpoints with Send, which attaches the token
 * header and asserts the HTTP status. A finally block stops each service, so the ports are freed
 * and the next test can start again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Application.WebApi.DTO;
using NORVAVAN.PdmIR.Application.WebApi.Service;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The two web services (016 WebApi, 015 WebApp) over real HTTP on 127.0.0.1, started through their ApiManager on the
    /// ports saved in the preferences, as 020's APIServicePortController and APIServiceController do.
    /// </summary>
    public class WebServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so TestSystem.Start runs before every test
        /// method.
        /// </summary>
        public WebServiceTests()
        {
            TestSystem.Start();
        }

        /// <summary>
        /// Asks the OS for a currently free loopback port. It binds to port 0 so the OS assigns a
        /// port, reads the port number back, and stops the listener so the service can bind to it
        /// later.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Free ports saved as the port settings save them; returns the WebApi's and the WebApp's base address.
        /// </summary>
        static Tuple<string, string> SetPorts()
        {
            // Two separate FreePort calls give the WebApi and the WebApp their own ports. Item1
            // and Item2 of the returned tuple follow this order.
            var ports = new WebApiPortDTO { ApiPort = FreePort(), WebSitePort = FreePort() };
            SystemSettings.GetInstance().SetWebApiPort(ports);
            return Tuple.Create("http://127.0.0.1:" + ports.ApiPort + "/", "http://127.0.0.1:" + ports.WebSitePort + "/");
        }

        /// <summary>
        /// Sends one request synchronously and returns the reply body parsed as a JSON object, so
        /// every reply checked here must be a JSON object. Most service errors still come back as
        /// HTTP 200 with an error code in the body, so status defaults to OK and is overridden only
        /// where a different HTTP status is expected.
        /// </summary>
        static JObject Send(HttpClient client, HttpMethod method, string url, string token, object body, HttpStatusCode status = HttpStatusCode.OK)
        {
            var request = new HttpRequestMessage(method, url);
            if (token != null)
            {
                // Both services read the session token from a custom header named token, not from
                // Authorization.
                request.Headers.Add("token", token);
            }
            if (body != null)
            {
                // A body that is already HttpContent, such as the multipart form, is sent
                // unchanged. Any other object is serialized to JSON.
                request.Content = body as HttpContent ?? new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            using (HttpResponseMessage response = client.SendAsync(request).Result)
            {
                string content = response.Content.ReadAsStringAsync().Result;
                // On failure the message carries the URL, the status and the raw body, so a wrong
                // reply shows what the server said.
                Assert.True(status == response.StatusCode, url + ": " + response.StatusCode + " " + content);
                return JObject.Parse(content);
            }
        }

        [Fact]
        public void WebApi_AppKeyLogsIn_LedgersAndTasksListed_NoTokenRefused()
        {
            string api = SetPorts().Item1;
            // Random ID, Key and Code keep this client distinct from clients saved by earlier
            // runs.
            var app = new APIClientDTO { ID = Guid.NewGuid().ToString("N"), Name = "app", Key = Guid.NewGuid().ToString("N"), Code = Guid.NewGuid().ToString("N") };
            new SaveAPIClientService().Save(app);
            // the secret that the app list (020 AppManageController) shows for the app
            string secret = PasswordUtil.Encryption(JsonUtil.ToJson(app, false));
            LedgerDTO ledger = ApplicationTests.SavedLedger("接口站");
            TaskData task = ApplicationTests.StoredTask(ledger, DefectType.General);

            // set to start with the program, it starts as App does at start-up and notes when
            SystemSettings.GetInstance().SetWebApiInfo(new WebApiInfoDTO { IsAutoStartEnable = true, StartTime = "2024-01-01 08:00:00" });
            // AutoStart starts the service only because the setting saved just before enables
            // auto-start. Without that setting the IsRunning assertion would fail.
            PelriBex.Navitir.WebApi.ApiManager.AutoStart();
            Assert.True(PelriBex.Navitir.WebApi.ApiManager.IsRunning, PelriBex.Navitir.WebApi.ApiManager.StartErrorMsg);
            // The preset start time must be overwritten, which shows the start was recorded in the
            // config.
            Assert.NotEqual("2024-01-01 08:00:00", PelriBex.Navitir.WebApi.ApiManager.GetWebApiConfig().StartTime);
            // Everything that needs the running service sits inside try, so Stop runs even when an
            // assertion throws.
            try
            {
                Assert.Contains(api + "api", PelriBex.Navitir.WebApi.ApiManager.GetApiUrlList());
                using (var client = new HttpClient())
                {
                    // A correct secret paired with an unknown appKey must not log in. It yields
                    // code 11005 instead of 0.
                    Assert.Equal(11005, (int)Send(client, HttpMethod.Post, api + "api/login", null, new { appKey = Guid.NewGuid().ToString("N"), appSecret = secret })["code"]);
                    JObject login = Send(client, HttpMethod.Post, api + "api/login", null, new { appKey = app.Key, appSecret = secret });
                    Assert.Equal(0, (int)login["code"]);
                    string token = (string)login["data"];

                    // A missing token gives 10004 and a tampered one gives 10003, both with HTTP
                    // 200.
                    Assert.Equal(10004, (int)Send(client, HttpMethod.Get, api + "api/ledger/list", null, null)["code"]);
                    Assert.Equal(10003, (int)Send(client, HttpMethod.Get, api + "api/ledger/list", token + "x", null)["code"]);

                    JObject ledgers = Send(client, HttpMethod.Get, api + "api/ledger/list", token, null);
                    Assert.Equal(0, (int)ledgers["code"]);
                    // Single also asserts that the saved ledger appears exactly once among
                    // possibly many ledgers.
                    JToken site = ledgers["data"]["list"].Single(s => (string)s["id"] == ledger.ID);
                    Assert.Equal(ledger.Name, (string)site["siteName"]);
                    // The ledger built by SavedLedger is expected to carry three inspection
                    // points.
                    Assert.Equal(3, (int)site["inspectionPointCount"]);

                    JObject tasks = Send(client, HttpMethod.Get, api + "api/task/list?siteId=" + ledger.ID, token, null);
                    Assert.Equal(0, (int)tasks["code"]);
                    // Single requires exactly one task for this site, the one stored above.
                    Assert.Equal(task.ID, (string)tasks["data"]["list"].Single()["taskId"]);
                    // An unknown siteId gives code 20002 rather than an empty list.
                    Assert.Equal(20002, (int)Send(client, HttpMethod.Get, api + "api/task/list?siteId=missing", token, null)["code"]);
                }
            }
            finally
            {
                PelriBex.Navitir.WebApi.ApiManager.Stop();
            }
            // Checked after finally, so it confirms that Stop actually ended the service.
            Assert.False(PelriBex.Navitir.WebApi.ApiManager.IsRunning);
        }

        [Fact]
        public void WebApp_UserLogsIn_AddsAndListsALedger_QueriesTasksAndDaily_SiteServed()
        {
            string web = SetPorts().Item2;
            // A random suffix on the code avoids clashing with users added by earlier runs.
            var user = new UserDTO { Code = "web" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "网站用户", Password = "Web123", Type = UserType.User };
            Assert.True(new AddUserService().Add(user).IsSuccess);

            // Unlike AutoStart in the other test, Start returns whether the service came up.
            Assert.True(PelriBex.Navitir.WebApp.ApiManager.Start(), PelriBex.Navitir.WebApp.ApiManager.StartErrorMsg);
            try
            {
                Assert.Contains(web, PelriBex.Navitir.WebApp.ApiManager.GetApiUrlList());
                using (var client = new HttpClient())
                {
                    using (HttpResponseMessage page = client.GetAsync(web).Result)
                    {
                        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
                        Assert.Equal("text/html", page.Content.Headers.ContentType.MediaType);
                        // The root address serves an HTML page that refers to the login endpoint.
                        Assert.Contains("web/login", page.Content.ReadAsStringAsync().Result);
                    }
                    // This service refuses requests without a token with HTTP 401 and code 1005,
                    // not with HTTP 200.
                    Assert.Equal(1005, (int)Send(client, HttpMethod.Post, web + "web/ledger/list", null, new { }, HttpStatusCode.Unauthorized)["code"]);
                    // The password differs from the stored one only in letter case and is still
                    // refused, so the comparison is case-sensitive.
                    JObject refused = Send(client, HttpMethod.Post, web + "web/login", null, new { userCode = user.Code, password = PasswordUtil.Encryption("web123") });
                    Assert.Equal(LanguageUtil.GetLanguageStr("ResPswError"), (string)refused["message"]);
                    // the site sends the password encrypted, as the user's is stored
                    JObject login = Send(client, HttpMethod.Post, web + "web/login", null, new { userCode = user.Code, password = PasswordUtil.Encryption(user.Password) });
                    // This service reports success as code 1, where the WebApi uses 0.
                    Assert.Equal(1, (int)login["code"]);
                    string token = (string)login["data"];
                    // Decodes the JWT payload, the second dot-separated base64url segment, and
                    // asserts that it carries no Password claim.
                    Assert.Null(JObject.Parse(Encoding.UTF8.GetString(new JWT.JwtBase64UrlEncoder().Decode(token.Split('.')[1])))["Password"]);

                    string name = "网站" + Guid.NewGuid().ToString("N").Substring(0, 6);
                    var add = new { site = new { name }, location = new { name = "1号间隔" }, device = new { name = "主变", deviceNo = "T1", testPoints = new[] { new { part = "套管", phase = "A" }, new { part = "套管", phase = "B" } } } };
                    JObject added = Send(client, HttpMethod.Post, web + "web/ledger/add", token, add);
                    Assert.Equal(1, (int)added["code"]);
                    string ledgerID = (string)added["data"]["ledgerID"];
                    // Sending the identical add body a second time is refused with code 2000.
                    Assert.Equal(2000, (int)Send(client, HttpMethod.Post, web + "web/ledger/add", token, add)["code"]);

                    JToken listed = Send(client, HttpMethod.Post, web + "web/ledger/list", token, new { })["data"].Single(l => (string)l["id"] == ledgerID);
                    Assert.Equal(name, (string)listed["name"]);
                    // pointCount 2 matches the two testPoints in the add body.
                    Assert.Equal(2, (int)listed["pointCount"]);
                    // a phase-part that the equipment already has is refused
                    Assert.Equal(2006, (int)Send(client, HttpMethod.Post, web + "web/ledger/point/update", token, new { ledgerID, id = new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerID)).Data.InspectionPointList[1].ID, part = "套管", phase = "A" })["code"]);

                    // a ledger .xlsx previewed by the site's import, sent as multipart/form-data
                    string excel = ApplicationTests.LedgerExcel(Path.Combine(TestSystem.Root, Guid.NewGuid().ToString("N") + ".xlsx"));
                    var form = new MultipartFormDataContent { { new StringContent("Excel"), "fileType" }, { new ByteArrayContent(File.ReadAllBytes(excel)), "ledgerFile", "ledger.xlsx" } };
                    // The form is HttpContent, so Send posts it as multipart without JSON
                    // serialization.
                    JObject preview = Send(client, HttpMethod.Post, web + "web/ledger/import/preview", token, form);
                    // The preview lists the workbook's locations in order without saving them.
                    Assert.Equal(new[] { "1号间隔", "2号间隔" }, preview["data"]["locations"].Select(l => (string)l["name"]));

                    LedgerDTO ledger = new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerID)).Data;
                    // StoredTask is given one Critical and one OK defect. The query below is
                    // therefore expected to report critical 1 and normal 1 within one task.
                    TaskData task = ApplicationTests.StoredTask(ledger, DefectType.Critical, DefectType.OK);
                    Assert.Equal(task.Name, (string)Send(client, HttpMethod.Post, web + "web/task/detail", token, new { taskID = task.ID })["data"]["name"]);
                    JObject tasks = Send(client, HttpMethod.Post, web + "web/task/query", token, new { ledgerID, startDate = "2024-05-01", endDate = "2024-05-31" });
                    Assert.Equal(1, (int)tasks["code"]);
                    Assert.Equal(new[] { 1, 1, 1 }, new[] { (int)tasks["data"]["critical"], (int)tasks["data"]["normal"], tasks["data"]["tasks"].Count() });
                    // A startDate that is not a date gives code 2019.
                    Assert.Equal(2019, (int)Send(client, HttpMethod.Post, web + "web/task/query", token, new { ledgerID, startDate = "five" })["code"]);
                    JObject noLedger = Send(client, HttpMethod.Post, web + "web/ledger/overview/detail", token, new { ledgerID = "none" });
                    // An unknown ledger comes back with the localized not-found message, not with
                    // an HTTP error.
                    Assert.Equal(LanguageUtil.GetLanguageStr("ResNotFoundTheLedger"), (string)noLedger["message"]);

                    // the point's template, as the template screen saves it: a daily record is read against it
                    string image = Path.Combine(TestSystem.Root, Guid.NewGuid().ToString("N") + ".jpg");
                    // A blank 64 by 48 JPEG serves as both the DC and the IR image of the
                    // template.
                    using (var bitmap = new Bitmap(64, 48))
                    {
                        bitmap.Save(image, ImageFormat.Jpeg);
                    }
                    // One detection region at 8,8 of size 16 by 16 lies inside the 64 by 48 image
                    // and has no diagnosis rules.
                    var target = new DetectionTargetDTO { Id = "1", Name = "R1", X = 8, Y = 8, Width = 16, Height = 16, DefectRuleList = new List<DiagnosisRuleDTO>() };
                    var template = new SavePointTemplateRequest { DCFilePath = image, IRFilePath = image, IRSize = new Size(64, 48), InspectionTargetList = new List<DetectionTargetDTO> { target }, TemplateState = TemplateState.Template };
                    // The template goes to the second point. The daily record below uses point
                    // index 1 as well.
                    Assert.True(new SavePointTemplateService().Save(ledger, new PointID(ledger.InspectionPointList[1].ID), template).IsSuccess);
                    // Reloaded so that the ledger passed on to the daily record carries the saved
                    // template.
                    ledger = new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerID)).Data;
                    var record = ApplicationTests.DailyRecord(ledger, 1, DefectType.Attention, new DateTime(2024, 6, 2, 10, 0, 0));
                    Assert.True(new SaveLedgerDailyService().UpdateItemData(ledger, record).IsSuccess);
                    JObject daily = Send(client, HttpMethod.Post, web + "web/daily/query", token, new { ledgerID, pointID = record.PointID, startDate = "2024-06-01", endDate = "2024-06-30" });
                    Assert.Equal(1, (int)daily["code"]);
                    // A range over the month of the record returns exactly that record.
                    Assert.Equal(record.ID, (string)daily["data"].Single()["id"]);
                    // A range over the following month returns an empty list.
                    Assert.Empty(Send(client, HttpMethod.Post, web + "web/daily/query", token, new { ledgerID, pointID = record.PointID, startDate = "2024-07-01", endDate = "2024-07-30" })["data"]);

                    // the user of the token, read from the request's headers, until logout
                    Assert.Equal(user.Code, (string)Send(client, HttpMethod.Post, web + "web/loginuserinfo", token, new { })["data"]["userCode"]);
                    Assert.Equal(1, (int)Send(client, HttpMethod.Post, web + "web/logout", token, new { })["code"]);
                    // After logout the same token is refused with code 1002.
                    Assert.Equal(1002, (int)Send(client, HttpMethod.Post, web + "web/loginuserinfo", token, new { })["code"]);
                }
            }
            finally
            {
                // Stopping in finally releases the WebApp port even when an assertion fails.
                PelriBex.Navitir.WebApp.ApiManager.Stop();
            }
        }
    }
}
