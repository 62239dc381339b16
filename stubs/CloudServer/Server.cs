// Stand-in for the maker's cloud servers (the XCloud domain centre and domain server that 004 calls) and its OTA server
// (021), which can't be had. A plain stand-in, not a rebuilt cloud: on 127.0.0.1 it answers the endpoints the client
// calls, with the JSON names of the client's models; it checks the user (users.json) and the token, keeps what is
// uploaded under the data folder and answers lists, gets and downloads from that, and answers update checks from the
// packages listed in packages.json (files in packages/, which the Aliyun OSS stand-in reads as bucket "packages").
//
// Data folder:
//   users.json     [{"domain", "userCode", "password", "name", "superAdmin"}]
//   packages.json  [{"bundleID", "versionName" (x.y.z), "versionCode", "file", "title", "description", "force"}]
//   packages/      the package files
//   <domain>/ledger/<siteId>.json, <domain>/model/<siteId>/, <domain>/task/<taskId>/, <domain>/daily/<siteId>/
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace CloudServer
{
    /// <summary>
    /// 云服务器与 OTA 服务器替身
    /// </summary>
    public class Server
    {
        // 成功码：客户端（004 ResponseVerifier）以 code < 10000 为成功
        private const int CODE_OK = 0;
        // OTA 成功码（021 OSSCloudApiImpl）
        private const int CODE_OTA_OK = 1107;
        private const int CODE_SIGN_ERROR = 11001;
        private const int CODE_LOGIN_ERROR = 12001;
        // token失效（004 ApiCode.TOKEN_INVALID）
        private const int CODE_TOKEN_INVALID = 13002;
        private const int CODE_NOT_FOUND = 14001;
        private const int CODE_ERROR = 19999;

        // 域中心签名（004 CloudConfig.DOMAIN_SIGN）
        private const string DOMAIN_SIGN = "8BA6185ACD3E4998A80DA384FC73548E";
        private const string DOMAIN_API = "/xcloud/api";
        private const string PACKAGE_BUCKET = "packages";
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        private static readonly string[] DEFECT_NAMES = { "unknown", "normal", "attention", "general", "critical", "emergency" };

        private readonly string dataDirectory;
        private readonly ConcurrentDictionary<string, Session> sessions = new ConcurrentDictionary<string, Session>();
        private readonly object storeLock = new object();
        private HttpListener listener;
        private int port;

        /// <summary>
        /// 登录 token 的有效期（秒）
        /// </summary>
        public int TokenSeconds { get; set; } = 7200;

        public Server(string dataDirectory)
        {
            this.dataDirectory = Path.GetFullPath(dataDirectory);
        }

        /// <summary>
        /// 在 127.0.0.1:port 上开始服务
        /// </summary>
        public void Start(int port)
        {
            this.port = port;
            Directory.CreateDirectory(dataDirectory);
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Accept);
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        private async Task Accept()
        {
            var current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await current.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                Dispatch(context);
            }
            catch (Exception ex)
            {
                try
                {
                    context.Response.StatusCode = 500;
                    WriteJson(context, Answer(CODE_ERROR, ex.Message));
                }
                catch (Exception)
                {
                    // 应答已开始发送
                }
            }
            finally
            {
                context.Response.Close();
            }
        }

        private void Dispatch(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            switch (path)
            {
                case "/svc/domain/get":
                    WriteJson(context, context.Request.Headers["sign"] != DOMAIN_SIGN
                        ? Answer(CODE_SIGN_ERROR, "签名错误")
                        : GetDomain(context.Request.QueryString["domain"]));
                    return;
                case "/svc/app/checkUpd":
                    WriteJson(context, CheckUpd(context.Request.QueryString["bundleID"]));
                    return;
                case "/ota/prod/app/check/update":
                    WriteJson(context, OtaCheck(ReadJson(context)));
                    return;
                case DOMAIN_API + "/user/login":
                    WriteJson(context, Login(ReadJson(context)));
                    return;
            }
            if (path.StartsWith("/svc/app/download/"))
            {
                string file = Path.Combine(dataDirectory, PACKAGE_BUCKET, Path.GetFileName(Uri.UnescapeDataString(path)));
                if (File.Exists(file))
                {
                    WriteBytes(context, File.ReadAllBytes(file));
                    return;
                }
                context.Response.StatusCode = 404;
                return;
            }
            if (!path.StartsWith(DOMAIN_API + "/"))
            {
                context.Response.StatusCode = 404;
                return;
            }

            Session session;
            string token = context.Request.Headers["token"];
            if (token == null || !sessions.TryGetValue(token, out session) || session.Expire < DateTime.Now)
            {
                // 下载接口的错误以 HTTP 状态码回答（客户端把 200 的应答体存为文件）
                if (path.EndsWith("/download"))
                {
                    context.Response.StatusCode = 401;
                    return;
                }
                WriteJson(context, Answer(CODE_TOKEN_INVALID, "token失效"));
                return;
            }
            string root = Path.Combine(dataDirectory, session.Domain);
            var query = context.Request.QueryString;
            lock (storeLock)
            {
                switch (path.Substring(DOMAIN_API.Length))
                {
                    case "/user/logout":
                        sessions.TryRemove(token, out session);
                        WriteJson(context, Answer(CODE_OK, null));
                        return;
                    case "/user/current":
                        WriteJson(context, Answer(CODE_OK, null, new JObject
                        {
                            ["id"] = session.ID,
                            ["userCode"] = session.UserCode,
                            ["name"] = session.Name,
                            ["domain"] = session.Domain,
                            ["client"] = session.Client,
                            ["token"] = token,
                            ["expireDate"] = long.Parse(session.Expire.ToString("yyyyMMddHHmmss")),
                            ["superAdmin"] = session.SuperAdmin,
                            ["groupAdmin"] = false
                        }));
                        return;
                    case "/domain/get":
                        WriteJson(context, GetDomain(query["domain"]));
                        return;
                    case "/ledger/list":
                        WriteJson(context, Answer(CODE_OK, null, new JArray(LedgerFiles(root).Select(ReadLedger))));
                        return;
                    case "/ledger/get":
                        WriteJson(context, Answer(CODE_OK, null, new JArray(ReadJson(context).Select(id => ReadLedger(LedgerFile(root, (string)id))).Where(l => l != null))));
                        return;
                    case "/ledger/delete":
                        DeleteLedger(root, query["siteId"]);
                        WriteJson(context, Answer(CODE_OK, null));
                        return;
                    case "/ledger/sync":
                        WriteJson(context, SyncLedger(root, (JObject)ReadJson(context)));
                        return;
                    case "/ledger/model/upload":
                        WriteJson(context, UploadTemplate(root, ReadUpload(context, "ledgerZip")));
                        return;
                    case "/ledger/model/download":
                        DownloadTemplate(context, root, (JObject)ReadJson(context));
                        return;
                    case "/task/list":
                        WriteJson(context, Answer(CODE_OK, null, new JArray(TaskDirectories(root).Select(task => ToTaskInfo(root, task)))));
                        return;
                    case "/task/get":
                        WriteJson(context, Answer(CODE_OK, null, new JArray(ReadJson(context).Select(id => ReadTask(Path.Combine(root, "task", SafeName((string)id)))).Where(t => t != null))));
                        return;
                    case "/task/upload":
                        WriteJson(context, UploadTask(root, ReadUpload(context, "taskZip")));
                        return;
                    case "/task/delete":
                        DeleteDirectory(Path.Combine(root, "task", SafeName(query["taskId"])));
                        WriteJson(context, Answer(CODE_OK, null));
                        return;
                    case "/task/taskItem/download":
                        DownloadTaskItems(context, root, (JObject)ReadJson(context));
                        return;
                    case "/daily/task/upload":
                        WriteJson(context, UploadDaily(root, ReadUpload(context, "dailyTaskZip")));
                        return;
                    case "/daily/task/list":
                        WriteJson(context, QueryDaily(root, (JObject)ReadJson(context)));
                        return;
                    case "/daily/task/download":
                        DownloadDaily(context, root, ReadJson(context).Select(id => (string)id).ToList());
                        return;
                    case "/daily/task/upload/check":
                        WriteJson(context, CheckDaily(root, (JArray)ReadJson(context)));
                        return;
                    case "/daily/task/delete":
                        DeleteDaily(root, (JObject)ReadJson(context));
                        WriteJson(context, Answer(CODE_OK, null));
                        return;
                    case "/daily/task/overview":
                        WriteJson(context, Answer(CODE_OK, null, DailyOverview(root)));
                        return;
                }
            }
            context.Response.StatusCode = 404;
        }

        #region 用户与域

        private JObject GetDomain(string domain)
        {
            if (!Users().Any(u => (string)u["domain"] == domain))
            {
                return Answer(CODE_NOT_FOUND, "域不存在");
            }
            return Answer(CODE_OK, null, new JObject
            {
                ["domain"] = domain,
                ["companyName"] = domain,
                ["contact"] = "",
                ["mail"] = "",
                ["phone"] = "",
                ["status"] = 1,
                ["createDate"] = Directory.GetCreationTime(dataDirectory).ToString(DATE_FORMAT),
                ["capacity"] = 100,
                ["usedCapacity"] = Math.Round(Directory.Exists(Path.Combine(dataDirectory, domain)) ? DirectorySize(Path.Combine(dataDirectory, domain)) / 1073741824.0 : 0, 3),
                ["expireDate"] = DateTime.Now.AddYears(1).ToString(DATE_FORMAT),
                ["host"] = "127.0.0.1",
                ["port"] = port
            });
        }

        private JObject Login(JToken body)
        {
            var users = Users();
            int index = users.FindIndex(u => (string)u["domain"] == (string)body["domain"]
                && (string)u["userCode"] == (string)body["userCode"]
                && (string)u["password"] == (string)body["password"]);
            if (index < 0)
            {
                return Answer(CODE_LOGIN_ERROR, "用户名或密码错误");
            }
            var user = users[index];
            var session = new Session
            {
                ID = index + 1,
                Domain = (string)user["domain"],
                UserCode = (string)user["userCode"],
                Name = (string)user["name"],
                Client = (string)body["client"],
                SuperAdmin = (bool?)user["superAdmin"] ?? false,
                Expire = DateTime.Now.AddSeconds(TokenSeconds)
            };
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = session;
            return Answer(CODE_OK, null, new JObject { ["token"] = token, ["expireDate"] = TokenSeconds });
        }

        private List<JToken> Users()
        {
            string file = Path.Combine(dataDirectory, "users.json");
            return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)).ToList() : new List<JToken>();
        }

        #endregion

        #region 升级

        /// <summary>
        /// bundleID 的最新包，无则 null
        /// </summary>
        private JToken NewestPackage(string bundleID)
        {
            string file = Path.Combine(dataDirectory, "packages.json");
            if (!File.Exists(file))
            {
                return null;
            }
            return JArray.Parse(File.ReadAllText(file))
                .Where(p => (string)p["bundleID"] == bundleID)
                .OrderByDescending(PackageVersion)
                .FirstOrDefault();
        }

        private static Version PackageVersion(JToken package)
        {
            return new Version((string)package["versionName"] + "." + (int)package["versionCode"]);
        }

        private FileInfo PackageFile(JToken package)
        {
            return new FileInfo(Path.Combine(dataDirectory, PACKAGE_BUCKET, (string)package["file"]));
        }

        private string PackageUrl(JToken package)
        {
            return "http://127.0.0.1:" + port + "/svc/app/download/" + Uri.EscapeDataString((string)package["file"]);
        }

        private JObject CheckUpd(string bundleID)
        {
            var package = NewestPackage(bundleID);
            if (package == null)
            {
                return Answer(CODE_NOT_FOUND, "没有升级包");
            }
            var file = PackageFile(package);
            return Answer(CODE_OK, null, new JObject
            {
                ["version"] = PackageVersion(package).ToString(),
                ["log"] = (string)package["description"],
                ["url"] = PackageUrl(package),
                ["size"] = file.Exists ? file.Length.ToString() : "0",
                ["uploadDate"] = file.Exists ? file.LastWriteTime.ToString(DATE_FORMAT) : ""
            });
        }

        private JObject OtaCheck(JToken body)
        {
            var package = NewestPackage((string)body["bundleID"]);
            var current = new Version((string)body["versionName"] + "." + (string)body["versionCode"]);
            var answer = new JObject { ["code"] = CODE_OTA_OK, ["msg"] = "success" };
            if (package == null || PackageVersion(package) <= current)
            {
                answer["data"] = new JObject { ["hasNew"] = false };
                return answer;
            }
            var file = PackageFile(package);
            answer["data"] = new JObject
            {
                ["hasNew"] = true,
                ["force"] = (bool?)package["force"] ?? false,
                ["downloadFromOSS"] = true,
                ["title"] = (string)package["title"],
                ["description"] = (string)package["description"],
                ["size"] = file.Exists ? file.Length : 0,
                ["url"] = PackageUrl(package),
                ["versionName"] = (string)package["versionName"],
                ["versionCode"] = (int)package["versionCode"],
                ["downloadConfig"] = new JObject
                {
                    ["securityToken"] = Guid.NewGuid().ToString("N"),
                    ["accessKeySecret"] = Guid.NewGuid().ToString("N"),
                    ["accessKeyId"] = "STS." + Guid.NewGuid().ToString("N"),
                    ["expiration"] = DateTime.UtcNow.AddHours(1).ToString("yyyy-MM-ddTHH:mm:ssZ"),
                    ["bucket"] = PACKAGE_BUCKET,
                    ["object"] = (string)package["file"],
                    ["endpoint"] = dataDirectory
                }
            };
            return answer;
        }

        #endregion

        #region 台账与模板

        private static string LedgerFile(string root, string siteId)
        {
            return Path.Combine(root, "ledger", SafeName(siteId) + ".json");
        }

        private static IEnumerable<string> LedgerFiles(string root)
        {
            string directory = Path.Combine(root, "ledger");
            return Directory.Exists(directory) ? Directory.GetFiles(directory, "*.json") : new string[0];
        }

        /// <summary>
        /// 读取台账，并计算测点数与已有模板的测点数
        /// </summary>
        private static JObject ReadLedger(string file)
        {
            if (!File.Exists(file))
            {
                return null;
            }
            var ledger = JObject.Parse(File.ReadAllText(file));
            var points = ledger["testPoints"] as JArray ?? new JArray();
            // 测点的关联ID集合总以列表返回（没有时为空列表）
            foreach (JObject point in points.Where(p => p["relationIds"] == null || p["relationIds"].Type == JTokenType.Null))
            {
                point["relationIds"] = new JArray();
            }
            ledger["pointCount"] = points.Count;
            ledger["haveModelCount"] = points.Count(p => (bool?)p["haveModel"] == true);
            return ledger;
        }

        private static void WriteLedger(string root, JObject ledger)
        {
            string file = LedgerFile(root, (string)ledger["id"]);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, ledger.ToString(Formatting.None));
        }

        private static void DeleteLedger(string root, string siteId)
        {
            string file = LedgerFile(root, siteId);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            DeleteDirectory(Path.Combine(root, "model", SafeName(siteId)));
            DeleteDirectory(Path.Combine(root, "daily", SafeName(siteId)));
        }

        /// <summary>
        /// 保存上传的台账；测点的模板信息沿用已上传的模板，返回本地模板比云端新的测点
        /// </summary>
        private static JObject SyncLedger(string root, JObject ledger)
        {
            var saved = ReadLedger(LedgerFile(root, (string)ledger["id"]));
            var savedPoints = (saved?["testPoints"] as JArray ?? new JArray()).ToDictionary(p => (string)p["id"]);
            var needUpload = new JArray();
            foreach (JObject point in ledger["testPoints"] as JArray ?? new JArray())
            {
                long localTicks = (long?)point["templateUpdateTicks"] ?? 0;
                JToken savedPoint;
                bool haveModel = savedPoints.TryGetValue((string)point["id"], out savedPoint) && (bool?)savedPoint["haveModel"] == true;
                long savedTicks = haveModel ? (long?)savedPoint["templateUpdateTicks"] ?? 0 : 0;
                point["haveModel"] = haveModel;
                point["templateUpdateTicks"] = savedTicks;
                point["datPath"] = haveModel ? savedPoint["datPath"] : null;
                if (localTicks > savedTicks)
                {
                    needUpload.Add(new JObject { ["id"] = point["id"], ["templateUpdateTicks"] = savedTicks, ["needUpdateModel"] = true });
                }
            }
            WriteLedger(root, ledger);
            return Answer(CODE_OK, null, new JObject { ["needUploadPoints"] = needUpload });
        }

        /// <summary>
        /// 保存测点模板（ledger.dat 与其中测点的模板文件）；返回失败的测点
        /// </summary>
        private static JObject UploadTemplate(string root, string uploadDirectory)
        {
            try
            {
                var uploaded = JObject.Parse(File.ReadAllText(Path.Combine(uploadDirectory, "ledger.dat")));
                string siteId = (string)uploaded["id"];
                var ledger = ReadLedger(LedgerFile(root, siteId));
                if (ledger == null)
                {
                    ledger = uploaded;
                }
                var points = ledger["testPoints"] as JArray;
                string modelDirectory = Path.Combine(root, "model", SafeName(siteId));
                Directory.CreateDirectory(modelDirectory);
                foreach (var file in Directory.GetFiles(uploadDirectory).Where(f => Path.GetFileName(f) != "ledger.dat"))
                {
                    File.Copy(file, Path.Combine(modelDirectory, Path.GetFileName(file)), true);
                }
                var failed = new JArray();
                foreach (JObject point in uploaded["testPoints"] as JArray ?? new JArray())
                {
                    var savedPoint = points?.FirstOrDefault(p => (string)p["id"] == (string)point["id"]);
                    int code = savedPoint == null ? 1 : !File.Exists(Path.Combine(modelDirectory, (string)point["datPath"] ?? "")) ? 4 : 0;
                    if (code != 0)
                    {
                        var item = (JObject)point.DeepClone();
                        item["code"] = code;
                        item["message"] = code == 1 ? "未找到相关测点信息" : "模板数据不存在";
                        failed.Add(item);
                        continue;
                    }
                    savedPoint["haveModel"] = true;
                    savedPoint["datPath"] = point["datPath"];
                    savedPoint["templateUpdateTicks"] = point["templateUpdateTicks"];
                }
                WriteLedger(root, ledger);
                return Answer(CODE_OK, null, failed);
            }
            finally
            {
                DeleteDirectory(uploadDirectory);
            }
        }

        /// <summary>
        /// 下载测点模板：各测点的模板数据文件，及其中写明的图片与 ORB 文件
        /// </summary>
        private static void DownloadTemplate(HttpListenerContext context, string root, JObject request)
        {
            string siteId = (string)request["siteId"];
            var ledger = ReadLedger(LedgerFile(root, siteId));
            if (ledger == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            string modelDirectory = Path.Combine(root, "model", SafeName(siteId));
            var pointIds = request["pointIdList"]?.Select(id => (string)id).ToList() ?? new List<string>();
            var files = new List<string>();
            foreach (var point in (ledger["testPoints"] as JArray ?? new JArray()).Where(p => pointIds.Contains((string)p["id"]) && (bool?)p["haveModel"] == true))
            {
                string datFile = Path.Combine(modelDirectory, (string)point["datPath"]);
                if (!File.Exists(datFile))
                {
                    continue;
                }
                files.Add(datFile);
                files.AddRange(JObject.Parse(File.ReadAllText(datFile)).Descendants().OfType<JValue>()
                    .Where(v => v.Type == JTokenType.String && ((string)v).Length > 0)
                    .Select(v => Path.Combine(modelDirectory, Path.GetFileName((string)v)))
                    .Where(File.Exists));
            }
            WriteZip(context, files);
        }

        #endregion

        #region 任务

        private static IEnumerable<string> TaskDirectories(string root)
        {
            string directory = Path.Combine(root, "task");
            return Directory.Exists(directory) ? Directory.GetDirectories(directory) : new string[0];
        }

        private static JObject ReadTask(string taskDirectory)
        {
            string file = Path.Combine(taskDirectory, "task.dat");
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
        }

        /// <summary>
        /// 任务简要信息：测点数（任务台账的测点数）、已完成数、各缺陷等级数与占用空间
        /// </summary>
        private static JObject ToTaskInfo(string root, string taskDirectory)
        {
            var task = ReadTask(taskDirectory);
            var items = task["taskItems"] as JArray ?? new JArray();
            var info = new JObject
            {
                ["id"] = task["id"],
                ["name"] = task["name"],
                ["createDate"] = task["createDate"],
                ["province"] = task["province"],
                ["city"] = task["city"],
                ["unit"] = task["unit"],
                ["site"] = task["site"],
                ["voltageGrade"] = task["voltageGrade"],
                ["userName"] = task["userName"],
                ["space"] = DirectorySize(taskDirectory) / 1024,
                ["creator"] = 0,
                ["pointCount"] = (int?)ReadLedger(LedgerFile(root, (string)task["siteId"]))?["pointCount"] ?? 0,
                ["completedPointCount"] = items.Count(i => !string.IsNullOrEmpty((string)i["irPath"]))
            };
            for (int level = 1; level < DEFECT_NAMES.Length; level++)
            {
                info[DEFECT_NAMES[level]] = items.Count(i => DefectLevel(i) == level);
            }
            return info;
        }

        /// <summary>
        /// 保存上传的任务；同一任务再次上传时按点检记录ID合并
        /// </summary>
        private static JObject UploadTask(string root, string uploadDirectory)
        {
            try
            {
                var uploaded = JObject.Parse(File.ReadAllText(Path.Combine(uploadDirectory, "task.dat")));
                // 目标没有ID（004 ToTaskModel 不上传），由云端按序编号
                foreach (var item in uploaded["taskItems"] as JArray ?? new JArray())
                {
                    int targetId = 0;
                    foreach (var target in item["itemROIs"] as JArray ?? new JArray())
                    {
                        targetId++;
                        if (string.IsNullOrEmpty((string)target["id"]))
                        {
                            target["id"] = targetId.ToString();
                        }
                    }
                }
                string taskDirectory = Path.Combine(root, "task", SafeName((string)uploaded["id"]));
                var task = ReadTask(taskDirectory);
                if (task != null)
                {
                    var items = (JArray)task["taskItems"];
                    foreach (var item in uploaded["taskItems"] as JArray ?? new JArray())
                    {
                        items.Where(i => (string)i["id"] == (string)item["id"]).ToList().ForEach(i => i.Remove());
                        items.Add(item);
                    }
                    uploaded["taskItems"] = items;
                }
                Directory.CreateDirectory(taskDirectory);
                foreach (var file in Directory.GetFiles(uploadDirectory))
                {
                    File.Copy(file, Path.Combine(taskDirectory, Path.GetFileName(file)), true);
                }
                File.WriteAllText(Path.Combine(taskDirectory, "task.dat"), uploaded.ToString(Formatting.None));
                return Answer(CODE_OK, null, (string)uploaded["id"]);
            }
            finally
            {
                DeleteDirectory(uploadDirectory);
            }
        }

        /// <summary>
        /// 下载任务的点检记录文件（数据、红外、可见光及附件）；未指定记录时下载全部
        /// </summary>
        private static void DownloadTaskItems(HttpListenerContext context, string root, JObject request)
        {
            string taskDirectory = Path.Combine(root, "task", SafeName((string)request["taskId"]));
            var task = ReadTask(taskDirectory);
            if (task == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            var itemIds = request["taskItemIdList"]?.Select(id => (string)id).ToList() ?? new List<string>();
            var names = new List<string>();
            foreach (var item in task["taskItems"].Where(i => itemIds.Count == 0 || itemIds.Contains((string)i["id"])))
            {
                names.Add((string)item["datPath"]);
                names.Add((string)item["irPath"]);
                names.Add((string)item["dcPath"]);
                foreach (var attachment in item["exItems"] as JArray ?? new JArray())
                {
                    names.Add((string)attachment["irPath"]);
                    names.Add((string)attachment["dcPath"]);
                }
            }
            WriteZip(context, names.Where(n => !string.IsNullOrEmpty(n)).Select(n => Path.Combine(taskDirectory, Path.GetFileName(n))).Where(File.Exists));
        }

        #endregion

        #region 日常点检

        /// <summary>
        /// 台账的日常点检记录（各记录的 &lt;id&gt;.dat）
        /// </summary>
        private static List<JObject> DailyRecords(string root, string siteId)
        {
            string directory = Path.Combine(root, "daily", SafeName(siteId));
            if (!Directory.Exists(directory))
            {
                return new List<JObject>();
            }
            return Directory.GetFiles(directory, "*.dat").Select(f => JObject.Parse(File.ReadAllText(f))).ToList();
        }

        /// <summary>
        /// 保存上传的日常点检记录（dailyTask.dat 列出的记录与其图片）
        /// </summary>
        private static JObject UploadDaily(string root, string uploadDirectory)
        {
            try
            {
                var main = JObject.Parse(File.ReadAllText(Path.Combine(uploadDirectory, "dailyTask.dat")));
                foreach (var record in main["dailyTasks"] as JArray ?? new JArray())
                {
                    string directory = Path.Combine(root, "daily", SafeName((string)record["siteId"]));
                    Directory.CreateDirectory(directory);
                    foreach (var name in new[] { (string)record["datPath"], (string)record["irPath"], (string)record["dcPath"] })
                    {
                        string file = string.IsNullOrEmpty(name) ? null : Path.Combine(uploadDirectory, Path.GetFileName(name));
                        if (file != null && File.Exists(file))
                        {
                            File.Copy(file, Path.Combine(directory, Path.GetFileName(name)), true);
                        }
                    }
                    // 记录的 .dat 不带图片名（004 ToDailyInspectDataModel），图片名取自 dailyTask.dat
                    string datFile = Path.Combine(directory, SafeName((string)record["datPath"]));
                    if (File.Exists(datFile))
                    {
                        var saved = JObject.Parse(File.ReadAllText(datFile));
                        foreach (var key in new[] { "irPath", "dcPath" })
                        {
                            if (string.IsNullOrEmpty((string)saved[key]))
                            {
                                saved[key] = record[key];
                            }
                        }
                        File.WriteAllText(datFile, saved.ToString(Formatting.None));
                    }
                }
                return Answer(CODE_OK, null);
            }
            finally
            {
                DeleteDirectory(uploadDirectory);
            }
        }

        /// <summary>
        /// 测点的日常点检记录，按拍摄时间倒序分页
        /// </summary>
        private static JObject QueryDaily(string root, JObject request)
        {
            DateTime start, end;
            bool hasStart = DateTime.TryParse((string)request["startShootDate"], out start);
            bool hasEnd = DateTime.TryParse((string)request["endShootDate"], out end);
            var records = DailyRecords(root, (string)request["siteId"])
                .Where(r => string.IsNullOrEmpty((string)request["pointId"]) || (string)r["pointId"] == (string)request["pointId"])
                .Where(r =>
                {
                    DateTime shootDate;
                    if (!DateTime.TryParse((string)r["shootDate"], out shootDate))
                    {
                        return !hasStart && !hasEnd;
                    }
                    return (!hasStart || shootDate >= start) && (!hasEnd || shootDate <= end);
                })
                .OrderByDescending(r => (string)r["shootDate"])
                .ToList();
            int pageSize = Math.Max((int?)request["pageSize"] ?? 2000, 1);
            int currentPage = Math.Max((int?)request["currentPage"] ?? 1, 1);
            var answer = Answer(CODE_OK, null, new JArray(records.Skip((currentPage - 1) * pageSize).Take(pageSize)));
            answer["rows"] = records.Count;
            answer["pages"] = (records.Count + pageSize - 1) / pageSize;
            answer["currentPage"] = currentPage;
            answer["pageSize"] = pageSize;
            return answer;
        }

        private static void DownloadDaily(HttpListenerContext context, string root, List<string> ids)
        {
            var files = new List<string>();
            string dailyRoot = Path.Combine(root, "daily");
            foreach (var directory in Directory.Exists(dailyRoot) ? Directory.GetDirectories(dailyRoot) : new string[0])
            {
                foreach (var id in ids)
                {
                    string datFile = Path.Combine(directory, SafeName(id) + ".dat");
                    if (!File.Exists(datFile))
                    {
                        continue;
                    }
                    var record = JObject.Parse(File.ReadAllText(datFile));
                    files.Add(datFile);
                    files.AddRange(new[] { (string)record["irPath"], (string)record["dcPath"] }
                        .Where(n => !string.IsNullOrEmpty(n))
                        .Select(n => Path.Combine(directory, Path.GetFileName(n)))
                        .Where(File.Exists));
                }
            }
            WriteZip(context, files);
        }

        /// <summary>
        /// 上传预检查：0 云端已是此版本，1 云端的更新，2 云端没有或较旧（需上传）
        /// </summary>
        private static JObject CheckDaily(string root, JArray request)
        {
            string dailyRoot = Path.Combine(root, "daily");
            var saved = (Directory.Exists(dailyRoot) ? Directory.GetDirectories(dailyRoot) : new string[0])
                .SelectMany(d => DailyRecords(root, Path.GetFileName(d)))
                .GroupBy(r => (string)r["id"])
                .ToDictionary(g => g.Key, g => (long?)g.First()["updateTicks"]);
            var answer = new JArray();
            foreach (var item in request)
            {
                long ticks = (long?)item["updateTicks"] ?? 0;
                long? savedTicks;
                saved.TryGetValue((string)item["id"], out savedTicks);
                answer.Add(new JObject
                {
                    ["id"] = item["id"],
                    ["updateTicks"] = ticks,
                    ["savedUpdateTicks"] = savedTicks,
                    ["operation"] = savedTicks == ticks ? 0 : savedTicks > ticks ? 1 : 2
                });
            }
            return Answer(CODE_OK, null, answer);
        }

        /// <summary>
        /// 删除台账的日常点检记录；给了测点或记录ID时只删除相符的
        /// </summary>
        private static void DeleteDaily(string root, JObject request)
        {
            string directory = Path.Combine(root, "daily", SafeName((string)request["siteId"]));
            foreach (var record in DailyRecords(root, (string)request["siteId"]))
            {
                if ((!string.IsNullOrEmpty((string)request["pointId"]) && (string)record["pointId"] != (string)request["pointId"])
                    || (!string.IsNullOrEmpty((string)request["id"]) && (string)record["id"] != (string)request["id"]))
                {
                    continue;
                }
                foreach (var name in new[] { (string)record["id"] + ".dat", (string)record["irPath"], (string)record["dcPath"] })
                {
                    string file = string.IsNullOrEmpty(name) ? null : Path.Combine(directory, Path.GetFileName(name));
                    if (file != null && File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        /// <summary>
        /// 日常点检概览：有点检记录的台账，各测点与台账按缺陷等级计数
        /// </summary>
        private static JArray DailyOverview(string root)
        {
            var overview = new JArray();
            foreach (var file in LedgerFiles(root))
            {
                var ledger = ReadLedger(file);
                var records = DailyRecords(root, (string)ledger["id"]);
                if (records.Count == 0)
                {
                    continue;
                }
                var view = new JObject
                {
                    ["siteId"] = ledger["id"],
                    ["province"] = ledger["province"],
                    ["city"] = ledger["city"],
                    ["unit"] = ledger["unit"],
                    ["site"] = ledger["site"],
                    ["voltageGrade"] = ledger["voltageGrade"],
                    ["createDate"] = ledger["createDate"],
                    ["pointCount"] = ledger["pointCount"],
                    ["haveModelCount"] = ledger["haveModelCount"]
                };
                var points = new JArray();
                foreach (var point in ledger["testPoints"] as JArray ?? new JArray())
                {
                    var pointView = new JObject
                    {
                        ["pointId"] = point["id"],
                        ["siteId"] = ledger["id"],
                        ["bay"] = point["bay"],
                        ["bayVoltageGrade"] = point["bayVoltageGrade"],
                        ["equipment"] = point["equipment"],
                        ["equipmentNo"] = point["equipmentNo"],
                        ["equipmentVoltageGrade"] = point["equipmentVoltageGrade"],
                        ["part"] = point["part"],
                        ["phase"] = point["phase"],
                        ["sortNumber"] = point["sortNumber"]
                    };
                    var pointRecords = records.Where(r => (string)r["pointId"] == (string)point["id"]).ToList();
                    for (int level = 0; level < DEFECT_NAMES.Length; level++)
                    {
                        pointView[DEFECT_NAMES[level]] = pointRecords.Count(r => DefectLevel(r) == level);
                    }
                    points.Add(pointView);
                }
                for (int level = 0; level < DEFECT_NAMES.Length; level++)
                {
                    view[DEFECT_NAMES[level]] = records.Count(r => DefectLevel(r) == level);
                }
                view["points"] = points;
                overview.Add(view);
            }
            return overview;
        }

        #endregion

        #region 公用

        /// <summary>
        /// 点检记录的缺陷等级：各目标中最高的（用户判定优先于系统判定）
        /// </summary>
        private static int DefectLevel(JToken record)
        {
            var targets = record["itemROIs"] as JArray;
            if (targets == null || targets.Count == 0)
            {
                return 0;
            }
            return targets.Max(t => (int?)t["userDefectType"] > 0 ? (int)t["userDefectType"] : (int?)t["systemDefectType"] ?? 0);
        }

        private static JObject Answer(int code, string message, JToken data = null)
        {
            return new JObject { ["code"] = code, ["message"] = message ?? "", ["data"] = data };
        }

        private static JToken ReadJson(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                string body = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(body) ? new JObject() : JToken.Parse(body);
            }
        }

        /// <summary>
        /// 读取 multipart 请求中名为 partName 的 zip，解压（只取文件名）到临时目录并返回该目录
        /// </summary>
        private static string ReadUpload(HttpListenerContext context, string partName)
        {
            var content = new StreamContent(context.Request.InputStream);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(context.Request.ContentType);
            var multipart = content.ReadAsMultipartAsync().Result;
            var part = multipart.Contents.First(p => p.Headers.ContentDisposition?.Name?.Trim('"') == partName);
            string directory = Path.Combine(Path.GetTempPath(), "CloudServer_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            using (var zip = new ZipArchive(part.ReadAsStreamAsync().Result, ZipArchiveMode.Read))
            {
                foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0))
                {
                    entry.ExtractToFile(Path.Combine(directory, entry.Name), true);
                }
            }
            return directory;
        }

        private static void WriteJson(HttpListenerContext context, JObject answer)
        {
            context.Response.ContentType = "application/json; charset=utf-8";
            WriteBytes(context, Encoding.UTF8.GetBytes(answer.ToString(Formatting.None)));
        }

        private static void WriteBytes(HttpListenerContext context, byte[] bytes)
        {
            if (context.Response.ContentType == null)
            {
                context.Response.ContentType = "application/octet-stream";
            }
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 把文件（只取文件名，重名只取一次）打成 zip 发送
        /// </summary>
        private static void WriteZip(HttpListenerContext context, IEnumerable<string> files)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (var file in files.GroupBy(Path.GetFileName).Select(g => g.First()))
                    {
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                    }
                }
                context.Response.ContentType = "application/zip";
                WriteBytes(context, memory.ToArray());
            }
        }

        private static string SafeName(string name)
        {
            return Path.GetFileName(name ?? "");
        }

        private static void DeleteDirectory(string directory)
        {
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
        }

        private static long DirectorySize(string directory)
        {
            return Directory.GetFiles(directory, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
        }

        #endregion

        private class Session
        {
            public int ID;
            public string Domain;
            public string UserCode;
            public string Name;
            public string Client;
            public bool SuperAdmin;
            public DateTime Expire;
        }
    }
}
