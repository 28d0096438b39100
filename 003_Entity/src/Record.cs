/*
 * Weighing-record data: every RecordItem setter raises PropertyChanged, so a grid or edit form
 * bound to a record refreshes as fields change. The other classes are a delete request of RIDs,
 * one row of a grouped total, and single-name vendor and material rows. No field is computed from
 * another here; weights, price and amount are each set as given.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// 称重记录；DtDayStart等与RecordType_Edit供编辑框使用，timeStart格式为yyyy-MM-dd HH:mm:ss
    /// </summary>
    public class RecordItem : NotifyBase
    {
        int _iD; public int ID { get { return _iD; } set { _iD = value; OnPropertyChanged("ID"); } }
        string _rID; public string RID { get { return _rID; } set { _rID = value; OnPropertyChanged("RID"); } }
        string _device_Info; public string Device_Info { get { return _device_Info; } set { _device_Info = value; OnPropertyChanged("Device_Info"); } }
        string _corpNameCn; public string CorpNameCn { get { return _corpNameCn; } set { _corpNameCn = value; OnPropertyChanged("CorpNameCn"); } }
        int _recordType; public int RecordType { get { return _recordType; } set { _recordType = value; OnPropertyChanged("RecordType"); } }
        string _recordTypeDisc; public string RecordTypeDisc { get { return _recordTypeDisc; } set { _recordTypeDisc = value; OnPropertyChanged("RecordTypeDisc"); } }
        int _recordType_Edit; public int RecordType_Edit { get { return _recordType_Edit; } set { _recordType_Edit = value; OnPropertyChanged("RecordType_Edit"); } }
        /// <summary>
        /// GrossWeight, TareWeight and NetWeight are independent floats of about seven significant
        /// digits; no setter derives NetWeight, so code that edits one weight must set the others
        /// itself.
        /// </summary>
        float _grossWeight; public float GrossWeight { get { return _grossWeight; } set { _grossWeight = value; OnPropertyChanged("GrossWeight"); } }
        float _tareWeight; public float TareWeight { get { return _tareWeight; } set { _tareWeight = value; OnPropertyChanged("TareWeight"); } }
        float _netWeight; public float NetWeight { get { return _netWeight; } set { _netWeight = value; OnPropertyChanged("NetWeight"); } }
        int _unit; public int unit { get { return _unit; } set { _unit = value; OnPropertyChanged("unit"); } }
        string _unitDict; public string UnitDict { get { return _unitDict; } set { _unitDict = value; OnPropertyChanged("UnitDict"); } }
        /// <summary>
        /// In the yyyy-MM-dd HH:mm:ss form, string order equals time order, so comparing or sorting
        /// timeStart as text gives chronological results; a value in any other form breaks that.
        /// </summary>
        string _timeStart; public string timeStart { get { return _timeStart; } set { _timeStart = value; OnPropertyChanged("timeStart"); } }
        string _timeEnd; public string timeEnd { get { return _timeEnd; } set { _timeEnd = value; OnPropertyChanged("timeEnd"); } }
        string _goods; public string goods { get { return _goods; } set { _goods = value; OnPropertyChanged("goods"); } }
        string _customer; public string customer { get { return _customer; } set { _customer = value; OnPropertyChanged("customer"); } }
        string _remark; public string Remark { get { return _remark; } set { _remark = value; OnPropertyChanged("Remark"); } }
        float _unitprice; public float unitprice { get { return _unitprice; } set { _unitprice = value; OnPropertyChanged("unitprice"); } }
        float _amount; public float Amount { get { return _amount; } set { _amount = value; OnPropertyChanged("Amount"); } }
        string _extvalue1; public string extvalue1 { get { return _extvalue1; } set { _extvalue1 = value; OnPropertyChanged("extvalue1"); } }
        string _extvalue2; public string extvalue2 { get { return _extvalue2; } set { _extvalue2 = value; OnPropertyChanged("extvalue2"); } }
        string _extvalue3; public string extvalue3 { get { return _extvalue3; } set { _extvalue3 = value; OnPropertyChanged("extvalue3"); } }
        string _extvalue4; public string extvalue4 { get { return _extvalue4; } set { _extvalue4 = value; OnPropertyChanged("extvalue4"); } }
        string _extvalue5; public string extvalue5 { get { return _extvalue5; } set { _extvalue5 = value; OnPropertyChanged("extvalue5"); } }
        string _extvalue6; public string extvalue6 { get { return _extvalue6; } set { _extvalue6 = value; OnPropertyChanged("extvalue6"); } }
        string _extvalue7; public string extvalue7 { get { return _extvalue7; } set { _extvalue7 = value; OnPropertyChanged("extvalue7"); } }
        string _extvalue8; public string extvalue8 { get { return _extvalue8; } set { _extvalue8 = value; OnPropertyChanged("extvalue8"); } }
        /// <summary>
        /// The day and the three time parts are not tied to timeStart: setting them changes nothing
        /// else, so whatever saves the edit must combine them itself.
        /// </summary>
        DateTime _dtDayStart; public DateTime DtDayStart { get { return _dtDayStart; } set { _dtDayStart = value; OnPropertyChanged("DtDayStart"); } }
        int _dtHourStart; public int DtHourStart { get { return _dtHourStart; } set { _dtHourStart = value; OnPropertyChanged("DtHourStart"); } }
        int _dtMinuteStart; public int DtMinuteStart { get { return _dtMinuteStart; } set { _dtMinuteStart = value; OnPropertyChanged("DtMinuteStart"); } }
        int _dtSecondStart; public int DtSecondStart { get { return _dtSecondStart; } set { _dtSecondStart = value; OnPropertyChanged("DtSecondStart"); } }
        string _terminalName; public string TerminalName { get { return _terminalName; } set { _terminalName = value; OnPropertyChanged("TerminalName"); } }
    }

    /// <summary>
    /// Adds nothing to RecordItem; Server's update route writes the whole record with no change
    /// list and then returns the row read back by RID.
    /// </summary>
    public class RequestRecordItemUpdate : RecordItem
    {
    }

    public class RidItem
    {
        public string RID { get; set; }
    }

    public class RequestRecordItemDelete
    {
        /// <summary>
        /// Server deletes the listed RIDs one by one and fails only when no row at all was removed;
        /// a null list fails the same way.
        /// </summary>
        public List<RidItem> ExtendList { get; set; }
    }

    /// <summary>
    /// 图表分组：Name为分组值，NetWeight/Amount为组内合计
    /// </summary>
    public class ChartingItem
    {
        /// <summary>
        /// One row per distinct value of the chosen column, ordered by it: records with goods A of
        /// net 10 and 15 and goods B of net 5 give (A, 25) and (B, 5); records with no value form
        /// one group of their own.
        /// </summary>
        public string Name { get; set; }
        public float NetWeight { get; set; }
        public float Amount { get; set; }
    }

    public class VenderItem
    {
        public string VenderName { get; set; }
    }

    public class MaterialItem
    {
        public string MaterialName { get; set; }
    }
}
