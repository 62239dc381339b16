/*
 * Checks the shared helpers against real files, a real task scheduler and a local HTTP server. The
 * areas covered are JSON, zip with and without a password, Excel read through a header-to-property
 * map, password encryption, QR codes, text and IP rules, the diagnostic logger and the HTTP
 * client. Each test instance gets its own temporary folder: the constructor creates it, Dispose
 * deletes it with its contents, and WriteFile puts files there. StartServer binds an HttpListener
 * to a free loopback port and answers on a background task until the test closes the listener in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelriBex.XCloud.Infrastructure.Extensions;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Infrastructure.Http;
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.XCloud.Infrastructure.Utils;
using Xunit;

namespace NaviTiR.Tests
{
    public class InfrastructureTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps folders apart, since xUnit creates a new instance for each test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "InfrastructureTests_" + Guid.NewGuid().ToString("N"));

        public InfrastructureTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Target type for the JSON and Excel reads; in the Excel test its property names are the
        /// map's values.
        /// </summary>
        public class RowModel
        {
            public string LocationName { get; set; }
            public string DeviceName { get; set; }
            public string Part { get; set; }
            public int Count { get; set; }
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Json_RoundTripsThroughStringFileAndStream()
        {
            var model = new RowModel { LocationName = "站点一", DeviceName = "Dev", Count = 3 };
            // The string and extension round trip keeps the non-ASCII text intact.
            RowModel back = model.ToJson().FromJson<RowModel>();
            Assert.Equal("站点一", back.LocationName);
            // The true flag gives indented output, which spans several lines.
            Assert.Contains(Environment.NewLine, JsonUtil.ToJson(model, true));

            string path = Path.Combine(dir, "model.json");
            JsonUtil.ToJsonFile(new List<RowModel> { model }, path);
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                // Deserialize also reads from a stream, here the one-item list written by
                // ToJsonFile.
                List<RowModel> list = JsonUtil.Deserialize<List<RowModel>>(fs);
                Assert.Equal(3, list.Single().Count);
                Assert.Equal("Dev", list.Single().DeviceName);
            }
        }

        [Fact]
        public void Zip_FlatWithoutPassword_SkipsMissingFiles_AndUnzips()
        {
            string a = WriteFile("a.dat", "ledger");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            string b = WriteFile(Path.Combine("sub", "b.jpg"), "image");
            string zip = Path.Combine(dir, "out.zip");

            // The null entry and the missing file are skipped rather than failing the zip: it
            // returns true and only two files come out.
            Assert.True(ZipHelper.Zip(new List<string> { a, b, null, Path.Combine(dir, "missing.jpg") }, zip, false));

            string dest = Path.Combine(dir, "dest");
            Assert.True(ZipHelper.UnZip(zip, dest, true));
            Assert.Equal("ledger", File.ReadAllText(Path.Combine(dest, "a.dat")));
            // b.jpg from sub lands at the root of dest, so entries are stored without their
            // folders.
            Assert.Equal("image", File.ReadAllText(Path.Combine(dest, "b.jpg")));
            Assert.Equal(2, Directory.GetFiles(dest, "*", SearchOption.AllDirectories).Length);
        }

        [Fact]
        public void Zip_WithPassword_NeedsIt_AndStillUnzipsWithPasswordAndMd5Appended()
        {
            string a = WriteFile("ledger.dat", "secret ledger");
            string zip = Path.Combine(dir, "ledger.fzip");
            Assert.True(ZipHelper.Zip(new List<string> { a }, zip, false, "pw123"));

            // Without the password, or with a wrong one, UnZip returns false instead of throwing.
            Assert.False(ZipHelper.UnZip(zip, Path.Combine(dir, "nopw"), true, "", ""));
            Assert.False(ZipHelper.UnZip(zip, Path.Combine(dir, "wrong"), true, "", "bad"));

            // .fzip 的做法：压缩包后追加密码，再追加（压缩包+密码）的MD5
            File.AppendAllText(zip, "pw123");
            // The MD5 is a 32-character hex string of the archive with the password appended.
            string md5 = Md5Util.GetMD5ByHashAlgorithm(zip);
            Assert.Equal(32, md5.Length);
            File.AppendAllText(zip, md5);
            // The overload with 32 and SeekOrigin.End hashes the file without its last 32 bytes,
            // which matches the MD5 appended just before. The plain hash now covers those bytes
            // too and differs.
            Assert.Equal(md5, Md5Util.GetMD5ByHashAlgorithm(zip, 32, SeekOrigin.End));
            Assert.NotEqual(md5, Md5Util.GetMD5ByHashAlgorithm(zip));

            string dest = Path.Combine(dir, "dest");
            // With the password given, UnZip still opens the archive despite the password and MD5
            // appended after it.
            Assert.True(ZipHelper.UnZip(zip, dest, true, "", "pw123"));
            Assert.Equal("secret ledger", File.ReadAllText(Path.Combine(dest, "ledger.dat")));
        }

        [Fact]
        public void Excel_WrittenDataSet_IsCheckedAndReadBackThroughColumnMap()
        {
            var table = new DataTable();
            foreach (string column in new[] { "C1", "C2", "C3", "C4" })
            {
                table.Columns.Add(column);
            }
            // Row layout: a title row, the header row whose names are the map's keys, two data
            // rows with an empty row between them, and a last row whose count is null.
            table.Rows.Add("台账模板", null, null, null);
            table.Rows.Add("*区域名称", "*设备名称", "*部位", "数量");
            table.Rows.Add("区域A", "设备1", "A相", "2");
            table.Rows.Add(null, null, null, null);
            table.Rows.Add("区域B", "设备2", "B相", null);
            var ds = new DataSet();
            ds.Tables.Add(table);
            string path = Path.Combine(dir, "ledger.xlsx");
            // The file holds plain text first; WriteExcel writes over it, as the reads below show.
            File.WriteAllText(path, "old content");

            ExcelHelper.WriteExcel(new FileInfo(path), ds, 1);

            var map = new Dictionary<string, string> { { "*区域名称", "LocationName" }, { "*设备名称", "DeviceName" }, { "*部位", "Part" }, { "数量", "Count" } };
            // With 3 as the header argument, every map key is found. A map with a header the sheet
            // lacks, or 4 as the argument, makes the check fail.
            Assert.True(ExcelHelper.CheckExcel(path, 3, map));
            Assert.False(ExcelHelper.CheckExcel(path, 3, new Dictionary<string, string>(map) { { "*站点名称", "LedgerName" } }));
            Assert.False(ExcelHelper.CheckExcel(path, 4, map));

            // ReadExcel skips the empty row, turns the text "2" into the int 2, and turns the null
            // count into 0.
            List<RowModel> rows = ExcelHelper.ReadExcel<RowModel>(path, 3, map);
            Assert.Equal(2, rows.Count);
            Assert.Equal("区域A", rows[0].LocationName);
            Assert.Equal("A相", rows[0].Part);
            Assert.Equal(2, rows[0].Count);
            Assert.Equal("设备2", rows[1].DeviceName);
            Assert.Equal(0, rows[1].Count);
        }

        [Fact]
        public void Password_DecryptsWhatItEncrypts_AndRejectsOtherText()
        {
            // Encryption gives text that differs from its input, and Decryption gives back the
            // original, non-ASCII characters included.
            string cipher = PasswordUtil.Encryption("{\"Key\":\"app-密钥\"}");
            Assert.NotEqual("{\"Key\":\"app-密钥\"}", cipher);
            Assert.Equal("{\"Key\":\"app-密钥\"}", PasswordUtil.Decryption(cipher));

            string plain;
            Assert.True(PasswordUtil.Decryption(PasswordUtil.Encryption("123456"), out plain));
            Assert.Equal("123456", plain);
            // The out form returns false for input that is not base64 and for null. The plain form
            // returns null for base64 that is not a cipher.
            Assert.False(PasswordUtil.Decryption("not base64!", out plain));
            Assert.Null(PasswordUtil.Decryption(Convert.ToBase64String(Encoding.ASCII.GetBytes("12345678abc"))));
            Assert.False(PasswordUtil.Decryption(null, out plain));
        }

        [Fact]
        public void QRCode_SavedImageDecodesToTheText()
        {
            string path = Path.Combine(dir, "设备1.jpg");
            var image = ZXingUtils.GenerateText("台账-区域A-设备1", 400, 400);
            image.Save(path);
            image.Dispose();
            using (var saved = new System.Drawing.Bitmap(path))
            {
                Assert.Equal(400, saved.Width);
                // The null-conditional turns a failed decode into a null text, so the assert fails
                // on content instead of throwing.
                Assert.Equal("台账-区域A-设备1", new ZXing.BarcodeReader().Decode(saved)?.Text);
            }
        }

        [Fact]
        public void TextAndNetwork_RulesBehindNameLimitsAndIPSegments()
        {
            Assert.Equal(0, TextUtil.GetTextLength(null));
            // GetTextLength counts each CJK character as two. "区域A-1" has two of them and three
            // ASCII characters: 2*2 + 3 = 7. Null gives 0.
            Assert.Equal(7, "区域A-1".GetTextLength());

            Assert.Equal(new List<string> { "127.0.0.1" }, NetworkUtil.GetIPList());
            List<string> segment = NetworkUtil.GetIPListBySegment("192.168.1.254", "192.168.2.1", 256);
            // The range runs across the third-octet boundary: 1.254, 1.255, 2.0, 2.1.
            Assert.Equal(new List<string> { "192.168.1.254", "192.168.1.255", "192.168.2.0", "192.168.2.1" }, segment);
            Assert.Equal(255, NetworkUtil.GetIPListBySegment("10.0.0.1", "10.0.0.255", 256).Count);
            Assert.Equal(256, NetworkUtil.GetIPListBySegment("10.0.0.0", "10.0.3.255", 256).Count);
        }

        [Fact]
        public void DiagnosticLogger_WritesEveryEntry_AndNotifiesOnlyWhileStarted()
        {
            var notices = new List<string>();
            // The handler joins method, message, tag and remark in that order, so one string shows
            // which argument the event passes where.
            Action<string, string, string, string, DateTime> handler = (message, method, tag, remark, time) => notices.Add(method + ":" + message + ":" + tag + ":" + remark);
            DiagnosticLogger.LogNotice += handler;
            try
            {
                string mark = Guid.NewGuid().ToString("N");
                // Entries written before Start and after Stop go to the log file but raise no
                // notice. Only the entry between them does, and its list message arrives
                // serialized as JSON.
                DiagnosticLogger.Info(mark, "Before");
                DiagnosticLogger.Start();
                DiagnosticLogger.Info(new List<string> { mark }, "SearchDevice", "Device", "cfg");
                DiagnosticLogger.Stop();
                DiagnosticLogger.Info(mark, "After");

                Assert.Equal(new List<string> { "SearchDevice:[\"" + mark + "\"]:Device:cfg" }, notices);
                string log = File.ReadAllText(DiagnosticLogger.GetLogInfPath());
                Assert.Contains("Before " + mark, log);
                Assert.Contains("After " + mark, log);
            }
            finally
            {
                // LogNotice is static, so the handler is removed even when an assert fails;
                // otherwise later log calls would keep adding to this list.
                DiagnosticLogger.LogNotice -= handler;
            }
        }

        [Fact]
        public async Task Scheduler_NeverRunsMoreThanItsLimitAtOnce()
        {
            // 2 is the concurrency limit that the last assert checks.
            var factory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(2));
            int running = 0;
            int maxRunning = 0;
            int done = 0;
            var tasks = Enumerable.Range(0, 10).Select(i => factory.StartNew(() =>
            {
                int now = Interlocked.Increment(ref running);
                int seen;
                // maxRunning is raised to now only when now is larger. If another thread changed
                // it between the read and the exchange, CompareExchange returns a different value
                // and the loop reads again.
                while ((seen = maxRunning) < now && Interlocked.CompareExchange(ref maxRunning, now, seen) != seen)
                {
                }
                // The sleep keeps tasks overlapping so the limit is actually reached. A final
                // value of 2 shows both that two ran together and that a third never did.
                Thread.Sleep(30);
                Interlocked.Decrement(ref running);
                Interlocked.Increment(ref done);
            })).ToArray();

            await Task.WhenAll(tasks);
            Assert.Equal(10, done);
            Assert.Equal(2, maxRunning);
        }

        /// <summary>
        /// 127.0.0.1 上的本地服务：/echo 回显方法、头、查询与请求体；/file 返回文件；/upload 回显表单；其余 404
        /// </summary>
        private static HttpListener StartServer(out string baseUrl)
        {
            // Binding port 0 lets the OS pick a free port, which is read and then released so the
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        // GetContext throws once the listener is closed, which returns from the
                        // loop and ends the task.
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // The body is read for every request, and /file echoes it, so a download shows
                    // what was posted.
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string path = context.Request.Url.AbsolutePath;
                    byte[] output;
                    if (path == "/api/echo")
                    {
                        var data = new Dictionary<string, string>
                        {
                            { "method", context.Request.HttpMethod },
                            { "token", context.Request.Headers["token"] },
                            { "bundleID", context.Request.QueryString["bundleID"] },
                            { "contentType", context.Request.ContentType },
                            { "body", body }
                        };
                        // The echo wraps the request's method, token header, bundleID query value,
                        // content type and body in a code/message/data envelope with paging
                        // fields. The client reads it back as Response or PageResponse.
                        output = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { code = 0, message = "ok", data, rows = 9, pages = 3 }));
                    }
                    else if (path == "/file")
                    {
                        output = Encoding.UTF8.GetBytes("zip bytes for " + body);
                    }
                    else
                    {
                        // Other paths get 404 with an empty body. The client surfaces this as
                        // HttpException on requests and as a 404 Code on downloads.
                        context.Response.StatusCode = 404;
                        output = new byte[0];
                    }
                    context.Response.OutputStream.Write(output, 0, output.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        [Fact]
        public void Http_RequestsDownloadsAndUploadsAgainstALocalServer()
        {
            string baseUrl;
            HttpListener listener = StartServer(out baseUrl);
            try
            {
                var uri = new HttpUri(new Uri(baseUrl).Append("/api", "echo").AbsoluteUri);
                uri.AddParameter("bundleID", "navitir");
                var post = new JsonPostRequest<List<string>>(uri, new List<string> { "id1" });
                post.AddHeader("token", "t1");
                // A second AddHeader with the same name returns false and keeps the first value,
                // so the server sees t1.
                Assert.False(post.AddHeader("token", "t2"));
                PageResponse<Dictionary<string, string>> page = HttpClient.DoRequest<PageResponse<Dictionary<string, string>>>(post);
                Assert.Equal(0, page.Code);
                Assert.Equal(9, page.Rows);
                Assert.Equal("POST", page.Data["method"]);
                Assert.Equal("t1", page.Data["token"]);
                Assert.Equal("navitir", page.Data["bundleID"]);
                // The JSON request body is the serialized list.
                Assert.Equal("[\"id1\"]", page.Data["body"]);

                Response<Dictionary<string, string>> get = HttpClient.DoRequest<Response<Dictionary<string, string>>>(new GetRequest(new HttpUri(baseUrl + "api/echo")));
                Assert.Equal("GET", get.Data["method"]);
                var missing = Assert.Throws<HttpException>(() => HttpClient.Post<Response<object>>(new PostRequest(new HttpUri(baseUrl + "nothing"))));
                // A 404 on a plain request throws HttpException carrying the status.
                Assert.Equal(404, missing.HttpStatus);

                string target = Path.Combine(dir, "down", "task.zip");
                var download = new DownloadPostRequest(new HttpUri(baseUrl + "file"), target) { Body = "[\"task1\"]" };
                // The down folder does not exist beforehand; the file ends up there holding the
                // server's bytes.
                Assert.Equal(200, HttpClient.Download(download).Code);
                Assert.Equal("zip bytes for [\"task1\"]", File.ReadAllText(target));
                Response<object> notFound = HttpClient.Download(new DownloadGetRequest(new HttpUri(baseUrl + "gone.zip"), Path.Combine(dir, "gone.zip")));
                Assert.Equal(404, notFound.Code);
                // A failed download returns the status as Code and leaves no file at the target.
                Assert.False(File.Exists(Path.Combine(dir, "gone.zip")));

                var upload = new UploadRequest(new HttpUri(baseUrl + "api/echo"));
                upload.AddPart(FormPart.NewZipFilePart("ledgerZip", WriteFile("ledger.zip", "ZIPDATA")));
                upload.AddPart(new FormPart("body", "{\"a\":1}", FormPartType.Text));
                Response<Dictionary<string, string>> uploaded = HttpClient.Upload<Dictionary<string, string>>(upload);
                Assert.StartsWith("multipart/form-data; boundary=", uploaded.Data["contentType"]);
                string boundary = uploaded.Data["contentType"].Substring("multipart/form-data; boundary=".Length);
                // The exact multipart body: the file part carries a filename and an octet-stream
                // content type, the text part has neither, each part ends with CRLF, and the
                // closing boundary adds a trailing --.
                Assert.Equal(
                    "--" + boundary + "\r\nContent-Disposition: form-data; name=\"ledgerZip\"; filename=\"ledger.zip\"\r\nContent-Type: application/octet-stream\r\n\r\nZIPDATA\r\n" +
                    "--" + boundary + "\r\nContent-Disposition: form-data; name=\"body\"\r\n\r\n{\"a\":1}\r\n--" + boundary + "--\r\n",
                    uploaded.Data["body"]);
            }
            finally
            {
                // Closing the listener ends the server task, even when an assert has failed.
                listener.Close();
            }
        }
    }
}
