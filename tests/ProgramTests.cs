/*
 * Covers standalone helpers: conversion between permission flags and their ten-character string,
 * app-setting load and save, deep copies, Excel export and import, INI files, and the retrying
 * HTTP ServerManager. The settings test writes to the real stored configuration and clears it
 * again in finally. The ServerManager test serves requests from an HttpListener on a background
 * thread. That listener fails the first login and every data request, so the counted calls show
 * how many retries happen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using CommonUtility;
using Entity;
using ProjectBalance31.Helper;
using ProjectBalance31.HTTP;
using ProjectBalance31.Models;
using Xunit;

namespace ProjectBalance31.Tests
{
    public class ProgramTests
    {
        [Theory]
        [InlineData(0)]
        [InlineData(3)]
        [InlineData(6)]
        [InlineData(9)]
        public void PermissionStringPositionsRoundTrip(int position)
        {
            // Builds ten zeros with a single "1" at position, e.g. position 3 gives "0001000000";
            // converting to flags and back must give the same string.
            string s = new string('0', 10).Remove(position, 1).Insert(position, "1");
            PermissionSets p = EntryPoint.GetPermissionsFromRtnString(s);
            Assert.Equal(s, EntryPoint.GetStringFromPermissions(p));
            // Per these asserts, position 9 is Enable_AccountManage and position 0 is
            // Enable_Modify_SyncMeterage.
            Assert.Equal(position == 9, p.Enable_AccountManage);
            Assert.Equal(position == 0, p.Enable_Modify_SyncMeterage);
        }

        [Fact]
        public void PermissionStringOfWrongLengthGrantsNothing()
        {
            // An eleven-character string is rejected as a whole, so all ten flags come back false;
            // null flags give an empty string.
            Assert.Equal("0000000000", EntryPoint.GetStringFromPermissions(EntryPoint.GetPermissionsFromRtnString("11111111111")));
            Assert.Equal(string.Empty, EntryPoint.GetStringFromPermissions(null));
        }

        [Fact]
        public void SettingsLoadDefaultsThenSaveAndLoadBack()
        {
            // Clearing the stored configAll value makes ConfigLoad fall back to defaults, such as
            // port 18019 and Enable_extvalue8 true.
            new ConfigManager().SaveAppSetting("configAll", string.Empty);
            EntryPoint.ConfigLoad();
            Assert.Equal(18019, EntryPoint.AppSetting.Server_Port);
            Assert.True(EntryPoint.AppSetting.Enable_extvalue8);
            try
            {
                EntryPoint.AppSetting.Server_Port = 28019;
                EntryPoint.AppSetting.Header_extvalue1 = "批次";
                EntryPoint.ConfigSave();
                // With AppSetting nulled, the asserts below can only pass if ConfigLoad rebuilds
                // it from what ConfigSave stored.
                EntryPoint.AppSetting = null;
                EntryPoint.ConfigLoad();
                Assert.Equal(28019, EntryPoint.AppSetting.Server_Port);
                Assert.Equal("批次", EntryPoint.AppSetting.Header_extvalue1);
            }
            finally
            {
                // Clears the stored configuration again so later runs and other tests start from
                // defaults.
                new ConfigManager().SaveAppSetting("configAll", string.Empty);
            }
        }

        [Fact]
        public void CopyIsDeep()
        {
            var set = new ConfigSets { Server_IP = "http://127.0.0.1", Server_Port = 1 };
            var copy = set.Copy<ConfigSets>();
            copy.Server_Port = 2;
            Assert.Equal(1, set.Server_Port);
            Assert.Equal("http://127.0.0.1:2", copy.FullServerUrl);

            var corps = new List<CorpItem> { new CorpItem { CorpNameCn = "A" } };
            var corpsCopy = CopyHelper.Copy(corps);
            corpsCopy[0].CorpNameCn = "B";
            Assert.Equal("A", corps[0].CorpNameCn);

            // CopyEx builds a DeviceInfoRunSet from a DeviceInfoRun, carrying over the properties
            // both share, such as Device_Info and KTare.
            var setRun = CopyHelper.CopyEx<DeviceInfoRunSet, DeviceInfoRun>(new DeviceInfoRun { Device_Info = "A1", KTare = true });
            Assert.Equal("A1", setRun.Device_Info);
            Assert.True(setRun.KTare);
        }

        [Theory]
        [InlineData(".xls")]
        [InlineData(".xlsx")]
        public void RecordsExportToExcelAndReadBack(string ext)
        {
            var records = new List<RecordItem>
            {
                new RecordItem { ID = 1, Device_Info = "A1", NetWeight = 1.5f, goods = "米" },
                new RecordItem { ID = 2, Device_Info = "A2", NetWeight = 12.35f, goods = "面" },
            };
            var titles = new Dictionary<string, string> { { "ID", "序号" }, { "Device_Info", "设备" }, { "NetWeight", "净重" }, { "goods", "货物" } };
            // Column headers come from the titles map, looked up by property name.
            var table = DataTableTransform.ToDataTableWithTitle(records, titles);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);
            using (var excel = new NPOIExcelHelper(file))
                Assert.NotEqual(-1, excel.DataTableToExcel(table, "sheet1", true));
            using (var excel = new NPOIExcelHelper(file))
            {
                // A sheet name that is not in the file still yields the written data, and the
                // first row is read back as the column headers.
                var back = excel.ExcelToDataTable("missing sheet", true);
                Assert.Equal(new[] { "序号", "设备", "净重", "货物" }, back.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(2, back.Rows.Count);
                Assert.Equal("面", back.Rows[1]["货物"].ToString());
                // Float values come back in short decimal form, 1.5 and 12.35, for both .xls and
                // .xlsx.
                Assert.Equal("1.5", back.Rows[0]["净重"].ToString());
                Assert.Equal("12.35", back.Rows[1]["净重"].ToString());
            }
        }

        [Fact]
        public void IniFileWritesAndReadsSectionKeys()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            var ini = new IniFileHelper(file);
            // Reading from a file or key that does not exist yet gives an empty string.
            Assert.Equal(string.Empty, ini.IniReadvalue("product1", "code"));
            ini.IniWritevalue("product1", "code", "1001");
            ini.IniWritevalue("product2", "code", "1002");
            ini.IniWritevalue("product1", "name", "米");
            // Writing an existing key replaces its value and leaves the other keys and sections as
            // they were.
            ini.IniWritevalue("product1", "code", "1003");
            Assert.Equal("1003", ini.IniReadvalue("product1", "code"));
            Assert.Equal("米", ini.IniReadvalue("product1", "name"));
            Assert.Equal("1002", ini.IniReadvalue("product2", "code"));
        }

        [Fact]
        public void ServerManagerRetriesAndGivesNullOnFailure()
        {
            int port = CommonUtilityTests.FreeTcpPort();
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            int calls = 0;
            string bearer = null;
            // Stub server: every non-login path answers 500 and records its Authorization header;
            // the login path answers 500 on the first call and 200 with token "tok" after that.
            var serve = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = listener.GetContext();
                        calls++;
                        bool login = ctx.Request.Url.AbsolutePath == "/api/Account/Token";
                        if (!login) bearer = ctx.Request.Headers["Authorization"];
                        ctx.Response.StatusCode = login && calls > 1 ? 200 : 500;
                        byte[] body = System.Text.Encoding.UTF8.GetBytes(login ? "{\"Success\":true,\"Data\":\"tok\"}" : "");
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            serve.IsBackground = true;
            serve.Start();
            try
            {
                // The asserts show 3 as the number of retries after the first try: the failed
                // first login is retried once, for two calls in total.
                IServerManager server = new ServerManager(3);
                string url = "http://127.0.0.1:" + port;
                var res = server.PostLogin(new RequestLogin { UserCode = "admin", LoginPwd = "x" }, url, 3, "YOUR_SERVER_KEY");
                Assert.True(res.Success);
                Assert.Equal(2, calls);

                calls = 0;
                // Every data request gets 500, so after the first try and three retries (four
                // calls) the result is null.
                Assert.Null(server.PostGetUserInfo(new RequestSQLBase { SQL = "t.IsActive=1" }, url, 3, "YOUR_SERVER_KEY"));
                Assert.Equal(4, calls);
                // The token from the login is sent as a Bearer header on later requests.
                Assert.Equal("Bearer tok", bearer);
            }
            finally
            {
                listener.Stop();
            }
            // With no retries and nothing listening, the refused connection gives null rather than
            // an exception.
            IServerManager refused = new ServerManager(0);
            Assert.Null(refused.PostGetUserInfo(new RequestSQLBase { SQL = "t.IsActive=1" }, "http://127.0.0.1:" + CommonUtilityTests.FreeTcpPort(), 3, "YOUR_SERVER_KEY"));
        }
    }
}
