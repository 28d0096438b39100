/*
 * Runs the ServerManager client against an in-process ScaleServer.Server that uses a free port and
 * a temporary database file, shared by every test in the class through ServerFixture. The fixture
 * logs in once as admin, so the shared manager carries a session for all later calls. Tests read
 * seeded devices, records, companies, pay accounts and payments, change them through the same
 * endpoints the application uses, and read them back. All tests share one database, so a test must
 * not rely on rows that another test changes or deletes. Data unwraps a response and fails with
 * the server's message when Success is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CommonUtility;
using Entity;
using ProjectBalance31.HTTP;
using ProjectBalance31.Models;
using ProjectBalance31.ViewModels;
using Xunit;

namespace ProjectBalance31.Tests
{
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Every request in these tests passes this key.
        /// </summary>
        public const string Key = "YOUR_SERVER_KEY";
        public readonly IServerManager Server = new ServerManager(3);
        public readonly string Url;
        /// <summary>
        /// GetTempFileName creates an empty file whose path the server is given as its database;
        /// Dispose removes it together with a ".files" directory next to it if one exists.
        /// </summary>
        private readonly string db = Path.GetTempFileName();
        private readonly ScaleServer.Server stand;

        public ServerFixture()
        {
            int port = CommonUtilityTests.FreeTcpPort();
            stand = new ScaleServer.Server(port, db);
            stand.Start();
            Url = "http://127.0.0.1:" + port;
            // This login stores the admin session in Server, which the tests reuse; without a
            // login, calls are refused, as the wrong-password case shows.
            Assert.True(ServerJobTests.Login(Server, Url, "admin", "admin123").Success);
        }

        public void Dispose()
        {
            stand.Stop();
            File.Delete(db);
            if (Directory.Exists(db + ".files")) Directory.Delete(db + ".files", true);
        }
    }

    public class ServerJobTests : IClassFixture<ServerFixture>
    {
        private const string Key = ServerFixture.Key;
        private readonly IServerManager S;
        private readonly string Url;

        /// <summary>
        /// xUnit passes the same fixture to every test instance of the class, so all tests share
        /// one server and one session.
        /// </summary>
        public ServerJobTests(ServerFixture f)
        {
            S = f.Server;
            Url = f.Url;
        }

        /// <summary>
        /// Declared internal static so the fixture can call it before any test instance exists.
        /// </summary>
        internal static RespnsBase<string> Login(IServerManager s, string url, string user, string pwd)
        {
            return s.PostLogin(new RequestLogin() { UserCode = user, LoginPwd = pwd }, url, 5, Key);
        }

        /// <summary>
        /// res.Message is passed as the assert message so a failing call shows the server's reason.
        /// </summary>
        private static T Data<T>(RespnsBase<T> res)
        {
            Assert.True(res.Success, res.Message);
            return res.Data;
        }

        [Fact]
        public void LoginGivesUserAndPermissionsAndRefusesWrongPassword()
        {
            // A separate manager with its own login, so the shared admin session is left as it is.
            IServerManager s = new ServerManager(3);
            Assert.True(Login(s, Url, "clerk", "clerk123").Success);
            // Any single quote in the user code is doubled so the value stays inside the SQL
            // string literal.
            UserInfo user = Data(s.PostGetUserInfo(new RequestSQLBase() { SQL = string.Format("t.UserCode='{0}'", "clerk".Replace("'", "''")) }, Url, 5, Key)).Single();
            // Permissions arrives as the ten-character flag string that ProgramTests converts.
            PermissionSets p = EntryPoint.GetPermissionsFromRtnString(user.Permissions);
            Assert.True(p.Enable_RecordAndChartsSelect && p.Enable_Modify_Record);
            Assert.False(p.Enable_AccountManage);

            IServerManager other = new ServerManager(3);
            Assert.False(Login(other, Url, "clerk", "wrong").Success);
            // After a failed login this manager has no session, so its next query is refused as
            // well.
            Assert.False(other.PostGetUserInfo(new RequestSQLBase() { SQL = "t.IsActive=1" }, Url, 5, Key).Success);
        }

        [Fact]
        public void UsersAreListedUnderTheirCompany()
        {
            // Users point to their company by CorpKey rather than RID, so the key of the seeded
            // corp-east row is looked up first.
            string east = Data(S.PostGetCorps(new RequestSQLBase() { SQL = string.Empty }, Url, 5, Key)).Single(c => c.RID == "corp-east").CorpKey;
            List<UserInfo> users = Data(S.PostGetUserInfo(new RequestSQLBase() { SQL = "t.IsActive=1" }, Url, 5, Key));
            Assert.Equal(new[] { "clerk" }, users.Where(u => u.CorpKey == east).Select(u => u.UserCode));
        }

        [Fact]
        public void DeviceSettingsAreReadForOneDevice()
        {
            string sql = string.Format("t.Device_Info='{0}'", "A1");
            // Local items are read in pages; PageSize 20 is well above the one row expected.
            DeviceInfoLocal local = S.PostGetSyncLocalItems(new RequestWithPage { SQL = sql, PageNumber = 1, PageSize = 20 }, Url, 5, Key).Data.Single();
            // Comparing object arrays checks several fields in one assert; NetWeight must match as
            // the float 1.25f.
            Assert.Equal(new object[] { "local-A1", 1.25f, true }, new object[] { local.RID, local.NetWeight, local.IsOnline });
            Assert.Equal(201350, Data(S.PostGetSyncMeterageItems(new RequestSQLBase { SQL = sql }, Url, 5, Key)).Single().ADCode);
            Assert.Equal("run-A1", Data(S.PostGetSyncRunItems(new RequestSQLBase { SQL = sql }, Url, 5, Key)).Single().RID);
        }

        [Fact]
        public void WriteChangesOnlyTheKeysInTheChangeList()
        {
            var sql = new RequestSQLBase { SQL = string.Format("t.Device_Info='{0}'", "A2") };
            // CopyEx turns the read item into a set item that carries a ChangeList.
            var meter = CopyHelper.CopyEx<DeviceInfoMeterageSet, DeviceInfoMeterage>(Data(S.PostGetSyncMeterageItems(sql, Url, 5, Key)).Single());
            meter.Point = 3; meter.Division = 5; meter.Unit = 1;
            // Unit is changed locally but left out of ChangeList, so the server keeps its stored
            // 0.
            meter.ChangeList = new List<string> { "Point", "Division" };
            Data(S.PostSetSyncMeterageItems(new RequestSetSyncMeterage() { ExtendList = new List<DeviceInfoMeterageSet>() { meter } }, Url, 5, Key));
            DeviceInfoMeterage m = Data(S.PostGetSyncMeterageItems(sql, Url, 5, Key)).Single();
            Assert.Equal(new[] { 3, 5, 0 }, new[] { m.Point, m.Division, m.Unit });

            var page = new RequestWithPage { SQL = sql.SQL, PageNumber = 1, PageSize = 20 };
            var local = CopyHelper.CopyEx<DeviceInfoLocalSet, DeviceInfoLocal>(S.PostGetSyncLocalItems(page, Url, 5, Key).Data.Single());
            // A31Description is edited but not listed, so it keeps its seeded value.
            local.Brightness = 8; local.PrintCompanyName = "East Counter"; local.A31Description = "edited";
            local.ChangeList = new List<string> { "Brightness", "PrintCompanyName" };
            Data(S.PostSetSyncLocalItems(new RequestSetSyncLocal() { ExtendList = new List<DeviceInfoLocalSet>() { local } }, Url, 5, Key));
            DeviceInfoLocal l = S.PostGetSyncLocalItems(page, Url, 5, Key).Data.Single();
            Assert.Equal(new object[] { 8, "East Counter", "Counter scale 2" }, new object[] { l.Brightness, l.PrintCompanyName, l.A31Description });
        }

        [Fact]
        public void TareAndSetZeroCommandsSetTheirRunFlag()
        {
            var sql = new RequestSQLBase { SQL = string.Format("t.Device_Info='{0}'", "A1") };
            // Only KTare is listed, so the run row's SetZero stays false until the next request
            // sets it.
            Data(S.PostSetSyncRunItems(new RequestSetSyncRun { ExtendList = new List<DeviceInfoRunSet> { new DeviceInfoRunSet { ChangeList = new List<string> { "KTare" }, RID = "run-A1", KTare = true } } }, Url, 5, Key));
            DeviceInfoRun run = Data(S.PostGetSyncRunItems(sql, Url, 5, Key)).Single();
            Assert.True(run.KTare);
            Assert.False(run.SetZero);
            Data(S.PostSetSyncRunItems(new RequestSetSyncRun { ExtendList = new List<DeviceInfoRunSet> { new DeviceInfoRunSet { ChangeList = new List<string> { "SetZero" }, RID = "run-A1", SetZero = true } } }, Url, 5, Key));
            Assert.True(Data(S.PostGetSyncRunItems(sql, Url, 5, Key)).Single().SetZero);
        }

        [Fact]
        public void RecordsAreQueriedByTimeRangeTypeAndGoods()
        {
            // Timestamps are formatted as yyyy-MM-dd HH:mm:ss to match the form of the timeStart
            // values in the where clause; the range spans two whole days.
            string sqlWhere = string.Format("t.timeStart>='{0}' and t.timeStart<='{1}'", new DateTime(2025, 3, 10).ToString("yyyy-MM-dd HH:mm:ss"), new DateTime(2025, 3, 11, 23, 59, 59).ToString("yyyy-MM-dd HH:mm:ss"));
            sqlWhere += " and t.RecordType=" + 1;
            sqlWhere += string.Format(" and t.goods='{0}'", "apple");
            List<RecordItem> rows = Data(S.PostGetRecordData(new RequestSQLBase() { SQL = sqlWhere }, Url, 5, Key));
            // RIDs are sorted so the assert does not depend on the order the server returns.
            Assert.Equal(new[] { "rec-01", "rec-07", "rec-10" }, rows.Select(r => r.RID).OrderBy(r => r));
        }

        [Fact]
        public void RecordIsInsertedUpdatedAndDeleted()
        {
            // RecordType_Edit 1 becomes RecordType 2 two lines below, and timeStart is the day
            // plus DtHourStart 9, giving 09:00:00.
            var edit = new RecordItem { Device_Info = "A1", goods = "pear", customer = "Li", NetWeight = 2.5f, unitprice = 4f, Amount = 10f, DtDayStart = new DateTime(2030, 1, 2), DtHourStart = 9, RecordType_Edit = 1 };
            edit.timeStart = edit.DtDayStart.AddHours(edit.DtHourStart).ToString("yyyy-MM-dd HH:mm:ss");
            edit.timeEnd = edit.timeStart;
            edit.RecordType = edit.RecordType_Edit + 1;
            string rid = Data(S.PostRecordItemAdd(edit, Url, 5, Key)).RID;
            // This day holds no seeded records, so the single row found is the one just inserted.
            var day = new RequestSQLBase() { SQL = string.Format("t.timeStart>='{0}' and t.timeStart<='{1}'", "2030-01-02 00:00:00", "2030-01-02 23:59:59") };
            RecordItem found = Data(S.PostGetRecordData(day, Url, 5, Key)).Single();
            Assert.Equal(new object[] { rid, "2030-01-02 09:00:00", 2, 2.5f }, new object[] { found.RID, found.timeStart, found.RecordType, found.NetWeight });

            found.NetWeight = 3f; found.Amount = 12f;
            // The whole read row is copied into the update request, so every field goes back with
            // the new weight and amount.
            Data(S.PostRecordItemUpdate(CopyHelper.CopyEx<RequestRecordItemUpdate, RecordItem>(found), Url, 5, Key));
            Assert.Equal(12f, Data(S.PostGetRecordData(day, Url, 5, Key)).Single().Amount);

            Data(S.PostRecordItemDelete(new RequestRecordItemDelete() { ExtendList = new List<RidItem>() { new RidItem() { RID = rid } } }, Url, 5, Key));
            Assert.Empty(Data(S.PostGetRecordData(day, Url, 5, Key)));
        }

        [Fact]
        public void ChartGroupsSumTheRecordsOfTheRange()
        {
            // GroupBySelectedIndex 1 is sent as GroupBy, and the result shows it groups records by
            // goods name.
            var vm = new Page_ChartsViewModel { DtDayStart = new DateTime(2025, 3, 10), DtDayEnd = new DateTime(2025, 3, 10), DtHourEnd = 23, DtMinuteEnd = 59, DtSecondEnd = 59, GroupBySelectedIndex = 1 };
            // The range is built from the view model's day, hour, minute and second parts and ends
            // at 23:59:59 on the same day.
            DateTime timeStart = vm.DtDayStart.AddHours(vm.DtHourStart).AddMinutes(vm.DtMinuteStart).AddSeconds(vm.DtSecondStart);
            DateTime timeEnd = vm.DtDayEnd.AddHours(vm.DtHourEnd).AddMinutes(vm.DtMinuteEnd).AddSeconds(vm.DtSecondEnd);
            string sqlWhere = string.Format("t.timeStart>='{0}' and t.timeStart<='{1}'", timeStart.ToString("yyyy-MM-dd HH:mm:ss"), timeEnd.ToString("yyyy-MM-dd HH:mm:ss"));
            List<ChartingItem> groups = Data(S.PostGetChartingData(new RequestGetChartData() { SQL = sqlWhere, GroupBy = vm.GroupBySelectedIndex }, Url, 5, Key));
            // Each group sums NetWeight and Amount over the records in range, and groups come back
            // ordered by name.
            Assert.Equal(new[] { Tuple.Create("apple", 17f, 110.5f), Tuple.Create("banana", 18f, 72f), Tuple.Create("rice", 75f, 240f) },
                groups.Select(g => Tuple.Create(g.Name, g.NetWeight, g.Amount)));
        }

        [Fact]
        public void VendersAndMaterialsAreListed()
        {
            Assert.Equal(new[] { "Li", "Wang", "Zhang" }, Data(S.PostGetVenders(new RequestSQLBase() { SQL = string.Empty }, Url, 5, Key)).Select(v => v.VenderName));
            Assert.Equal(new[] { "apple", "banana", "rice" }, Data(S.PostGetMaterials(new RequestSQLBase() { SQL = string.Empty }, Url, 5, Key)).Select(m => m.MaterialName));
        }

        [Fact]
        public void PayAccountIsAddedUpdatedListedAndDeleted()
        {
            // The server assigns the setting code; the seeded account holds 1001, so the new one
            // gets 1002.
            PayAccount added = Data(S.PostCashSettingAddItem(new PayAccount { SettingName = "Second shop", WxExpire = 300 }, Url, 5, Key));
            Assert.Equal("1002", added.SettingCode);
            PayAccountSet pas = CopyHelper.CopyEx<PayAccountSet, PayAccount>(added);
            pas.SettingName = "Renamed"; pas.AliPID = "2088";
            // Every editable field is listed, so all values from the copy, including the new name
            // and AliPID, are written.
            pas.ChangeList = new List<string>() { "SettingName", "WxAppID", "WxMchID", "WxKey", "WxAppSecert", "WxLocalIP",
                "WxNotifyUrl", "WxExpire", "AliAppID", "AliPublicKey", "AliMerchantPublicKey", "AliMerchantPrivateKey", "AliPID", "Remark" };
            Assert.Equal("Renamed", Data(S.PostCashSettingUpdateItem(pas, Url, 5, Key)).SettingName);
            var page = new RequestWithPage { SQL = string.Empty, PageNumber = 1, PageSize = 20 };
            Assert.Contains(Data(S.PostGetPayAccounts(page, Url, 5, Key)), a => a.RID == added.RID && a.AliPID == "2088" && a.SettingCode == "1002");

            Data(S.PostCashSettingDeleteItem(new RequestCashSettingDelete { ExtendList = new List<CashSettingDelete> { new CashSettingDelete { RID = added.RID } } }, Url, 5, Key));
            Assert.DoesNotContain(Data(S.PostGetPayAccounts(page, Url, 5, Key)), a => a.RID == added.RID);
        }

        [Fact]
        public void CashDeviceIsAddedUpdatedAndDeleted()
        {
            // A SettingRID that matches no pay account is refused.
            Assert.False(S.PostCashDeviceAddItem(new RequestCashDeviceAdd() { RID = string.Empty, SettingRID = "9999", Device_Info = "A2" }, Url, 5, Key).Success);
            CashDevice added = Data(S.PostCashDeviceAddItem(new RequestCashDeviceAdd() { RID = string.Empty, SettingRID = "1001", Device_Info = "A2", Remark = "counter 2" }, Url, 5, Key));
            RequestCashDeviceUpdate request = CopyHelper.CopyEx<RequestCashDeviceUpdate, CashDevice>(added);
            request.SettingRID = "1001"; request.Device_Info = "A1"; request.Remark = "moved";
            Assert.Equal("A1", Data(S.PostCashDeviceUpdateItem(request, Url, 5, Key)).Device_Info);
            var all = new RequestSQLBase() { SQL = string.Empty };
            Assert.Contains(Data(S.PostGetCashDevices(all, Url, 5, Key)), c => c.RID == added.RID && c.Remark == "moved");

            Data(S.PostCashDeviceDeleteItem(new RequestCashDeviceDelete() { ExtendList = new List<CashDeviceDelete>() { new CashDeviceDelete() { RID = added.RID } } }, Url, 5, Key));
            Assert.DoesNotContain(Data(S.PostGetCashDevices(all, Url, 5, Key)), c => c.RID == added.RID);
        }

        [Fact]
        public void PaymentsAreQueriedByTimeAndAnOrderClosed()
        {
            // One seeded payment falls on this day, so Single must find exactly one order.
            var q = new RequestSQLBase { SQL = string.Format("t.CreateOn>='{0}' and t.CreateOn<='{1}' ", new DateTime(2025, 3, 10).ToString("yyyy-MM-dd HH:mm:ss"), new DateTime(2025, 3, 10, 23, 59, 59).ToString("yyyy-MM-dd HH:mm:ss")) };
            PayHistoryItem order = Data(S.PostGetPayments(q, Url, 5, Key)).Single();
            Assert.Equal("T20250310001", order.out_trade_no);
            Assert.False(order.Closed);
            var close = new RequestCloseOrder { device_info = order.Device_Info, out_trade_no = order.out_trade_no };
            Data(S.PostOrderCloseByWechat(close, Url, 5, Key));
            Assert.True(Data(S.PostGetPayments(q, Url, 5, Key)).Single().Closed);
            // Closing an order that is already closed fails.
            Assert.False(S.PostOrderCloseByWechat(close, Url, 5, Key).Success);
        }

        [Fact]
        public void CompanyAndUserAreAddedChangedAndDeleted()
        {
            CorpItem corp = Data(S.PostCorpAddItem(new CorpItemSet() { CorpNameCn = "West Store", ParentRID = "corp-hq" }, Url, 5, Key));
            var all = new RequestSQLBase() { SQL = string.Empty };
            Assert.Contains(Data(S.PostGetCorps(all, Url, 5, Key)), c => c.RID == corp.RID && c.ParentRID == "corp-hq");
            // The server assigns CorpKey, so prefixing it with "u" gives a user code no other test
            // uses.
            string code = "u" + corp.CorpKey;
            UserInfo user = Data(S.PostUserAddItem(new UserInfoAdd() { UserCode = code, UserNameCn = "West", CorpRID = corp.RID, IsActive = 1 }, Url, 5, Key));
            Assert.Equal(corp.CorpKey, user.CorpKey);
            // A company that still has a user cannot be deleted; the delete at the end succeeds
            // only after the user is gone.
            Assert.False(S.PostCorpDeleteItem(new DeleteItemByKey() { Key = corp.RID }, Url, 5, Key).Success);

            // The new user starts with its user code as password, as the LoginPwd given here
            // shows.
            Data(S.PostUserChangePsw(new UserChangePSW() { UserCode = code, LoginPwd = code, NewLoginPwd = "west-pw" }, Url, 5, Key));
            Assert.True(Login(new ServerManager(3), Url, code, "west-pw").Success);
            // Only Permissions is listed, so UserNameCn stays "West"; Enable_Modify_Record alone
            // becomes "0000000100", a 1 at position 7.
            var request = new UserInfoSet() { RID = user.RID, Permissions = EntryPoint.GetStringFromPermissions(new PermissionSets { Enable_Modify_Record = true }), ChangeList = new List<string>() { "Permissions" } };
            user = Data(S.PostUserUpdateItem(request, Url, 5, Key));
            Assert.Equal(new[] { "0000000100", "West" }, new[] { user.Permissions, user.UserNameCn });

            Data(S.PostUserDeleteItem(new DeleteItemByKey() { Key = user.RID }, Url, 5, Key));
            Data(S.PostCorpDeleteItem(new DeleteItemByKey() { Key = corp.RID }, Url, 5, Key));
            Assert.DoesNotContain(Data(S.PostGetCorps(all, Url, 5, Key)), c => c.RID == corp.RID);
        }

        [Fact]
        public void DeviceIsMovedToAnotherCompanyAndRemoved()
        {
            // Moving B1 to corp-hq gives it that company's CorpKey 1001, and B1's local item then
            // reports that company's name.
            var moved = Data(S.PostCorpDeviceUpdate(new RequestCorpDeviceUpdate { ChangeList = new List<string> { "CorpRID" }, CorpRID = "corp-hq", Device_Info = "B1", RID = "dev-B1" }, Url, 5, Key));
            Assert.Equal("1001", moved.CorpKey);
            string sql = string.Format("t.Device_Info='{0}'", "B1");
            Assert.Equal("Greenfield Foods", S.PostGetSyncLocalItems(new RequestWithPage { SQL = sql, PageNumber = 1, PageSize = 20 }, Url, 5, Key).Data.Single().CorpNameCn);

            // Deleting a device also removes its meterage rows, as the last assert checks.
            Data(S.PostDeviceDelete(new RequestDeviceInfo { Device_Info = "B1" }, Url, 5, Key));
            Assert.DoesNotContain(Data(S.PostGetDevicesWithCorpInfo(new RequestSQLBase { SQL = string.Empty }, Url, 5, Key)), d => d.Device_Info == "B1");
            Assert.Empty(Data(S.PostGetSyncMeterageItems(new RequestSQLBase { SQL = sql }, Url, 5, Key)));
        }

        [Fact]
        public void FirmwareFileIsUploadedInTwoChunksAndFinished()
        {
            // The file is 16 bytes and the package size is 10, so it goes up in two chunks: bytes
            // 0 to 9 and 10 to 15.
            byte[] fileArray = Encoding.ASCII.GetBytes("A31 firmware 1.3");
            string fileMD5 = EnDecrypt.EncryptMD5(fileArray), path = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            const int packageMaxSize = 10;
            // The loop runs for packageCount 0 and 1, because 0 and 10 are both within the 16-byte
            // length, and it stops at 20.
            for (int packageCount = 0; packageCount * packageMaxSize <= fileArray.Length; packageCount++)
            {
                string script = EnDecrypt.EncryptBase64(fileArray.Skip(packageCount * packageMaxSize).Take(packageMaxSize).ToArray());
                // IsFirst marks only the first chunk; each chunk is Base64 text and carries the
                // whole file's MD5 and the shared DocPath.
                Data(S.PostDoFileUpload(new FileUpload { IsFirst = packageCount == 0, LocalFile = "string", Blocks = script, RID = string.Empty, DocName = "fw", DocExt = "bin", DocPath = path,
                    DocLength = fileArray.Length, FromBill = "S20.Bas.Entity.SyncLocalExtend", FromHRID = "A1", MD5Code = fileMD5, Remark = "test1" }, Url, 5, Key));
            }
            // The finish request points at a path built from FromBill, FromHRID and the DocPath
            // used for the chunks, and must return the RID of the stored file.
            FileUploadRes res = Data(S.PostFileUploadFinish(new FileUpload { LocalFile = "string", Blocks = string.Empty, RID = string.Empty, DocName = "fw", DocExt = "bin",
                DocPath = @"_Upload\S20.Bas.Entity.SyncLocalExtend\A1\" + path + ".bin", DocLength = fileArray.Length, FromBill = "S20.Bas.Entity.SyncLocalExtend", FromHRID = "A1", MD5Code = string.Empty, Remark = "test1" }, Url, 5, Key));
            Assert.False(string.IsNullOrWhiteSpace(res.RID));
        }
    }
}
