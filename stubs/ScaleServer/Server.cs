// Stand-in for the ProjectBalance31 back-end server (ScaleServer, see README): answers the paths that
// HTTP/ServerManager.cs posts to, on http://127.0.0.1:PORT/, keeping its data in a Store. Payments are not made: closing
// an order only marks it closed in the store.
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ScaleServer
{
    public class Server
    {
        private static readonly Type[] Tables = { typeof(CorpItem), typeof(UserInfo), typeof(DeviceItemWithCorpInfo), typeof(DeviceInfoLocal),
            typeof(DeviceInfoMeterage), typeof(DeviceInfoRun), typeof(RecordItem), typeof(VenderItem), typeof(MaterialItem), typeof(PayAccount),
            typeof(CashDevice), typeof(PayHistoryItem), typeof(FileUpload) };
        private static readonly string[] GroupColumns = { "Device_Info", "goods", "customer" };

        private readonly HttpListener listener = new HttpListener();
        private readonly Store store;
        private readonly string filesDir;
        private readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();
        private readonly Dictionary<string, Func<string, object>> routes = new Dictionary<string, Func<string, object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A new (or empty) data file gets the tables and the seed file's rows; seedFile defaults to seed.json beside the program.
        /// </summary>
        public Server(int port, string dataFile, string seedFile = null)
        {
            bool fresh = !File.Exists(dataFile) || new FileInfo(dataFile).Length == 0;
            store = new Store(dataFile);
            filesDir = Path.GetFullPath(dataFile) + ".files";
            foreach (var t in Tables) store.CreateTable(t, t == typeof(UserInfo) ? "\"LoginPwd\" TEXT" : null);
            seedFile = seedFile ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json");
            if (fresh && File.Exists(seedFile)) LoadSeed(seedFile);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            AddRoutes();
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    // a write fails when the client has gone or the server was stopped meanwhile
                    ThreadPool.QueueUserWorkItem(_ => { try { Serve(ctx); } catch (Exception) { } });
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
            lock (store) store.Dispose();
        }

        /// <summary>
        /// Seed: an object whose keys are Entity type names and values arrays of that type; a user's LoginPwd is kept too.
        /// </summary>
        private void LoadSeed(string seedFile)
        {
            foreach (var table in JObject.Parse(File.ReadAllText(seedFile)).Properties())
            {
                Type t = typeof(UserInfo).Assembly.GetType("Entity." + table.Name, true);
                var insert = typeof(Store).GetMethod("Insert").MakeGenericMethod(t);
                foreach (JObject row in table.Value)
                {
                    insert.Invoke(store, new[] { row.ToObject(t) });
                    if (row["LoginPwd"] != null)
                        store.Exec("UPDATE \"UserInfo\" SET \"LoginPwd\"=@p0 WHERE \"UserCode\"=@p1", (string)row["LoginPwd"], (string)row["UserCode"]);
                }
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            string body, path = ctx.Request.Url.AbsolutePath;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            Func<string, object> route;
            object result;
            if (ctx.Request.HttpMethod != "POST" || !routes.TryGetValue(path, out route))
            {
                ctx.Response.StatusCode = 404;
                result = Fail("Unknown path: " + path);
            }
            else if (!path.Equals("/api/Account/Token", StringComparison.OrdinalIgnoreCase) && !IsLoggedIn(ctx.Request.Headers["Authorization"]))
                result = Fail("Not logged in: the request has no valid token");
            else
            {
                try
                {
                    lock (store) result = route(body);
                }
                catch (Exception ex)
                {
                    result = Fail((ex.InnerException ?? ex).Message);
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private bool IsLoggedIn(string authorization)
        {
            return authorization != null && authorization.StartsWith("Bearer ") && tokens.ContainsKey(authorization.Substring(7));
        }

        private static RespnsBase<object> Ok(object data = null)
        {
            return new RespnsBase<object> { Success = true, Data = data };
        }

        private static RespnsBase<object> Fail(string message)
        {
            return new RespnsBase<object> { Success = false, Message = message };
        }

        private static Exception Refuse(string message)
        {
            return new InvalidOperationException(message);
        }

        private void On<TReq>(string path, Func<TReq, object> handler) where TReq : class
        {
            routes.Add(path, body => handler(JsonConvert.DeserializeObject<TReq>(body) ?? throw Refuse("Empty request")));
        }

        /// <summary>
        /// GetItemsBySQL paths: the rows of table T that the client's WHERE fragment selects.
        /// </summary>
        private void OnQuery<T>(string path) where T : new()
        {
            On<RequestSQLBase>(path, req => Ok(store.Select<T>(req.SQL)));
        }

        private List<T> Page<T>(RequestWithPage req) where T : new()
        {
            return req.PageSize > 0
                ? store.Select<T>(req.SQL, " LIMIT @p0 OFFSET @p1", req.PageSize, (Math.Max(req.PageNumber, 1) - 1) * req.PageSize)
                : store.Select<T>(req.SQL);
        }

        private T Get<T>(string column, object value, string what) where T : new()
        {
            T item = store.Find<T>(column, value);
            if (item == null) throw Refuse(what + " not found: " + value);
            return item;
        }

        private void Change<T>(T item, List<string> changeList) where T : new()
        {
            if (store.Update(item, changeList) == 0) throw Refuse(typeof(T).Name + " not found: " + typeof(T).GetProperty("RID").GetValue(item));
        }

        private object DeleteRids<T>(IEnumerable<string> rids)
        {
            int n = (rids ?? new string[0]).Sum(rid => store.Delete<T>("RID", rid));
            return n == 0 ? Fail("Nothing deleted: no such " + typeof(T).Name) : Ok(n);
        }

        private void AddRoutes()
        {
            // Account
            On<RequestLogin>("/api/Account/Token", req =>
            {
                if (Convert.ToInt64(store.Scalar("SELECT COUNT(*) FROM \"UserInfo\" WHERE \"UserCode\"=@p0 AND \"LoginPwd\"=@p1 AND \"IsActive\"=1",
                    req.UserCode, req.LoginPwd ?? "")) == 0)
                    return Fail("Wrong user code or password");
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = req.UserCode;
                return new RespnsBase<string> { Success = true, Data = token };
            });
            OnQuery<UserInfo>("/api/Account/GetItemsBySQL");
            On<UserInfoSet>("/api/Account/UpdateItem", req =>
            {
                Change<UserInfo>(req, req.ChangeList);
                return Ok(store.Find<UserInfo>("RID", req.RID));
            });
            On<UserChangePSW>("/api/Account/ChangeLoginPwd", req =>
            {
                if (store.Exec("UPDATE \"UserInfo\" SET \"LoginPwd\"=@p0 WHERE \"UserCode\"=@p1 AND \"LoginPwd\"=@p2", req.NewLoginPwd, req.UserCode, req.LoginPwd ?? "") == 0)
                    return Fail("Wrong user code or old password");
                return Ok();
            });
            On<UserInfoAdd>("/api/User/AddItem", req =>
            {
                if (string.IsNullOrWhiteSpace(req.UserCode)) return Fail("User code is empty");
                if (store.Find<UserInfo>("UserCode", req.UserCode) != null) return Fail("User code already exists: " + req.UserCode);
                CorpItem corp = Get<CorpItem>("RID", req.CorpRID, "Company");
                // a new user has no rights, and the user code as first password
                var user = store.Insert(new UserInfo { UserCode = req.UserCode, UserNameCn = req.UserNameCn, CorpRID = corp.RID, CorpKey = corp.CorpKey, IsActive = req.IsActive, Permissions = "0000000000" });
                store.Exec("UPDATE \"UserInfo\" SET \"LoginPwd\"=@p0 WHERE \"RID\"=@p1", req.UserCode, user.RID);
                return Ok(user);
            });
            On<DeleteItemByKey>("/api/User/DeleteItem", req => store.Delete<UserInfo>("RID", req.Key) == 0 ? Fail("User not found: " + req.Key) : Ok());

            // Companies and their devices
            OnQuery<CorpItem>("/api/Corp/GetItemsBySQL");
            On<CorpItemSet>("/api/Corp/AddItem", req =>
            {
                if (string.IsNullOrWhiteSpace(req.CorpNameCn)) return Fail("Company name is empty");
                if (!string.IsNullOrEmpty(req.ParentRID)) Get<CorpItem>("RID", req.ParentRID, "Parent company");
                string rid = Guid.NewGuid().ToString("N");
                return Ok(store.Insert(new CorpItem { RID = rid, ParentRID = req.ParentRID, CorpKey = rid.Substring(0, 8), CorpNameCn = req.CorpNameCn }));
            });
            On<DeleteItemByKey>("/api/Corp/DeleteItem", req =>
            {
                Get<CorpItem>("RID", req.Key, "Company");
                if (store.Find<CorpItem>("ParentRID", req.Key) != null || store.Find<UserInfo>("CorpRID", req.Key) != null || store.Find<DeviceItemWithCorpInfo>("CorpRID", req.Key) != null)
                    return Fail("The company still has companies, users or devices");
                store.Delete<CorpItem>("RID", req.Key);
                return Ok();
            });
            OnQuery<DeviceItemWithCorpInfo>("/api/Corp_Device/GetItemsBySQL");
            On<RequestCorpDeviceUpdate>("/api/Corp_Device/UpdateItem", req =>
            {
                CorpItem corp = Get<CorpItem>("RID", req.CorpRID, "Company");
                req.CorpKey = corp.CorpKey;
                var changes = req.ChangeList == null ? null : req.ChangeList.Contains("CorpRID") ? req.ChangeList.Concat(new[] { "CorpKey" }).ToList() : req.ChangeList;
                Change<DeviceItemWithCorpInfo>(req, changes);
                var device = store.Find<DeviceItemWithCorpInfo>("RID", req.RID);
                store.Exec("UPDATE \"DeviceInfoLocal\" SET \"CorpKey\"=@p0, \"CorpCode\"=@p0, \"CorpNameCn\"=@p1 WHERE \"Device_Info\"=@p2", corp.CorpKey, corp.CorpNameCn, device.Device_Info);
                return Ok(device);
            });
            On<RequestDeviceInfo>("/api/SyncLocal/ClearItem", req =>
            {
                int n = store.Delete<DeviceItemWithCorpInfo>("Device_Info", req.Device_Info) + store.Delete<DeviceInfoLocal>("Device_Info", req.Device_Info)
                    + store.Delete<DeviceInfoMeterage>("Device_Info", req.Device_Info) + store.Delete<DeviceInfoRun>("Device_Info", req.Device_Info)
                    + store.Delete<CashDevice>("Device_Info", req.Device_Info);
                return n == 0 ? Fail("Device not found: " + req.Device_Info) : Ok();
            });

            // Device settings; a run change (KTare, SetZero) is stored for the scale to pick up
            On<RequestWithPage>("/api/SyncLocal/GetPageItemsBySQL", req => new RespnsSyncLocalItems<List<DeviceInfoLocal>> { Success = true, Data = Page<DeviceInfoLocal>(req) });
            OnQuery<DeviceInfoMeterage>("/api/SyncMeterage/GetItemsBySQL");
            OnQuery<DeviceInfoRun>("/api/SyncRun/GetItemsBySQL");
            On<RequestSetSyncLocal>("/api/SyncLocal/UpdateItems", req => { foreach (var i in req.ExtendList) Change<DeviceInfoLocal>(i, i.ChangeList); return Ok(); });
            On<RequestSetSyncMeterage>("/api/SyncMeterage/UpdateItems", req => { foreach (var i in req.ExtendList) Change<DeviceInfoMeterage>(i, i.ChangeList); return Ok(); });
            On<RequestSetSyncRun>("/api/SyncRun/UpdateItems", req => { foreach (var i in req.ExtendList) Change<DeviceInfoRun>(i, i.ChangeList); return Ok(); });

            // Weighing records
            OnQuery<RecordItem>("/api/Record/GetItemsBySQL");
            On<RequestGetChartData>("/api/Record/GetRecordGroupsBySQL", req =>
            {
                if (req.GroupBy < 0 || req.GroupBy >= GroupColumns.Length) return Fail("Unknown GroupBy: " + req.GroupBy);
                string col = "t.\"" + GroupColumns[req.GroupBy] + "\"";
                return Ok(store.Read<ChartingItem>("SELECT " + col + " AS Name, SUM(t.\"NetWeight\") AS NetWeight, SUM(t.\"Amount\") AS Amount FROM \"RecordItem\" t" +
                    (string.IsNullOrWhiteSpace(req.SQL) ? "" : " WHERE " + req.SQL) + " GROUP BY " + col + " ORDER BY " + col));
            });
            On<RecordItem>("/api/Record/InsertRecord", req =>
            {
                req.RID = null;
                return Ok(store.Insert(req));
            });
            On<RequestRecordItemUpdate>("/api/Record/UpdateItem", req =>
            {
                Change<RecordItem>(req, null);
                return Ok(store.Find<RecordItem>("RID", req.RID));
            });
            On<RequestRecordItemDelete>("/api/Record/DeleteItems", req => DeleteRids<RecordItem>(req.ExtendList?.Select(i => i.RID)));
            OnQuery<VenderItem>("/api/Vender/GetItemsBySQL");
            OnQuery<MaterialItem>("/api/Material/GetItemsBySQL");

            // Payment accounts, cash devices, payments
            On<RequestWithPage>("/api/CashSetting/GetPageItemsBySQL", req => Ok(Page<PayAccount>(req)));
            On<PayAccount>("/api/CashSetting/AddItem", req =>
            {
                req.RID = null;
                req.SettingCode = (Convert.ToInt64(store.Scalar("SELECT IFNULL(MAX(CAST(\"SettingCode\" AS INTEGER)), 1000) FROM \"PayAccount\"")) + 1).ToString();
                return Ok(store.Insert(req));
            });
            On<PayAccountSet>("/api/CashSetting/UpdateItem", req =>
            {
                Change<PayAccount>(req, req.ChangeList);
                return Ok(store.Find<PayAccount>("RID", req.RID));
            });
            On<RequestCashSettingDelete>("/api/CashSetting/DeleteItems", req => DeleteRids<PayAccount>(req.ExtendList?.Select(i => i.RID)));
            OnQuery<CashDevice>("/api/CashDevice/GetItemsBySQL");
            On<RequestCashDeviceAdd>("/api/CashDevice/AddItem", req =>
                Ok(store.Insert(CheckCashDevice(new CashDevice { SettingCode = req.SettingRID, Device_Info = req.Device_Info, Remark = req.Remark }))));
            On<RequestCashDeviceUpdate>("/api/CashDevice/UpdateItem", req =>
            {
                req.SettingCode = req.SettingRID;
                Change<CashDevice>(CheckCashDevice(req), new List<string> { "SettingCode", "Device_Info", "Remark" });
                return Ok(store.Find<CashDevice>("RID", req.RID));
            });
            On<RequestCashDeviceDelete>("/api/CashDevice/DeleteItems", req => DeleteRids<CashDevice>(req.ExtendList?.Select(i => i.RID)));
            OnQuery<PayHistoryItem>("/api/Payment/GetItemsBySQL");
            On<RequestCloseOrder>("/api/OnlinePay/Wechat/closeorder", req => { CloseOrder(req, 1); return Ok(new OrderCloseByWechat()); });
            On<RequestCloseOrder>("/api/OnlinePay/Alipay/close", req => { CloseOrder(req, 2); return Ok(new OrderCloseByAlipay()); });

            // Firmware files: chunks are appended, the finish step checks length and MD5
            On<FileUpload>("/api/FileExtend/UploadFile", req =>
            {
                string docPath = @"_Upload\" + req.FromBill + @"\" + req.FromHRID + @"\" + req.DocPath + (string.IsNullOrWhiteSpace(req.DocExt) ? "" : "." + req.DocExt);
                string file = StoredFile(docPath);
                byte[] block = Convert.FromBase64String(req.Blocks ?? "");
                if (req.IsFirst)
                {
                    store.Delete<FileUpload>("DocPath", docPath);
                    store.Insert(new FileUpload { DocName = req.DocName, DocExt = req.DocExt, DocPath = docPath, DocLength = req.DocLength, FromBill = req.FromBill, FromHRID = req.FromHRID, MD5Code = req.MD5Code, Remark = req.Remark });
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, block);
                }
                else
                {
                    Get<FileUpload>("DocPath", docPath, "Upload (no first chunk)");
                    using (var fs = new FileStream(file, FileMode.Append)) fs.Write(block, 0, block.Length);
                }
                return Ok();
            });
            On<FileUpload>("/api/FileExtend/AddItem", req =>
            {
                FileUpload upload = Get<FileUpload>("DocPath", req.DocPath, "Upload");
                byte[] data = File.ReadAllBytes(StoredFile(req.DocPath));
                string md5 = string.IsNullOrEmpty(req.MD5Code) ? upload.MD5Code : req.MD5Code;
                if (data.Length != upload.DocLength) return Fail("File length " + data.Length + " is not " + upload.DocLength);
                using (var hash = MD5.Create())
                    if (!string.Equals(BitConverter.ToString(hash.ComputeHash(data)).Replace("-", ""), md5, StringComparison.OrdinalIgnoreCase))
                        return Fail("MD5 does not match the stored file");
                return Ok(new FileUploadRes { RID = upload.RID });
            });
        }

        private CashDevice CheckCashDevice(CashDevice item)
        {
            Get<PayAccount>("SettingCode", item.SettingCode, "Payment account");
            Get<DeviceItemWithCorpInfo>("Device_Info", item.Device_Info, "Device");
            return item;
        }

        private void CloseOrder(RequestCloseOrder req, int payType)
        {
            var order = store.Select<PayHistoryItem>("t.\"out_trade_no\"=@p0 AND t.\"Device_Info\"=@p1 AND t.\"PayType\"=@p2", "", req.out_trade_no, req.device_info, payType).FirstOrDefault();
            if (order == null) throw Refuse("Order not found: " + req.out_trade_no);
            if (order.Closed) throw Refuse("Order already closed: " + req.out_trade_no);
            store.Exec("UPDATE \"PayHistoryItem\" SET \"Closed\"=1 WHERE \"out_trade_no\"=@p0", req.out_trade_no);
        }

        private string StoredFile(string docPath)
        {
            if (string.IsNullOrEmpty(docPath) || docPath.Contains("..")) throw Refuse("Bad file path: " + docPath);
            return Path.Combine(filesDir, docPath.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}
