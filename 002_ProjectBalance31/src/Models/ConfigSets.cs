/*
 * Holds the application settings as one bindable object: server address and port, a timeout, a
 * page size, a pause between work cycles, and a set of flags and header texts for the record
 * table's columns. Each setter stores the value and then raises PropertyChanged with the
 * property's name. There is no equality check, so assigning the same value again still notifies
 * any bound view. FullServerUrl is the only derived member; it has no backing field and is rebuilt
 * from Server_IP and Server_Port on each read. All state lives in the instance's own fields, so
 * each ConfigSets is independent of any other.
 */
using System.ComponentModel;

namespace ProjectBalance31.Models
{
    public class ConfigSets : INotifyPropertyChanged
    {
        #region 服务器地址
        /// <summary>
        /// Defaults to null until assigned. FullServerUrl reads it through the Server_IP getter,
        /// and a null value there becomes an empty string in the interpolated result.
        /// </summary>
        private string _server_IP;
        /// <summary>
        /// Any string is stored; no format check is done. A value that already carries a port is
        /// copied into FullServerUrl before the colon, so "localhost:80" with port 8080 gives
        /// "localhost:80:8080".
        /// </summary>
        public string Server_IP
        {
            get { return _server_IP; }
            set
            {
                // The notification name passed below is a string literal, as in every setter of
                // this class. Renaming the property without changing the literal means bindings to
                // the new name get no updates.
                _server_IP = value;
                OnPropertyChanged("Server_IP");
            }
        }

        /// <summary>
        /// Backing store for Server_Port, written as a private auto-property rather than a field.
        /// The getter and setter below only read and assign it, so it behaves like the other
        /// backing fields and starts at 0.
        /// </summary>
        private int _server_Port { get; set; }
        public int Server_Port
        {
            get { return _server_Port; }
            set
            {
                _server_Port = value;
                OnPropertyChanged("Server_Port");
            }
        }

        /// <summary>
        /// Read-only and computed on demand, so its value is never cached. For Server_IP
        /// "localhost" and Server_Port 8080 it returns "localhost:8080"; with the defaults (null
        /// and 0) it returns ":0". The setters of Server_IP and Server_Port raise only their own
        /// names.
        /// </summary>
        public string FullServerUrl
        {
            get { return $"{Server_IP}:{Server_Port}"; }
        }
        #endregion
        /// <summary>
        /// 超时时间
        /// </summary>
        private double _server_TimeOutSecond;
        /// <summary>
        /// Stored as given. Nothing here rejects zero, negative or NaN values, and since it is a
        /// double, fractions such as 0.5 are kept.
        /// </summary>
        public double Server_TimeOutSecond
        {
            get { return _server_TimeOutSecond; }
            set
            {
                _server_TimeOutSecond = value;
                OnPropertyChanged("Server_TimeOutSecond");
            }
        }

        /// <summary>
        /// 分页查询时每页条数
        /// </summary>
        private int _server_PageSize;
        /// <summary>
        /// Like the other numeric settings it starts at 0 and accepts any int, including zero or
        /// negative page sizes.
        /// </summary>
        public int Server_PageSize
        {
            get { return _server_PageSize; }
            set
            {
                _server_PageSize = value;
                OnPropertyChanged("Server_PageSize");
            }
        }

        /// <summary>
        /// 每次间隔多长时间
        /// </summary>
        private double _doWork_TimeSleepSecond;
        /// <summary>
        /// Stored as a double, so fractional intervals such as 1.5 are kept as given; no lower
        /// bound is applied here.
        /// </summary>
        public double DoWork_TimeSleepSecond
        {
            get { return _doWork_TimeSleepSecond; }
            set
            {
                _doWork_TimeSleepSecond = value;
                OnPropertyChanged("DoWork_TimeSleepSecond");
            }
        }

        #region 数据表头
        /// <summary>
        /// Each Enable_ flag in this region is a plain bool that starts as false until assigned.
        /// Each one is stored and notified on its own, with no member tying one flag to another.
        /// </summary>
        private bool _enable_Device_Info;
        /// <summary>
        /// 显示设备信息
        /// </summary>
        public bool Enable_Device_Info
        {
            get { return _enable_Device_Info; }
            set
            {
                _enable_Device_Info = value;
                OnPropertyChanged("Enable_Device_Info");
            }
        }


        /// <summary>
        /// 货物名称
        /// </summary>
        private bool _enable_goods;
        public bool Enable_goods
        {
            get { return _enable_goods; }
            set
            {
                _enable_goods = value;
                OnPropertyChanged("Enable_goods");
            }
        }

        /// <summary>
        /// 称重类型
        /// </summary>
        private bool _enable_RecordType;
        public bool Enable_RecordType
        {
            get { return _enable_RecordType; }
            set
            {
                _enable_RecordType = value;
                OnPropertyChanged("Enable_RecordType");
            }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        private bool _enable_customer;
        public bool Enable_customer
        {
            get { return _enable_customer; }
            set
            {
                _enable_customer = value;
                OnPropertyChanged("Enable_customer");
            }
        }

        /// <summary>
        /// 毛重(t)
        /// </summary>
        private bool _enable_GrossWeight;
        public bool Enable_GrossWeight
        {
            get { return _enable_GrossWeight; }
            set
            {
                _enable_GrossWeight = value;
                OnPropertyChanged("Enable_GrossWeight");
            }
        }

        /// <summary>
        /// 交易市场(公司名称)
        /// </summary>
        private bool _enable_CorpNameCn;
        public bool Enable_CorpNameCn
        {
            get { return _enable_CorpNameCn; }
            set
            {
                _enable_CorpNameCn = value;
                OnPropertyChanged("Enable_CorpNameCn");
            }
        }

        /// <summary>
        /// 皮重(t)
        /// </summary>
        private bool _enable_TareWeight;
        public bool Enable_TareWeight
        {
            get { return _enable_TareWeight; }
            set
            {
                _enable_TareWeight = value;
                OnPropertyChanged("Enable_TareWeight");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private bool _enable_Remark;
        public bool Enable_Remark
        {
            get { return _enable_Remark; }
            set
            {
                _enable_Remark = value;
                OnPropertyChanged("Enable_Remark");
            }
        }

        /// <summary>
        /// 净重(t)
        /// </summary>
        private bool _enable_NetWeight;
        public bool Enable_NetWeight
        {
            get { return _enable_NetWeight; }
            set
            {
                _enable_NetWeight = value;
                OnPropertyChanged("Enable_NetWeight");
            }
        }

        /// <summary>
        /// 单价(元/t)
        /// </summary>
        private bool _enable_unitprice;
        public bool Enable_unitprice
        {
            get { return _enable_unitprice; }
            set
            {
                _enable_unitprice = value;
                OnPropertyChanged("Enable_unitprice");
            }
        }

        /// <summary>
        /// 称重时间
        /// </summary>
        private bool _enable_timeStart;
        public bool Enable_timeStart
        {
            get { return _enable_timeStart; }
            set
            {
                _enable_timeStart = value;
                OnPropertyChanged("Enable_timeStart");
            }
        }


        /// <summary>
        /// 货款(元)
        /// </summary>
        private bool _enable_Amount;
        public bool Enable_Amount
        {
            get { return _enable_Amount; }
            set
            {
                _enable_Amount = value;
                OnPropertyChanged("Enable_Amount");
            }
        }

        /// <summary>
        /// 计价单位
        /// </summary>
        private bool _enable_Unit;
        public bool Enable_Unit
        {
            get { return _enable_Unit; }
            set
            {
                _enable_Unit = value;
                OnPropertyChanged("Enable_Unit");
            }
        }

        /// <summary>
        /// Extvalue1
        /// </summary>
        private bool _enable_extvalue1;
        /// <summary>
        /// Each of the eight extvalue slots pairs an Enable_extvalueN flag with a Header_extvalueN
        /// string. The two members of a pair are stored and notified independently, so setting one
        /// never changes the other.
        /// </summary>
        public bool Enable_extvalue1
        {
            get { return _enable_extvalue1; }
            set
            {
                _enable_extvalue1 = value;
                OnPropertyChanged("Enable_extvalue1");
            }
        }


        /// <summary>
        /// Header text for slot 1. It starts as null, and a null or empty value is stored as given
        /// with no fallback text; the same holds for the other seven header strings.
        /// </summary>
        private string _header_extvalue1;
        public string Header_extvalue1
        {
            get { return _header_extvalue1; }
            set
            {
                _header_extvalue1 = value;
                OnPropertyChanged("Header_extvalue1");
            }
        }

        /// <summary>
        /// Extvalue2
        /// </summary>
        private bool _enable_extvalue2;
        public bool Enable_extvalue2
        {
            get { return _enable_extvalue2; }
            set
            {
                _enable_extvalue2 = value;
                OnPropertyChanged("Enable_extvalue2");
            }
        }

        private string _header_extvalue2;
        public string Header_extvalue2
        {
            get { return _header_extvalue2; }
            set
            {
                _header_extvalue2 = value;
                OnPropertyChanged("Header_extvalue2");
            }
        }

        /// <summary>
        /// Extvalue3
        /// </summary>
        private bool _enable_extvalue3;
        public bool Enable_extvalue3
        {
            get { return _enable_extvalue3; }
            set
            {
                _enable_extvalue3 = value;
                OnPropertyChanged("Enable_extvalue3");
            }
        }

        private string _header_extvalue3;
        public string Header_extvalue3
        {
            get { return _header_extvalue3; }
            set
            {
                _header_extvalue3 = value;
                OnPropertyChanged("Header_extvalue3");
            }
        }

        /// <summary>
        /// Extvalue4
        /// </summary>
        private bool _enable_extvalue4;
        public bool Enable_extvalue4
        {
            get { return _enable_extvalue4; }
            set
            {
                _enable_extvalue4 = value;
                OnPropertyChanged("Enable_extvalue4");
            }
        }
        private string _header_extvalue4;
        public string Header_extvalue4
        {
            get { return _header_extvalue4; }
            set
            {
                _header_extvalue4 = value;
                OnPropertyChanged("Header_extvalue4");
            }
        }

        /// <summary>
        /// Extvalue5
        /// </summary>
        private bool _enable_extvalue5;
        public bool Enable_extvalue5
        {
            get { return _enable_extvalue5; }
            set
            {
                _enable_extvalue5 = value;
                OnPropertyChanged("Enable_extvalue5");
            }
        }
        private string _header_extvalue5;
        public string Header_extvalue5
        {
            get { return _header_extvalue5; }
            set
            {
                _header_extvalue5 = value;
                OnPropertyChanged("Header_extvalue5");
            }
        }

        /// <summary>
        /// Extvalue6
        /// </summary>
        private bool _enable_extvalue6;
        public bool Enable_extvalue6
        {
            get { return _enable_extvalue6; }
            set
            {
                _enable_extvalue6 = value;
                OnPropertyChanged("Enable_extvalue6");
            }
        }
        private string _header_extvalue6;
        public string Header_extvalue6
        {
            get { return _header_extvalue6; }
            set
            {
                _header_extvalue6 = value;
                OnPropertyChanged("Header_extvalue6");
            }
        }

        /// <summary>
        /// Extvalue7
        /// </summary>
        private bool _enable_extvalue7;
        public bool Enable_extvalue7
        {
            get { return _enable_extvalue7; }
            set
            {
                _enable_extvalue7 = value;
                OnPropertyChanged("Enable_extvalue7");
            }
        }
        private string _header_extvalue7;
        public string Header_extvalue7
        {
            get { return _header_extvalue7; }
            set
            {
                _header_extvalue7 = value;
                OnPropertyChanged("Header_extvalue7");
            }
        }

        /// <summary>
        /// Extvalue8
        /// </summary>
        private bool _enable_extvalue8;
        public bool Enable_extvalue8
        {
            get { return _enable_extvalue8; }
            set
            {
                _enable_extvalue8 = value;
                OnPropertyChanged("Enable_extvalue8");
            }
        }
        private string _header_extvalue8;
        public string Header_extvalue8
        {
            get { return _header_extvalue8; }
            set
            {
                _header_extvalue8 = value;
                OnPropertyChanged("Header_extvalue8");
            }
        }

        #endregion

        #region INotifyPropertyChanged接口实现
        /// <summary>
        /// Raises PropertyChanged with this instance as sender and the given name passed through
        /// unchanged. When no handler is attached the call does nothing, so setters can run before
        /// any view binds.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        /// <summary>
        /// Subscribers receive one event per setter call, each carrying only the name of the
        /// property that was assigned.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
