/*
 * Declares the client's server calls. Each method posts one request object to the given URL with a
 * timeout in seconds and an md5key string, and returns a typed response wrapper. All calls but one
 * return RespnsBase holding a list, a single item, a string or an object; the paged local-sync
 * query returns RespnsSyncLocalItems instead. The calls cover login, user, corp, device, pay
 * account, cash device, payment, record, chart, vender, material and file upload requests, grouped
 * as queries, sync get and set pairs, and add, update and delete operations.
 */
using Entity;
using System.Collections.Generic;

namespace ProjectBalance31.HTTP
{
    public interface IServerManager
    {
        /// <summary>
        /// Login replies with a string payload rather than a user record; user lists come from
        /// PostGetUserInfo.
        /// </summary>
        Entity.RespnsBase<string> PostLogin(Entity.RequestLogin jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<UserInfo>> PostGetUserInfo(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        /// <summary>
        /// The only call whose reply type is not RespnsBase; it also takes a paged request rather
        /// than RequestSQLBase.
        /// </summary>
        RespnsSyncLocalItems<List<DeviceInfoLocal>> PostGetSyncLocalItems(Entity.RequestWithPage jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<DeviceInfoMeterage>> PostGetSyncMeterageItems(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<DeviceInfoRun>> PostGetSyncRunItems(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        /// <summary>
        /// The three sync set calls mirror the three sync get calls above, each with its own
        /// request type, and all reply with a string payload.
        /// </summary>
        Entity.RespnsBase<string> PostSetSyncLocalItems(Entity.RequestSetSyncLocal jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<string> PostSetSyncMeterageItems(Entity.RequestSetSyncMeterage jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<string> PostSetSyncRunItems(Entity.RequestSetSyncRun jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<RecordItem>> PostGetRecordData(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<ChartingItem>> PostGetChartingData(Entity.RequestGetChartData jsonPost, string url, double timeOutSecond, string md5key);

        /// <summary>
        /// Pay accounts are listed with a paged request, unlike most other list queries, which take
        /// RequestSQLBase.
        /// </summary>
        Entity.RespnsBase<List<PayAccount>> PostGetPayAccounts(Entity.RequestWithPage jsonPost, string url, double timeOutSecond, string md5key);

        /// <summary>
        /// Adding posts the PayAccount itself and returns a PayAccount; updating posts a
        /// PayAccountSet instead.
        /// </summary>
        Entity.RespnsBase<PayAccount> PostCashSettingAddItem(Entity.PayAccount jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<PayAccount> PostCashSettingUpdateItem(Entity.PayAccountSet jsonPost, string url, double timeOutSecond, string md5key);

        /// <summary>
        /// Delete calls reply with RespnsBase&lt;object&gt;, so callers get no typed payload back.
        /// </summary>
        Entity.RespnsBase<object> PostCashSettingDeleteItem(Entity.RequestCashSettingDelete jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<CashDevice>> PostGetCashDevices(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<CorpItem>> PostGetCorps(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<DeviceItemWithCorpInfo>> PostGetDevicesWithCorpInfo(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<CashDevice> PostCashDeviceAddItem(Entity.RequestCashDeviceAdd jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<CashDevice> PostCashDeviceUpdateItem(Entity.RequestCashDeviceUpdate jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<object> PostCashDeviceDeleteItem(Entity.RequestCashDeviceDelete jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<List<PayHistoryItem>> PostGetPayments(Entity.RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

        /// <summary>
        /// The two close-order calls share RequestCloseOrder but return different reply types per
        /// payment channel.
        /// </summary>
        Entity.RespnsBase<OrderCloseByWechat> PostOrderCloseByWechat(Entity.RequestCloseOrder jsonPost, string url, double timeOutSecond, string md5key);

        Entity.RespnsBase<OrderCloseByAlipay> PostOrderCloseByAlipay(Entity.RequestCloseOrder jsonPost, string url, double timeOutSecond, string md5key);

		/// <summary>
		/// Both upload calls take the same FileUpload request type; only the finish call returns a
		/// typed FileUploadRes.
		/// </summary>
		Entity.RespnsBase<object> PostDoFileUpload(Entity.FileUpload jsonPost, string url, double timeOutSecond, string md5key);

		Entity.RespnsBase<FileUploadRes> PostFileUploadFinish(FileUpload jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<CorpItem> PostCorpAddItem(CorpItemSet jsonPost, string url, double timeOutSecond, string md5key);

		/// <summary>
		/// Corp and user deletes share DeleteItemByKey as their request type.
		/// </summary>
		RespnsBase<object> PostCorpDeleteItem(DeleteItemByKey jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<UserInfo> PostUserAddItem(UserInfoAdd jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<UserInfo> PostUserUpdateItem(UserInfoSet jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<object> PostUserDeleteItem(DeleteItemByKey jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<object> PostUserChangePsw(UserChangePSW jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<List<VenderItem>> PostGetVenders(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<List<MaterialItem>> PostGetMaterials(RequestSQLBase jsonPost, string url, double timeOutSecond, string md5key);

		/// <summary>
		/// Adding a record posts the RecordItem itself and returns one, while update and delete use
		/// their own request wrappers.
		/// </summary>
		RespnsBase<RecordItem> PostRecordItemAdd(RecordItem jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<RecordItem> PostRecordItemUpdate(RequestRecordItemUpdate jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<object> PostRecordItemDelete(RequestRecordItemDelete jsonPost, string url, double timeOutSecond, string md5key);

		/// <summary>
		/// Returns the device together with its corp information, matching the type of the
		/// PostGetDevicesWithCorpInfo list.
		/// </summary>
		RespnsBase<DeviceItemWithCorpInfo> PostCorpDeviceUpdate(RequestCorpDeviceUpdate jsonPost, string url, double timeOutSecond, string md5key);

		RespnsBase<object> PostDeviceDelete(RequestDeviceInfo jsonPost, string url, double timeOutSecond, string md5key);
    }
}
