/*
 * Wraps the JSON POST endpoints of a remote service behind IServerManager, sending every request
 * through the one HttpMethodHelper held in core. A public method points core at the caller's base
 * url and md5 key, turns the timeout from seconds into milliseconds, serializes its request object
 * and passes the JSON to a private helper bound to one route. The helper posts with core.Execute
 * and, on any status other than 200 OK, calls itself again with one fewer retry until the count
 * runs out, then returns null. Back in the public method, a null or blank body becomes a null
 * result, and any other body is deserialized into the typed response. PostLogin is the only method
 * that writes core.BearerHeader, taking it from a successful login's Data, so that value stays on
 * core for the calls that follow.
 */
using CommonUtility;
using Entity;
using System;
using System.Collections.Generic;
using System.Net;

namespace ProjectBalance31.HTTP
{
    /// <summary>
    /// The IServerManager members are implemented explicitly, so callers reach them only through an
    /// IServerManager-typed reference, and every request in the class is sent through the core
    /// field.
    /// </summary>
    public class ServerManager : HttpMethodHelper, IServerManager
    {
        /// <summary>
        /// One helper is shared by every request. Each public method overwrites its BaseUrl and
        /// Md5Key before sending, so the latest call's values stay in place afterwards, and
        /// PostLogin also stores the bearer token here.
        /// </summary>
        private HttpMethodHelper core;

        /// <summary>
        /// maxRetry is handed to core, and each public method later takes its starting retry count
        /// from core.MaxRetry.
        /// </summary>
        public ServerManager(int maxRetry)
        {
            // Base url and md5 key start empty and no request is sent from the constructor, so
            // each public method must fill both in before its helper posts.
            core = new HttpMethodHelper(string.Empty, string.Empty, maxRetry);
        }

        #region 网络请求
        /// <summary>
        /// Only 200 OK counts as success in the helpers below. Any other code, including other 2xx
        /// codes such as 201 or 204, leads to a retry or to null.
        /// </summary>
        private readonly HttpStatusCode CodeRight = HttpStatusCode.OK;

        /// <summary>
        /// Sends the login JSON to the token route. Traced with numRetry 2: a failed first attempt
        /// recurses with 1, then with 0, and if that third attempt also fails, the numRetry 0
        /// branch returns null. So numRetry N allows N + 1 attempts.
        /// </summary>
        private string _post_login(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            // The same ms goes to every attempt, so each retry gets the full timeout rather than
            // what is left of it.
            var restRtn = core.Execute(@"/api/Account/Token", ms, jsonString);

            // The status code is the only success test. The body of a 200 is returned as it is,
            // even when empty, and the caller turns a blank body into null.
            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                // The <= 0 test also catches a negative count, so a negative budget still gives
                // exactly one attempt and no endless recursion. Retries follow at once with no
                // pause, and each one adds a stack frame.
                if (numRetry <= 0)
                    return null;
                else
                    return _post_login(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts the SQL-style request to the Account item query route with the same N + 1 attempt
        /// budget as the login helper.
        /// </summary>
        private string _post_getUserInfo(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            // The route is relative. core combines it with the BaseUrl that the calling public
            // method set just before.
            var restRtn = core.Execute(@"/api/Account/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getUserInfo(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts a paged query to the SyncLocal page route. A retry resends the identical JSON, so
        /// the same page is asked for again rather than the next one.
        /// </summary>
        private string _post_getSyncLocalItems(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/SyncLocal/GetPageItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getSyncLocalItems(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Same countdown aimed at the SyncMeterage query. A null from here means every attempt got
        /// a non-200 status, and the public method passes that on as a null response.
        /// </summary>
        private string _post_getSyncMeterageItems(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/SyncMeterage/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getSyncMeterageItems(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Queries the SyncRun route. If core.MaxRetry is 0, a single failed attempt returns null
        /// at once with no recursion.
        /// </summary>
        private string _post_getSyncRunItems(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/SyncRun/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getSyncRunItems(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Sends SyncLocal updates. A non-200 reply causes the same update body to be posted again,
        /// up to the remaining count.
        /// </summary>
        private string _post_setSyncLocalItems(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/SyncLocal/UpdateItems", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_setSyncLocalItems(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts SyncMeterage updates. The string returned is the raw response body, which the
        /// caller reads as a RespnsBase of string.
        /// </summary>
        private string _post_setSyncMeterageItems(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/SyncMeterage/UpdateItems", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_setSyncMeterageItems(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts SyncRun updates with the same countdown: numRetry 1 allows two attempts before
        /// null.
        /// </summary>
        private string _post_setSyncRunItems(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/SyncRun/UpdateItems", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_setSyncRunItems(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Fetches rows from the Record query route. _post_getChartingData posts to a different
        /// Record route, the groups query.
        /// </summary>
        private string _post_getRecordData(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Record/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getRecordData(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// The route this posts to is Record/GetRecordGroupsBySQL; no separate charting path is
        /// used. The JSON comes from a RequestGetChartData serialized by the caller.
        /// </summary>
        private string _post_getChartingData(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Record/GetRecordGroupsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getChartingData(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Reads pay accounts from the paged CashSetting route. The caller serializes a
        /// RequestWithPage for it.
        /// </summary>
        private string _post_getPayAccounts(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashSetting/GetPageItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getPayAccounts(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Adds a cash setting. The caller serializes a PayAccount directly as the body, with no
        /// wrapping request type.
        /// </summary>
        private string _post_cashSettingAddItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashSetting/AddItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_cashSettingAddItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts to CashSetting/DeleteItems in the plural, the same route form as the CashDevice
        /// and Record deletes. The Corp and User deletes post to DeleteItem.
        /// </summary>
        private string _post_cashSettingDeleteItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashSetting/DeleteItems", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_cashSettingDeleteItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts a PayAccountSet body to CashSetting/UpdateItem. On any 200 reply the body is
        /// handed back for the caller to read as a PayAccount.
        /// </summary>
        private string _post_cashSettingUpdateItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashSetting/UpdateItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_cashSettingUpdateItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Queries the CashDevice route. Only the route string sets it apart from the other query
        /// helpers.
        /// </summary>
        private string _post_getCashDevices(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashDevice/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getCashDevices(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Queries the Corp route. The body is a RequestSQLBase serialized by PostGetCorps.
        /// </summary>
        private string _post_getCorps(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Corp/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getCorps(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Queries the Corp_Device route. _post_corpDeviceUpdate posts to UpdateItem on the same
        /// controller.
        /// </summary>
        private string _post_getDevicesWithCorpInfo(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Corp_Device/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getDevicesWithCorpInfo(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Adds a cash device from a RequestCashDeviceAdd body. A failed add is simply posted again
        /// while retries remain.
        /// </summary>
        private string _post_cashDeviceAddItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashDevice/AddItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_cashDeviceAddItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Updates a cash device through CashDevice/UpdateItem, with the same retry budget taken
        /// from core.MaxRetry by the caller.
        /// </summary>
        private string _post_cashDeviceUpdateItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashDevice/UpdateItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_cashDeviceUpdateItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Deletes cash devices through the plural DeleteItems route.
        /// </summary>
        private string _post_cashDeviceDeleteItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/CashDevice/DeleteItems", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_cashDeviceDeleteItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Reads payment history from the Payment query route.
        /// </summary>
        private string _post_getPayments(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Payment/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getPayments(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Closes an order through the Wechat online pay route, whose last segment is closeorder.
        /// The Alipay helper below uses close instead, and both get a RequestCloseOrder body.
        /// </summary>
        private string _post_orderCloseByWechat(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/OnlinePay/Wechat/closeorder", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_orderCloseByWechat(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Alipay counterpart of the Wechat close. Only the route and the caller's response type
        /// differ.
        /// </summary>
        private string _post_orderCloseByAlipay(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/OnlinePay/Alipay/close", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_orderCloseByAlipay(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts the serialized upload object to FileExtend/UploadFile. The whole serialized body
        /// is posted again on each retry.
        /// </summary>
        private string _post_doFileUpload(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/FileExtend/UploadFile", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_doFileUpload(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts to FileExtend/AddItem. Its caller serializes the same FileUpload type as the
        /// upload helper but reads the reply as FileUploadRes.
        /// </summary>
        private string _post_fileUploadFinish(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/FileExtend/AddItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_fileUploadFinish(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Adds a corp through Corp/AddItem from a CorpItemSet body.
        /// </summary>
        private string _post_corpAddItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Corp/AddItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_corpAddItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Uses the singular Corp/DeleteItem route with a DeleteItemByKey body.
        /// </summary>
        private string _post_corpDeleteItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Corp/DeleteItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_corpDeleteItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Adds a user through the User controller. Updates of users go to the Account controller
        /// instead.
        /// </summary>
        private string _post_userAddItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/User/AddItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_userAddItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// The route is Account/UpdateItem, not under User, even though add and delete of users use
        /// the User controller.
        /// </summary>
        private string _post_userUpdateItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Account/UpdateItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_userUpdateItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Deletes a user through User/DeleteItem, sharing the DeleteItemByKey body type with the
        /// corp delete.
        /// </summary>
        private string _post_userDeleteItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/User/DeleteItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_userDeleteItem(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts to Account/ChangeLoginPwd. As with every helper, a non-200 reply resends the same
        /// body while the count is above zero.
        /// </summary>
        private string _post_userChangePsw(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Account/ChangeLoginPwd", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_userChangePsw(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Queries the Vender route.
        /// </summary>
        private string _post_getVenders(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Vender/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getVenders(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Queries the Material route.
        /// </summary>
        private string _post_getMaterials(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Material/GetItemsBySQL", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_getMaterials(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Adds a record through Record/InsertRecord rather than an AddItem path.
        /// </summary>
        private string _post_recordItemAdd(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Record/InsertRecord", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_recordItemAdd(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Updates a record through Record/UpdateItem.
        /// </summary>
        private string _post_recordItemUpdate(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Record/UpdateItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_recordItemUpdate(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Deletes records through the plural Record/DeleteItems route.
        /// </summary>
        private string _post_recordItemDelete(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Record/DeleteItems", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_recordItemDelete(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Updates a device entry on the Corp_Device controller, the same one the device-with-corp
        /// query reads from.
        /// </summary>
        private string _post_corpDeviceUpdate(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/Corp_Device/UpdateItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_corpDeviceUpdate(jsonString, numRetry - 1, ms);
            }

        }

        /// <summary>
        /// Posts to SyncLocal/ClearItem, the route PostDeviceDelete relies on for removing a
        /// device.
        /// </summary>
        private string _post_deviceDeleteItem(string jsonString, int numRetry, int ms)//调用中间对象处理返回值
        {
            var restRtn = core.Execute(@"/api/SyncLocal/ClearItem", ms, jsonString);

            if (restRtn.StatusCode == CodeRight)
            {
                return restRtn.Content;
            }
            else
            {
                if (numRetry <= 0)
                    return null;
                else
                    return _post_deviceDeleteItem(jsonString, numRetry - 1, ms);
            }

        }
        #endregion


        /// <summary>
        /// Login is the only method that catches errors and the only one that changes core's bearer
        /// header.
        /// </summary>
        RespnsBase<string> IServerManager.PostLogin(RequestLogin jsonPost, string url, double timeOutSecond, string md5key)
        {
            // Read fresh from core on every call, so each request starts with the full budget.
            int numRetry = core.MaxRetry;
            // Seconds become whole milliseconds by truncation: 2.5 gives 2500, and 0.0009 gives 0
            // because 0.9 loses its fraction in the cast.
            int ms = (int)(timeOutSecond * 1000);

            // These writes change the shared core, so they must come before the helper runs. The
            // values stay on core after the call returns.
            core.BaseUrl = url;
            core.Md5Key = md5key;
            // Serialization happens outside the try block below, so only the parsing of the reply
            // is guarded.
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_login(jsonString, numRetry, ms);
            // Both a null from the helper (retries spent) and a blank 200 body end here as a null
            // result. Callers must check for null separately from Success false.
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            try
            {
                var result = JsonHelper.DeserializeObject<RespnsBase<string>>(jsonResult);

                // The null test guards against a body that deserializes to null. Only then is
                // Success read.
                if (result != null && result.Success)
                {
                    // Data of a successful login is kept as core.BearerHeader. A failed or null
                    // result leaves any earlier header in place.
                    core.BearerHeader = result.Data;
                }
                // A result with Success false is returned as received, without touching core.
                return result;
            }
            catch (Exception ex)
            {
                // If JsonHelper throws on the body, the caller gets Success false and a Message
                // made of the Exception prefix plus the exception text, instead of the exception
                // itself.
                return new RespnsBase<string>() { Success = false, Message = "Exception：" + ex.Message, };
            }
        }

        /// <summary>
        /// Follows the login sequence minus the token step: set url and key on core, serialize,
        /// call the helper, map a blank body to null, then deserialize a list of UserInfo.
        /// </summary>
        RespnsBase<List<UserInfo>> IServerManager.PostGetUserInfo(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getUserInfo(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            // There is no try/catch outside PostLogin, so anything JsonHelper throws on a
            // malformed body reaches the caller.
            return JsonHelper.DeserializeObject<RespnsBase<List<UserInfo>>>(jsonResult);
        }

        /// <summary>
        /// The only method whose response type is RespnsSyncLocalItems rather than RespnsBase. Its
        /// list of DeviceInfoLocal comes from the paged SyncLocal route.
        /// </summary>
        RespnsSyncLocalItems<List<DeviceInfoLocal>> IServerManager.PostGetSyncLocalItems(RequestWithPage jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getSyncLocalItems(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsSyncLocalItems<List<DeviceInfoLocal>>>(jsonResult);
        }

        /// <summary>
        /// Returns null in two cases: every attempt got a non-200 status, or a 200 came back with
        /// an empty or whitespace body.
        /// </summary>
        RespnsBase<List<DeviceInfoMeterage>> IServerManager.PostGetSyncMeterageItems(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getSyncMeterageItems(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<DeviceInfoMeterage>>>(jsonResult);
        }

        /// <summary>
        /// Reads DeviceInfoRun entries. The url and key passed here replace the ones a previous
        /// call left on core.
        /// </summary>
        RespnsBase<List<DeviceInfoRun>> IServerManager.PostGetSyncRunItems(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getSyncRunItems(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<DeviceInfoRun>>>(jsonResult);
        }

        /// <summary>
        /// Posts a RequestSetSyncLocal and reads the reply as RespnsBase of string. Beyond the
        /// transport status and a blank body nothing is checked here, so the caller must look at
        /// Success itself.
        /// </summary>
        RespnsBase<string> IServerManager.PostSetSyncLocalItems(RequestSetSyncLocal jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_setSyncLocalItems(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<string>>(jsonResult);
        }

        /// <summary>
        /// Same shape as the SyncLocal update but bound to the SyncMeterage route.
        /// </summary>
        RespnsBase<string> IServerManager.PostSetSyncMeterageItems(RequestSetSyncMeterage jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_setSyncMeterageItems(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<string>>(jsonResult);
        }

        /// <summary>
        /// With timeOutSecond 0 the helper receives ms 0. What a zero timeout means is decided
        /// inside core.Execute.
        /// </summary>
        RespnsBase<string> IServerManager.PostSetSyncRunItems(RequestSetSyncRun jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_setSyncRunItems(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<string>>(jsonResult);
        }

        /// <summary>
        /// Returns record rows as a list of RecordItem, the same type PostRecordItemAdd sends and
        /// gets back.
        /// </summary>
        RespnsBase<List<RecordItem>> IServerManager.PostGetRecordData(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getRecordData(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<RecordItem>>>(jsonResult);
        }

        /// <summary>
        /// RequestGetChartData is the only request type sent to the Record groups route, and the
        /// reply is read as a list of ChartingItem.
        /// </summary>
        RespnsBase<List<ChartingItem>> IServerManager.PostGetChartingData(RequestGetChartData jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getChartingData(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<ChartingItem>>>(jsonResult);
        }

        /// <summary>
        /// Uses RequestWithPage like PostGetSyncLocalItems but reads a plain RespnsBase list of
        /// PayAccount.
        /// </summary>
        RespnsBase<List<PayAccount>> IServerManager.PostGetPayAccounts(RequestWithPage jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getPayAccounts(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<PayAccount>>>(jsonResult);
        }

        /// <summary>
        /// Sends the PayAccount itself as the body and expects a PayAccount back in Data.
        /// </summary>
        RespnsBase<PayAccount> IServerManager.PostCashSettingAddItem(PayAccount jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_cashSettingAddItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<PayAccount>>(jsonResult);
        }

        /// <summary>
        /// The reply is typed as RespnsBase of object, so Data has no fixed shape here.
        /// </summary>
        RespnsBase<object> IServerManager.PostCashSettingDeleteItem(RequestCashSettingDelete jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_cashSettingDeleteItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }

        /// <summary>
        /// Takes a PayAccountSet in and returns the reply read as a PayAccount.
        /// </summary>
        RespnsBase<PayAccount> IServerManager.PostCashSettingUpdateItem(PayAccountSet jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_cashSettingUpdateItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<PayAccount>>(jsonResult);
        }

        /// <summary>
        /// Returns a list of CashDevice from the CashDevice query route.
        /// </summary>
        RespnsBase<List<CashDevice>> IServerManager.PostGetCashDevices(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getCashDevices(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<CashDevice>>>(jsonResult);
        }

        /// <summary>
        /// Returns a list of CorpItem.
        /// </summary>
        RespnsBase<List<CorpItem>> IServerManager.PostGetCorps(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getCorps(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<CorpItem>>>(jsonResult);
        }

        /// <summary>
        /// Returns a list of DeviceItemWithCorpInfo, the same type PostCorpDeviceUpdate returns for
        /// a single item.
        /// </summary>
        RespnsBase<List<DeviceItemWithCorpInfo>> IServerManager.PostGetDevicesWithCorpInfo(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getDevicesWithCorpInfo(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<DeviceItemWithCorpInfo>>>(jsonResult);
        }

        /// <summary>
        /// Takes a RequestCashDeviceAdd in and reads a CashDevice out.
        /// </summary>
        RespnsBase<CashDevice> IServerManager.PostCashDeviceAddItem(RequestCashDeviceAdd jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_cashDeviceAddItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<CashDevice>>(jsonResult);
        }

        /// <summary>
        /// Takes a RequestCashDeviceUpdate in and reads a CashDevice out, on the same url and key
        /// handling as the add.
        /// </summary>
        RespnsBase<CashDevice> IServerManager.PostCashDeviceUpdateItem(RequestCashDeviceUpdate jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_cashDeviceUpdateItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<CashDevice>>(jsonResult);
        }

        /// <summary>
        /// The delete reply carries object data, like the other delete methods.
        /// </summary>
        RespnsBase<object> IServerManager.PostCashDeviceDeleteItem(RequestCashDeviceDelete jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_cashDeviceDeleteItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }

        /// <summary>
        /// Reads payment history as a list of PayHistoryItem.
        /// </summary>
        RespnsBase<List<PayHistoryItem>> IServerManager.PostGetPayments(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getPayments(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<PayHistoryItem>>>(jsonResult);
        }

        /// <summary>
        /// Data is parsed as OrderCloseByWechat. The Alipay method takes the same RequestCloseOrder
        /// but parses OrderCloseByAlipay.
        /// </summary>
        RespnsBase<OrderCloseByWechat> IServerManager.PostOrderCloseByWechat(RequestCloseOrder jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_orderCloseByWechat(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<OrderCloseByWechat>>(jsonResult);
        }

        /// <summary>
        /// Data is parsed as OrderCloseByAlipay. It shares the request type with the Wechat close.
        /// </summary>
        RespnsBase<OrderCloseByAlipay> IServerManager.PostOrderCloseByAlipay(RequestCloseOrder jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_orderCloseByAlipay(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<OrderCloseByAlipay>>(jsonResult);
        }

        /// <summary>
        /// The reply is RespnsBase of object. PostFileUploadFinish sends the same FileUpload type
        /// to a different route and reads FileUploadRes.
        /// </summary>
        RespnsBase<object> IServerManager.PostDoFileUpload(FileUpload jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_doFileUpload(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }

        /// <summary>
        /// Reads FileUploadRes from the FileExtend AddItem route.
        /// </summary>
        RespnsBase<FileUploadRes> IServerManager.PostFileUploadFinish(FileUpload jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_fileUploadFinish(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<FileUploadRes>>(jsonResult);
        }

        /// <summary>
        /// Takes a CorpItemSet in and reads a CorpItem out.
        /// </summary>
        RespnsBase<CorpItem> IServerManager.PostCorpAddItem(CorpItemSet jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_corpAddItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<CorpItem>>(jsonResult);
        }

        /// <summary>
        /// DeleteItemByKey is shared with PostUserDeleteItem. Only the route differs.
        /// </summary>
        RespnsBase<object> IServerManager.PostCorpDeleteItem(DeleteItemByKey jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_corpDeleteItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }

        /// <summary>
        /// Takes a UserInfoAdd in and reads a UserInfo out.
        /// </summary>
        RespnsBase<UserInfo> IServerManager.PostUserAddItem(UserInfoAdd jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_userAddItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<UserInfo>>(jsonResult);
        }

        /// <summary>
        /// Posts to the Account controller's UpdateItem, not to the User controller used for add
        /// and delete.
        /// </summary>
        RespnsBase<UserInfo> IServerManager.PostUserUpdateItem(UserInfoSet jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_userUpdateItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<UserInfo>>(jsonResult);
        }

        /// <summary>
        /// Removes a user by key and reads untyped object data back.
        /// </summary>
        RespnsBase<object> IServerManager.PostUserDeleteItem(DeleteItemByKey jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_userDeleteItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }

        /// <summary>
        /// Posts to Account/ChangeLoginPwd. Only a blank body or spent retries give null, so a
        /// rejected change arrives as a deserialized result to be read through Success.
        /// </summary>
        RespnsBase<object> IServerManager.PostUserChangePsw(UserChangePSW jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_userChangePsw(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }

        /// <summary>
        /// Returns a list of VenderItem.
        /// </summary>
        RespnsBase<List<VenderItem>> IServerManager.PostGetVenders(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getVenders(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<VenderItem>>>(jsonResult);
        }

        /// <summary>
        /// Returns a list of MaterialItem.
        /// </summary>
        RespnsBase<List<MaterialItem>> IServerManager.PostGetMaterials(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_getMaterials(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<List<MaterialItem>>>(jsonResult);
        }

        /// <summary>
        /// RecordItem is both the request and the Data type, and the route is Record/InsertRecord.
        /// </summary>
        RespnsBase<RecordItem> IServerManager.PostRecordItemAdd(RecordItem jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_recordItemAdd(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<RecordItem>>(jsonResult);
        }

        /// <summary>
        /// Takes a RequestRecordItemUpdate in and reads the record back as a RecordItem.
        /// </summary>
        RespnsBase<RecordItem> IServerManager.PostRecordItemUpdate(RequestRecordItemUpdate jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_recordItemUpdate(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<RecordItem>>(jsonResult);
        }

        /// <summary>
        /// Deletes through the plural route and reads object data.
        /// </summary>
        RespnsBase<object> IServerManager.PostRecordItemDelete(RequestRecordItemDelete jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_recordItemDelete(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }

        /// <summary>
        /// Reads one DeviceItemWithCorpInfo back from the Corp_Device update.
        /// </summary>
        RespnsBase<DeviceItemWithCorpInfo> IServerManager.PostCorpDeviceUpdate(RequestCorpDeviceUpdate jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_corpDeviceUpdate(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            return JsonHelper.DeserializeObject<RespnsBase<DeviceItemWithCorpInfo>>(jsonResult);
        }

        /// <summary>
        /// A delete by name, but the request goes to SyncLocal/ClearItem with a RequestDeviceInfo
        /// body, and the reply has untyped object data.
        /// </summary>
        RespnsBase<object> IServerManager.PostDeviceDelete(RequestDeviceInfo jsonPost, string url, double timeOutSecond, string md5key)
        {
            int numRetry = core.MaxRetry;
            int ms = (int)(timeOutSecond * 1000);

            core.BaseUrl = url;
            core.Md5Key = md5key;
            string jsonString = JsonHelper.SerializeObject(jsonPost);

            string jsonResult = _post_deviceDeleteItem(jsonString, numRetry, ms);
            if (string.IsNullOrWhiteSpace(jsonResult)) return null;

            // As elsewhere outside login, parsing is unguarded, so anything JsonHelper throws on a
            // malformed body reaches the caller.
            return JsonHelper.DeserializeObject<RespnsBase<object>>(jsonResult);
        }
    }
}
