/*
 * Holds a set of string and bool values as bindable properties that notify listeners whenever any
 * of them is assigned. Most entries come in pairs: an Enable_ bool and a Header_ string that share
 * a suffix. Header_ID, Header_GroupName and the eight Header_Ini properties stand alone. Every
 * setter stores into its private backing field and then calls OnPropertyChanged with its own name,
 * which raises PropertyChanged for whatever listener has subscribed. No setter validates its
 * value, so the object keeps whatever it is given, null included.
 */
using System.ComponentModel;

namespace ProjectBalance31.Models
{
    /// <summary>
    /// The class has no constructor, so a fresh instance starts with every Enable_ flag false and
    /// every Header_ string null. Callers must assign each value they need, and each assignment
    /// notifies separately, so filling in every field raises one event per property.
    /// </summary>
    public class DataGridHead_Record : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are meant to be read and written only through the matching properties
        /// below. Writing a field directly changes the value without raising PropertyChanged, so
        /// bound listeners keep showing the old value.
        /// </summary>
        string _header_ID;
        string _header_GroupName;

        /// <summary>
        /// From here the fields come in Enable_/Header_ pairs with the same suffix, one pair per
        /// entry, running from Device_Info through goods, RecordType and the rest down to
        /// extvalue8.
        /// </summary>
        bool _enable_Device_Info;
        string _header_Device_Info;

        bool _enable_goods;
        string _header_goods;

        bool _enable_RecordType;
        string _header_RecordType;

        bool _enable_customer;
        string _header_customer;

        bool _enable_GrossWeight;
        string _header_GrossWeight;

        bool _enable_CorpNameCn;
        string _header_CorpNameCn;    
        
        bool _enable_TareWeight;
        string _header_TareWeight;

        bool _enable_Remark;
        string _header_Remark;

        bool _enable_NetWeight;
        string _header_NetWeight;

        bool _enable_unitprice;
        string _header_unitprice;

        bool _enable_timeStart;
        string _header_timeStart;

        bool _enable_Amount;
        string _header_Amount;

        bool _enable_Unit;
        string _header_Unit;
        
        /// <summary>
        /// The eight extvalue pairs follow the same pattern as the named ones and are numbered 1 to
        /// 8 with no shared array or loop. Adding a ninth means a new field pair, a new property
        /// pair and a new name literal.
        /// </summary>
        bool _enable_extvalue1;
        string _header_extvalue1;

        bool _enable_extvalue2;
        string _header_extvalue2;

        bool _enable_extvalue3;
        string _header_extvalue3;

        bool _enable_extvalue4;
        string _header_extvalue4;

        bool _enable_extvalue5;
        string _header_extvalue5;

        bool _enable_extvalue6;
        string _header_extvalue6;

        bool _enable_extvalue7;
        string _header_extvalue7;

        bool _enable_extvalue8;
        string _header_extvalue8;

        /// <summary>
        /// These eight Header_Ini strings have no Enable_ flag beside them, unlike the pairs above.
        /// </summary>
        string _header_IniCode;
        string _header_IniLower;
        string _header_IniUpper;
        string _header_IniTare;
        string _header_IniPieceWeight;
        string _header_IniType;
        string _header_IniSpecification;
        string _header_IniName;





        /// <summary>
        /// Every property has the same shape: the getter returns the backing field, and the setter
        /// writes the field first and then notifies. A handler that reads the property inside
        /// PropertyChanged therefore already sees the new value. The string literal passed to
        /// OnPropertyChanged must equal the property name exactly, because listeners match on that
        /// name. A mismatch leaves them stale with no error raised.
        /// </summary>
        public string Header_ID { get { return _header_ID; } set { _header_ID = value; OnPropertyChanged("Header_ID"); } }
        public string Header_GroupName { get { return _header_GroupName; } set { _header_GroupName = value; OnPropertyChanged("Header_GroupName"); } }

        /// <summary>
        /// Assigning the same value twice still raises PropertyChanged both times, because the
        /// setter never compares old and new. For example, setting Enable_Device_Info to true when
        /// it is already true notifies again.
        /// </summary>
        public bool Enable_Device_Info { get { return _enable_Device_Info; } set { _enable_Device_Info = value; OnPropertyChanged("Enable_Device_Info"); } }
        public string Header_Device_Info { get { return _header_Device_Info; } set { _header_Device_Info = value; OnPropertyChanged("Header_Device_Info"); } }


        public bool Enable_goods { get { return _enable_goods; } set { _enable_goods = value; OnPropertyChanged("Enable_goods"); } }
        public string Header_goods { get { return _header_goods; } set { _header_goods = value; OnPropertyChanged("Header_goods"); } }


        public bool Enable_RecordType { get { return _enable_RecordType; } set { _enable_RecordType = value; OnPropertyChanged("Enable_RecordType"); } }
        public string Header_RecordType { get { return _header_RecordType; } set { _header_RecordType = value; OnPropertyChanged("Header_RecordType"); } }


        public bool Enable_customer { get { return _enable_customer; } set { _enable_customer = value; OnPropertyChanged("Enable_customer"); } }
        public string Header_customer { get { return _header_customer; } set { _header_customer = value; OnPropertyChanged("Header_customer"); } }

        
        public bool Enable_GrossWeight { get { return _enable_GrossWeight; } set { _enable_GrossWeight = value; OnPropertyChanged("Enable_GrossWeight"); } }
        public string Header_GrossWeight { get { return _header_GrossWeight; } set { _header_GrossWeight = value; OnPropertyChanged("Header_GrossWeight"); } }


        public bool Enable_CorpNameCn { get { return _enable_CorpNameCn; } set { _enable_CorpNameCn = value; OnPropertyChanged("Enable_CorpNameCn"); } }
        public string Header_CorpNameCn { get { return _header_CorpNameCn; } set { _header_CorpNameCn = value; OnPropertyChanged("Header_CorpNameCn"); } }


        public bool Enable_TareWeight { get { return _enable_TareWeight; } set { _enable_TareWeight = value; OnPropertyChanged("Enable_TareWeight"); } }
        public string Header_TareWeight { get { return _header_TareWeight; } set { _header_TareWeight = value; OnPropertyChanged("Header_TareWeight"); } }


        public bool Enable_Remark { get { return _enable_Remark; } set { _enable_Remark = value; OnPropertyChanged("Enable_Remark"); } }
        public string Header_Remark { get { return _header_Remark; } set { _header_Remark = value; OnPropertyChanged("Header_Remark"); } }


        public bool Enable_NetWeight { get { return _enable_NetWeight; } set { _enable_NetWeight = value; OnPropertyChanged("Enable_NetWeight"); } }
        public string Header_NetWeight { get { return _header_NetWeight; } set { _header_NetWeight = value; OnPropertyChanged("Header_NetWeight"); } }


        public bool Enable_unitprice { get { return _enable_unitprice; } set { _enable_unitprice = value; OnPropertyChanged("Enable_unitprice"); } }
        public string Header_unitprice { get { return _header_unitprice; } set { _header_unitprice = value; OnPropertyChanged("Header_unitprice"); } }


        public bool Enable_timeStart { get { return _enable_timeStart; } set { _enable_timeStart = value; OnPropertyChanged("Enable_timeStart"); } }
        public string Header_timeStart { get { return _header_timeStart; } set { _header_timeStart = value; OnPropertyChanged("Header_timeStart"); } }


        public bool Enable_Amount { get { return _enable_Amount; } set { _enable_Amount = value; OnPropertyChanged("Enable_Amount"); } }
        public string Header_Amount { get { return _header_Amount; } set { _header_Amount = value; OnPropertyChanged("Header_Amount"); } }


        public bool Enable_Unit { get { return _enable_Unit; } set { _enable_Unit = value; OnPropertyChanged("Enable_Unit"); } }
        public string Header_Unit { get { return _header_Unit; } set { _header_Unit = value; OnPropertyChanged("Header_Unit"); } }


        /// <summary>
        /// The numbered extvalue properties behave exactly like the named pairs above. Each
        /// Enable_extvalueN is independent of its Header_extvalueN, so setting one never changes or
        /// notifies for the other.
        /// </summary>
        public bool Enable_extvalue1 { get { return _enable_extvalue1; } set { _enable_extvalue1 = value; OnPropertyChanged("Enable_extvalue1"); } }
        public string Header_extvalue1 { get { return _header_extvalue1; } set { _header_extvalue1 = value; OnPropertyChanged("Header_extvalue1"); } }


        public bool Enable_extvalue2 { get { return _enable_extvalue2; } set { _enable_extvalue2 = value; OnPropertyChanged("Enable_extvalue2"); } }
        public string Header_extvalue2 { get { return _header_extvalue2; } set { _header_extvalue2 = value; OnPropertyChanged("Header_extvalue2"); } }


        public bool Enable_extvalue3 { get { return _enable_extvalue3; } set { _enable_extvalue3 = value; OnPropertyChanged("Enable_extvalue3"); } }
        public string Header_extvalue3 { get { return _header_extvalue3; } set { _header_extvalue3 = value; OnPropertyChanged("Header_extvalue3"); } }

        
        public bool Enable_extvalue4 { get { return _enable_extvalue4; } set { _enable_extvalue4 = value; OnPropertyChanged("Enable_extvalue4"); } }
        public string Header_extvalue4 { get { return _header_extvalue4; } set { _header_extvalue4 = value; OnPropertyChanged("Header_extvalue4"); } }


        public bool Enable_extvalue5 { get { return _enable_extvalue5; } set { _enable_extvalue5 = value; OnPropertyChanged("Enable_extvalue5"); } }
        public string Header_extvalue5 { get { return _header_extvalue5; } set { _header_extvalue5 = value; OnPropertyChanged("Header_extvalue5"); } }


        public bool Enable_extvalue6 { get { return _enable_extvalue6; } set { _enable_extvalue6 = value; OnPropertyChanged("Enable_extvalue6"); } }
        public string Header_extvalue6 { get { return _header_extvalue6; } set { _header_extvalue6 = value; OnPropertyChanged("Header_extvalue6"); } }


        public bool Enable_extvalue7 { get { return _enable_extvalue7; } set { _enable_extvalue7 = value; OnPropertyChanged("Enable_extvalue7"); } }
        public string Header_extvalue7 { get { return _header_extvalue7; } set { _header_extvalue7 = value; OnPropertyChanged("Header_extvalue7"); } }


        public bool Enable_extvalue8 { get { return _enable_extvalue8; } set { _enable_extvalue8 = value; OnPropertyChanged("Enable_extvalue8"); } }
        public string Header_extvalue8 { get { return _header_extvalue8; } set { _header_extvalue8 = value; OnPropertyChanged("Header_extvalue8"); } }


        /// <summary>
        /// Like Header_ID and Header_GroupName, these properties notify on every assignment but
        /// have no Enable_ companion to pair with.
        /// </summary>
        public string Header_IniCode { get { return _header_IniCode; } set { _header_IniCode = value; OnPropertyChanged("Header_IniCode"); } }
        public string Header_IniLower { get { return _header_IniLower; } set { _header_IniLower = value; OnPropertyChanged("Header_IniLower"); } }
        public string Header_IniUpper { get { return _header_IniUpper; } set { _header_IniUpper = value; OnPropertyChanged("Header_IniUpper"); } }
        public string Header_IniTare { get { return _header_IniTare; } set { _header_IniTare = value; OnPropertyChanged("Header_IniTare"); } }
        public string Header_IniPieceWeight { get { return _header_IniPieceWeight; } set { _header_IniPieceWeight = value; OnPropertyChanged("Header_IniPieceWeight"); } }
        public string Header_IniType { get { return _header_IniType; } set { _header_IniType = value; OnPropertyChanged("Header_IniType"); } }
        public string Header_IniSpecification { get { return _header_IniSpecification; } set { _header_IniSpecification = value; OnPropertyChanged("Header_IniSpecification"); } }
        public string Header_IniName { get { return _header_IniName; } set { _header_IniName = value; OnPropertyChanged("Header_IniName"); } }











        /// <summary>
        /// Every setter shares this helper. It is protected, so a derived class can also raise
        /// notifications for names of its own choosing, including names that match no property
        /// here.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            // The ?. operator reads the event once and skips the call when nothing has subscribed,
            // so setting a property on an unbound instance does nothing beyond storing the value.
            // The sender passed to handlers is this instance.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }     
        /// <summary>
        /// This event implements INotifyPropertyChanged. Handlers run synchronously on the thread
        /// that made the assignment, inside the setter call.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

    }
}
