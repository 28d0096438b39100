/*
 * Payment data exchanged with the server: PayAccount keeps an account's Wx* and Ali* settings and
 * notifies on every set, so an editor bound to it updates in place. PayAccountSet adds the
 * changed-property list for updates, and CashDevice links a Device_Info to an account by
 * SettingCode. Deletes always send a list of single-RID items, and RequestCloseOrder picks an
 * order by device and trade number.
 */
using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// 支付账户(微信/支付宝)
    /// </summary>
    public class PayAccount : NotifyBase
    {
        /// <summary>
        /// Every setter in this class stores the value and then raises PropertyChanged under the
        /// property's own name, even when the value is unchanged; nothing is checked, so null or
        /// empty strings are kept as given.
        /// </summary>
        int _iD; public int ID { get { return _iD; } set { _iD = value; OnPropertyChanged("ID"); } }
        string _rID; public string RID { get { return _rID; } set { _rID = value; OnPropertyChanged("RID"); } }
        string _settingCode; public string SettingCode { get { return _settingCode; } set { _settingCode = value; OnPropertyChanged("SettingCode"); } }
        string _settingName; public string SettingName { get { return _settingName; } set { _settingName = value; OnPropertyChanged("SettingName"); } }
        string _wxAppID; public string WxAppID { get { return _wxAppID; } set { _wxAppID = value; OnPropertyChanged("WxAppID"); } }
        string _wxMchID; public string WxMchID { get { return _wxMchID; } set { _wxMchID = value; OnPropertyChanged("WxMchID"); } }
        string _wxKey; public string WxKey { get { return _wxKey; } set { _wxKey = value; OnPropertyChanged("WxKey"); } }
        string _wxAppSecert; public string WxAppSecert { get { return _wxAppSecert; } set { _wxAppSecert = value; OnPropertyChanged("WxAppSecert"); } }
        string _wxLocalIP; public string WxLocalIP { get { return _wxLocalIP; } set { _wxLocalIP = value; OnPropertyChanged("WxLocalIP"); } }
        string _wxNotifyUrl; public string WxNotifyUrl { get { return _wxNotifyUrl; } set { _wxNotifyUrl = value; OnPropertyChanged("WxNotifyUrl"); } }
        int _wxExpire; public int WxExpire { get { return _wxExpire; } set { _wxExpire = value; OnPropertyChanged("WxExpire"); } }
        string _aliAppID; public string AliAppID { get { return _aliAppID; } set { _aliAppID = value; OnPropertyChanged("AliAppID"); } }
        string _aliPublicKey; public string AliPublicKey { get { return _aliPublicKey; } set { _aliPublicKey = value; OnPropertyChanged("AliPublicKey"); } }
        string _aliMerchantPublicKey; public string AliMerchantPublicKey { get { return _aliMerchantPublicKey; } set { _aliMerchantPublicKey = value; OnPropertyChanged("AliMerchantPublicKey"); } }
        string _aliMerchantPrivateKey; public string AliMerchantPrivateKey { get { return _aliMerchantPrivateKey; } set { _aliMerchantPrivateKey = value; OnPropertyChanged("AliMerchantPrivateKey"); } }
        string _aliPID; public string AliPID { get { return _aliPID; } set { _aliPID = value; OnPropertyChanged("AliPID"); } }
        string _remark; public string Remark { get { return _remark; } set { _remark = value; OnPropertyChanged("Remark"); } }
    }

    public class PayAccountSet : PayAccount
    {
        public List<string> ChangeList { get; set; }
    }

    public class CashSettingDelete
    {
        public string RID { get; set; }
    }

    public class RequestCashSettingDelete
    {
        /// <summary>
        /// Server deletes each listed RID and fails only when no row at all was removed, so a list
        /// of one known and one unknown RID succeeds with a count of 1; a null list removes nothing
        /// and fails.
        /// </summary>
        public List<CashSettingDelete> ExtendList { get; set; }
    }

    /// <summary>
    /// 收银设备：秤与支付账户的绑定
    /// </summary>
    public class CashDevice
    {
        public int ID { get; set; }
        public string RID { get; set; }
        /// <summary>
        /// Holds the account's SettingCode, not its RID; Server refuses to store a cash device
        /// unless both that account and a device with this Device_Info exist.
        /// </summary>
        public string SettingCode { get; set; }
        public string Device_Info { get; set; }
        public string Remark { get; set; }
    }

    public class RequestCashDeviceAdd
    {
        public string RID { get; set; }
        /// <summary>
        /// Server copies this value into CashDevice.SettingCode and looks the account up by
        /// SettingCode with it; the request's RID is not read when adding.
        /// </summary>
        public string SettingRID { get; set; }
        public string Device_Info { get; set; }
        public string Remark { get; set; }
    }

    public class RequestCashDeviceUpdate : CashDevice
    {
        public string SettingRID { get; set; }
    }

    public class CashDeviceDelete
    {
        public string RID { get; set; }
    }

    public class RequestCashDeviceDelete
    {
        public List<CashDeviceDelete> ExtendList { get; set; }
    }

    /// <summary>
    /// 支付记录：PayType 1微信 2支付宝；Payed 0/1；CreateOn格式为yyyy-MM-dd HH:mm:ss
    /// </summary>
    public class PayHistoryItem
    {
        public int ID { get; set; }
        public string out_trade_no { get; set; }
        public string Device_Info { get; set; }
        public int PayType { get; set; }
        /// <summary>
        /// Closing sets only Closed and leaves Payed alone; Server refuses to close an order that
        /// is already closed, and then marks every row with the same out_trade_no.
        /// </summary>
        public bool Closed { get; set; }
        public int Payed { get; set; }
        public string CreateOn { get; set; }
    }

    public class RequestCloseOrder
    {
        public string device_info { get; set; }
        public string out_trade_no { get; set; }
    }

    /// <summary>
    /// Has no members; a successful close returns one as Data, which Json.NET writes as an empty
    /// object.
    /// </summary>
    public class OrderCloseByWechat
    {
    }

    public class OrderCloseByAlipay
    {
    }
}
