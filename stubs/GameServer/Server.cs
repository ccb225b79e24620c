// Stand-in for the game's server, written for this project; not the real server. It answers
// FennoDorNetwork's calls from what it stores in memory: accounts and their saved data, mails,
// pictures, BI records, IAP users and verified transactions; and it serves an OTA version.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// The game server on 127.0.0.1. Every call is a POST with a JSON body and a JSON object answer;
    /// an error answers 4xx with {"error": "..."}. Calls made for a player carry the token that
    /// /v1/login gave as "authorization: bearer <token>"; a token replaced by a later login of the
    /// same account answers 401 "other_login".
    ///
    ///   /v1/login {client_id, facebook_id} -> {uid, token, server_time, new_user}
    ///   /v1/time -> {server_time};  /v1/config -> {config}
    ///   /v1/user/data/get -> {data_id, data, ver_map};  /v1/user/data/save {data, ver_map, data_id} -> {data_id}
    ///   /v1/user/briefs {id_type: USERID|FACEBOOKID, ids, fields} -> {users: {id: {uid, data: {field: value}}}}
    ///   /v1/mail/load -> {mails: [{_id, content, to, created_time}]};  /v1/mail/read {ids};  /v1/mail/send {to, content, expire_days} -> {ids}
    ///   /v1/picture/exist {name} -> {exist};  /v1/picture/upload (multipart, field "file") -> {name}
    ///   /v1/bi {any record}
    ///   /v1/iap/register {project, user_id, deploy_platform, device_id};  /v1/iap/verify_consumable and
    ///   /v1/iap/verify_subscription {transaction | transactionId, ...} -> {result: ok|failed, message, transaction, is_done}
    ///   GET /ota/<version>/android/<list or bundle>: the OTA version the config names (below)
    public class Server
    {
        class Account
        {
            public string Uid;
            public string FacebookId = string.Empty;
            public List<string> Devices = new List<string>();
            public string Token = string.Empty;
            public JsonNode Data;
            public JsonNode VerMap;
            public int DataId;
        }

        class MailRecord
        {
            public string Id;
            public string To;
            public JsonNode Content;
            public long CreatedTime;
            public long ExpireTime;
            public bool Read;
        }

        sealed class HttpError : Exception
        {
            public readonly int Status;

            public HttpError(int status, string message) : base(message)
            {
                Status = status;
            }
        }

        readonly object _lock = new object();
        readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, string> _uidByClient = new Dictionary<string, string>();
        readonly Dictionary<string, string> _uidByFacebook = new Dictionary<string, string>();
        readonly Dictionary<string, string> _uidByToken = new Dictionary<string, string>();
        readonly List<MailRecord> _mails = new List<MailRecord>();
        readonly Dictionary<string, byte[]> _pictures = new Dictionary<string, byte[]>();
        readonly List<string> _biRecords = new List<string>();
        readonly Dictionary<string, JsonObject> _iapUsers = new Dictionary<string, JsonObject>();
        readonly HashSet<string> _verifiedTransactions = new HashSet<string>();
        readonly JsonObject _config = new JsonObject
        {
            ["ota_version_android"] = OtaVersion,
            ["min_native_version_android"] = "11",
        };
        int _nextUid = 10001;
        int _nextMailId = 1;
        int _iapApprovals;
        HttpListener _listener;

        public string Url { get; private set; }

        /// Seconds added to the clock the server reports (tests move the server's day with it).
        public long TimeOffsetSeconds { get; set; }

        /// Listens on 127.0.0.1:port (0 takes a free port) and returns "http://127.0.0.1:<port>".
        public string Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 5)
                    {
                        throw;
                    }
                    continue;
                }
                _listener = listener;
                Url = "http://127.0.0.1:" + p;
                break;
            }
            HttpListener running = _listener;
            Task.Run(() => Serve(running));
            return Url;
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Stop();
                _listener.Close();
                _listener = null;
            }
        }

        // ---- calls for tests ----

        /// Sets a value of the config that /v1/config answers (e.g. force_update_version_android).
        public void SetConfig(string name, string value)
        {
            lock (_lock)
            {
                _config[name] = value;
            }
        }

        /// The next IAP verification answers ok; without this every verification is refused.
        public void ApproveNextIapVerification()
        {
            lock (_lock)
            {
                _iapApprovals++;
            }
        }

        /// The uid of the account a client id logged in as, or null.
        public string UidOfClient(string clientId)
        {
            lock (_lock)
            {
                string uid;
                return _uidByClient.TryGetValue(clientId, out uid) ? uid : null;
            }
        }

        /// The account's saved data as JSON text, or null.
        public string GetSavedData(string uid)
        {
            lock (_lock)
            {
                Account account;
                return _accounts.TryGetValue(uid, out account) && account.Data != null ? account.Data.ToJsonString() : null;
            }
        }

        // ---- serving ----

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            if (context.Request.Url.AbsolutePath.StartsWith("/ota/"))
            {
                ServeOta(context);
                return;
            }
            int status = 200;
            JsonObject answer;
            try
            {
                byte[] body;
                using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
                {
                    context.Request.InputStream.CopyTo(buffer);
                    body = buffer.ToArray();
                }
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                string auth = context.Request.Headers["authorization"];
                lock (_lock)
                {
                    answer = Route(path, auth, context.Request.ContentType, body);
                }
            }
            catch (HttpError e)
            {
                status = e.Status;
                answer = new JsonObject { ["error"] = e.Message };
            }
            catch (Exception e)
            {
                status = 400;
                answer = new JsonObject { ["error"] = e.Message };
            }

            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        JsonObject Route(string path, string auth, string contentType, byte[] body)
        {
            if (path == "/v1/picture/upload")
            {
                return UploadPicture(contentType, body);
            }

            JsonObject req = body.Length == 0 ? new JsonObject() : JsonNode.Parse(body) as JsonObject;
            if (req == null)
            {
                throw new HttpError(400, "body is not a JSON object");
            }
            switch (path)
            {
                case "/v1/login": return Login(req);
                case "/v1/time": return new JsonObject { ["server_time"] = Now() };
                case "/v1/config": return new JsonObject { ["config"] = _config.DeepClone() };
                case "/v1/user/data/get": return GetUserData(Authorize(auth));
                case "/v1/user/data/save": return SaveUserData(Authorize(auth), req);
                case "/v1/user/briefs": Authorize(auth); return UserBriefs(req);
                case "/v1/mail/load": return LoadMail(Authorize(auth));
                case "/v1/mail/read": return ReadMail(Authorize(auth), req);
                case "/v1/mail/send": return SendMail(Authorize(auth), req);
                case "/v1/picture/exist": return new JsonObject { ["exist"] = _pictures.ContainsKey(Str(req, "name")) };
                case "/v1/bi":
                    _biRecords.Add(req.ToJsonString());
                    return new JsonObject();
                case "/v1/iap/register": return RegisterIapUser(req);
                case "/v1/iap/verify_consumable":
                case "/v1/iap/verify_subscription":
                    return VerifyIap(req);
            }
            throw new HttpError(404, "no such call: " + path);
        }

        long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + TimeOffsetSeconds;
        }

        Account Authorize(string auth)
        {
            const string prefix = "bearer ";
            if (auth == null || !auth.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new HttpError(401, "not_logged_in");
            }
            string token = auth.Substring(prefix.Length).Trim();
            string uid;
            if (!_uidByToken.TryGetValue(token, out uid))
            {
                throw new HttpError(401, "not_logged_in");
            }
            Account account = _accounts[uid];
            if (account.Token != token)
            {
                throw new HttpError(401, "other_login");
            }
            return account;
        }

        static string Str(JsonObject obj, string key)
        {
            JsonNode node = obj[key];
            return node == null ? string.Empty : node.ToString();
        }

        static long Long(JsonObject obj, string key)
        {
            JsonNode node = obj[key];
            return node == null ? 0 : long.Parse(node.ToString());
        }

        static List<string> Strings(JsonObject obj, string key)
        {
            JsonArray arr = obj[key] as JsonArray;
            return arr == null ? new List<string>() : arr.Select(n => n == null ? string.Empty : n.ToString()).ToList();
        }

        // ---- accounts and saved data ----

        /// The account bound to the Facebook id, else the client id's account (which the Facebook id
        /// is then bound to, if it has none), else a new account.
        JsonObject Login(JsonObject req)
        {
            string clientId = Str(req, "client_id");
            string facebookId = Str(req, "facebook_id");
            if (clientId.Length == 0)
            {
                throw new HttpError(400, "client_id missing");
            }

            string uid = null;
            Account account = null;
            if (facebookId.Length > 0 && _uidByFacebook.TryGetValue(facebookId, out uid))
            {
                account = _accounts[uid];
            }
            else if (_uidByClient.TryGetValue(clientId, out uid) &&
                     (facebookId.Length == 0 || _accounts[uid].FacebookId.Length == 0))
            {
                account = _accounts[uid];
            }

            bool isNew = account == null;
            if (isNew)
            {
                account = new Account { Uid = (_nextUid++).ToString() };
                _accounts.Add(account.Uid, account);
            }
            if (facebookId.Length > 0 && account.FacebookId.Length == 0)
            {
                account.FacebookId = facebookId;
                _uidByFacebook[facebookId] = account.Uid;
            }
            if (!account.Devices.Contains(clientId))
            {
                account.Devices.Add(clientId);
            }
            _uidByClient[clientId] = account.Uid;

            account.Token = Guid.NewGuid().ToString("N");
            _uidByToken[account.Token] = account.Uid;

            return new JsonObject
            {
                ["uid"] = account.Uid,
                ["token"] = account.Token,
                ["server_time"] = Now(),
                ["new_user"] = isNew,
            };
        }

        JsonObject GetUserData(Account account)
        {
            return new JsonObject
            {
                ["data_id"] = account.DataId,
                ["data"] = account.Data == null ? null : account.Data.DeepClone(),
                ["ver_map"] = account.VerMap == null ? new JsonObject() : account.VerMap.DeepClone(),
            };
        }

        /// Stores the data as sent; its _facebookId, when set and not another account's, becomes
        /// this account's Facebook id.
        JsonObject SaveUserData(Account account, JsonObject req)
        {
            JsonObject data = req["data"] as JsonObject;
            if (data == null)
            {
                throw new HttpError(400, "data missing");
            }
            account.Data = data.DeepClone();
            account.VerMap = req["ver_map"] == null ? new JsonObject() : req["ver_map"].DeepClone();
            account.DataId++;

            string facebookId = Str(data, "_facebookId");
            string owner;
            if (facebookId.Length > 0 && account.FacebookId != facebookId &&
                (!_uidByFacebook.TryGetValue(facebookId, out owner) || owner == account.Uid))
            {
                if (account.FacebookId.Length > 0)
                {
                    _uidByFacebook.Remove(account.FacebookId);
                }
                account.FacebookId = facebookId;
                _uidByFacebook[facebookId] = account.Uid;
            }
            return new JsonObject { ["data_id"] = account.DataId };
        }

        /// Each brief answers under the id asked for; its fields are read from the saved data,
        /// a dotted field walking into nested objects. Ids without an account or saved data are left out.
        JsonObject UserBriefs(JsonObject req)
        {
            bool byFacebook = Str(req, "id_type") == "FACEBOOKID";
            List<string> fields = Strings(req, "fields");
            JsonObject users = new JsonObject();
            foreach (string id in Strings(req, "ids"))
            {
                string uid;
                if (byFacebook ? !_uidByFacebook.TryGetValue(id, out uid) : !_accounts.ContainsKey(uid = id))
                {
                    continue;
                }
                Account account = _accounts[uid];
                if (account.Data == null || users.ContainsKey(id))
                {
                    continue;
                }
                JsonObject data = new JsonObject();
                foreach (string field in fields)
                {
                    JsonNode node = account.Data;
                    foreach (string part in field.Split('.'))
                    {
                        JsonObject obj = node as JsonObject;
                        node = obj == null ? null : obj[part];
                    }
                    if (node != null)
                    {
                        data[field] = node.DeepClone();
                    }
                }
                users[id] = new JsonObject { ["uid"] = uid, ["data"] = data };
            }
            return new JsonObject { ["users"] = users };
        }

        // ---- mail ----

        JsonObject LoadMail(Account account)
        {
            long now = Now();
            JsonArray mails = new JsonArray();
            foreach (MailRecord mail in _mails)
            {
                if (mail.To == account.Uid && !mail.Read && (mail.ExpireTime == 0 || mail.ExpireTime > now))
                {
                    mails.Add(new JsonObject
                    {
                        ["_id"] = mail.Id,
                        ["content"] = mail.Content.DeepClone(),
                        ["to"] = mail.To,
                        ["created_time"] = mail.CreatedTime,
                    });
                }
            }
            return new JsonObject { ["mails"] = mails };
        }

        JsonObject ReadMail(Account account, JsonObject req)
        {
            HashSet<string> ids = new HashSet<string>(Strings(req, "ids"));
            foreach (MailRecord mail in _mails)
            {
                if (mail.To == account.Uid && ids.Contains(mail.Id))
                {
                    mail.Read = true;
                }
            }
            return new JsonObject();
        }

        /// One mail per known recipient uid; unknown uids get none.
        JsonObject SendMail(Account account, JsonObject req)
        {
            JsonNode content = req["content"];
            if (content == null)
            {
                throw new HttpError(400, "content missing");
            }
            long now = Now();
            long expireDays = Long(req, "expire_days");
            JsonArray ids = new JsonArray();
            foreach (string to in Strings(req, "to"))
            {
                if (!_accounts.ContainsKey(to))
                {
                    continue;
                }
                MailRecord mail = new MailRecord
                {
                    Id = "m" + (_nextMailId++),
                    To = to,
                    Content = content.DeepClone(),
                    CreatedTime = now,
                    ExpireTime = expireDays > 0 ? now + expireDays * 86400 : 0,
                };
                _mails.Add(mail);
                ids.Add(mail.Id);
            }
            return new JsonObject { ["ids"] = ids };
        }

        // ---- pictures ----

        /// A multipart/form-data body; the part named "file" is stored under its file name.
        JsonObject UploadPicture(string contentType, byte[] body)
        {
            int at = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                throw new HttpError(400, "not multipart");
            }
            byte[] boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(at + "boundary=".Length).Trim('"'));
            int pos = IndexOf(body, boundary, 0);
            while (pos >= 0)
            {
                int headerStart = pos + boundary.Length + 2;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
                if (headerEnd < 0)
                {
                    break;
                }
                int next = IndexOf(body, boundary, headerEnd);
                if (next < 0)
                {
                    break;
                }
                string headers = Encoding.UTF8.GetString(body, headerStart, headerEnd - headerStart);
                string name = HeaderParam(headers, "name");
                string fileName = HeaderParam(headers, "filename");
                if (name == "file" && !string.IsNullOrEmpty(fileName))
                {
                    int dataStart = headerEnd + 4;
                    int dataEnd = next - 2;
                    byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
                    Array.Copy(body, dataStart, data, 0, data.Length);
                    _pictures[fileName] = data;
                    return new JsonObject { ["name"] = fileName };
                }
                pos = next;
            }
            throw new HttpError(400, "no file part");
        }

        static string HeaderParam(string headers, string key)
        {
            string marker = " " + key + "=\"";
            int at = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                marker = ";" + key + "=\"";
                at = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            }
            if (at < 0)
            {
                return null;
            }
            int start = at + marker.Length;
            int end = headers.IndexOf('"', start);
            return end < 0 ? null : headers.Substring(start, end - start);
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = Math.Max(0, from); i <= data.Length - pattern.Length; i++)
            {
                int k = 0;
                while (k < pattern.Length && data[i + k] == pattern[k])
                {
                    k++;
                }
                if (k == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        // ---- OTA ----

        /// One version above the one the game ships (its list's Version).
        const string OtaVersion = "67";
        Dictionary<string, byte[]> _otaFiles;

        void ServeOta(HttpListenerContext context)
        {
            byte[] file = null;
            string prefix = "/ota/" + OtaVersion + "/android/";
            string path = context.Request.Url.AbsolutePath;
            lock (_lock)
            {
                if (path.StartsWith(prefix))
                {
                    _otaFiles = _otaFiles ?? MakeOta();
                    _otaFiles.TryGetValue(path.Substring(prefix.Length), out file);
                }
            }
            try
            {
                context.Response.StatusCode = file == null ? 404 : 200;
                if (file != null)
                {
                    context.Response.ContentLength64 = file.Length;
                    context.Response.OutputStream.Write(file, 0, file.Length);
                }
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        /// The OTA version made from the one the game ships beside this program: the shipped list's
        /// bundles as they are, the table bundle holding the string table with one changed row,
        /// and the music bundle (the game ships none), in the game's list and bundle formats.
        static Dictionary<string, byte[]> MakeOta()
        {
            string dir = AppContext.BaseDirectory;
            JsonObject list = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "StreamingAssets", "ota", "list"))).AsObject();
            JsonArray strings = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "Resources", "Tables", "0", "string_0.json"))).AsArray();
            foreach (JsonNode row in strings)
            {
                if (row["id"].ToString() == "TID_HOUSE_1_DESC")
                {
                    row["en"] = "A small cottage by the sea, freshly painted for the summer.";
                }
            }
            JsonSerializerOptions relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            AddBundle(files, list, "table", "assets/resources/tables/0/string_0.json", Encoding.UTF8.GetBytes(strings.ToJsonString(relaxed)));
            AddBundle(files, list, "music", "assets/resources/music/music_house_bg_1.mp3", new byte[0]);
            list["Version"] = int.Parse(OtaVersion);
            files["list"] = Encoding.UTF8.GetBytes(list.ToJsonString());
            return files;
        }

        /// A bundle is a zip of its assets under their asset paths; the list names it with its
        /// length, a hash of its bytes and its assets.
        static void AddBundle(Dictionary<string, byte[]> files, JsonObject list, string name, string asset, byte[] content)
        {
            byte[] zip;
            using (MemoryStream m = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(m, ZipArchiveMode.Create, true))
                using (Stream s = archive.CreateEntry(asset).Open())
                {
                    s.Write(content, 0, content.Length);
                }
                zip = m.ToArray();
            }
            files[name] = zip;
            list["AssetBundles"].AsArray().Add(new JsonObject
            {
                ["Name"] = name,
                ["Hash"] = Convert.ToHexString(MD5.HashData(zip)).ToLowerInvariant(),
                ["Length"] = zip.Length,
                ["Assets"] = new JsonArray(new JsonObject { ["Name"] = asset }),
            });
        }

        // ---- iap ----

        JsonObject RegisterIapUser(JsonObject req)
        {
            string userId = Str(req, "user_id");
            if (userId.Length == 0)
            {
                throw new HttpError(400, "user_id missing");
            }
            _iapUsers[userId] = (JsonObject)req.DeepClone();
            return new JsonObject();
        }

        /// Refuses unless a test approved this verification; a transaction approved once stays ok.
        JsonObject VerifyIap(JsonObject req)
        {
            JsonObject transaction = req["transaction"] as JsonObject;
            string transactionId = transaction != null ? Str(transaction, "transactionId") : Str(req, "transactionId");
            bool setDone = req["set_done"] != null && req["set_done"].GetValue<bool>();

            string result;
            string message;
            if (transactionId.Length > 0 && _verifiedTransactions.Contains(transactionId))
            {
                result = "ok";
                message = "already verified";
            }
            else if (_iapApprovals > 0 && transactionId.Length > 0)
            {
                _iapApprovals--;
                _verifiedTransactions.Add(transactionId);
                result = "ok";
                message = "ok";
            }
            else
            {
                result = "failed";
                message = "receipt not valid";
            }
            return new JsonObject
            {
                ["result"] = result,
                ["message"] = message,
                ["transaction"] = transaction == null ? new JsonObject { ["transactionId"] = transactionId } : transaction.DeepClone(),
                ["is_done"] = result == "ok" && setDone,
            };
        }
    }
}
