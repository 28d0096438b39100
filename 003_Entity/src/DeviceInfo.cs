/*
 * Data classes for device parameters in three groups: local network, print, serial and IO
 * settings; metering and calibration values; and run-time commands. Alongside them are the row
 * type of the device list and a device-to-company link. The three groups and the list row derive
 * from NotifyBase and raise a change notification from every setter, so a bound WPF view refreshes
 * whenever a field is assigned. Each group has a Set subclass that adds ChangeList, the same
 * pattern UserInfoSet uses. The groups share RID and Device_Info, and DeviceItemShow keeps
 * Device_Info plus one RID per group.
 */
using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// 本机参数(网络、打印、串口、IO等)；开关键名即属性名
    /// </summary>
    public class DeviceInfoLocal : NotifyBase
    {
        /// <summary>
        /// Every property below repeats one shape: a backing field, a getter, and a setter that
        /// stores the value and then calls OnPropertyChanged with the name as a string literal.
        /// That literal is not checked against the property, so a rename must change both or
        /// bindings stop updating. The setter does not compare old and new values, so assigning the
        /// same value, say NetWeight 0 again, still raises a notification.
        /// </summary>
        string _rID; public string RID { get { return _rID; } set { _rID = value; OnPropertyChanged("RID"); } }
        /// <summary>
        /// Device_Info appears in all three parameter groups, in DeviceItemShow and in
        /// DeviceItemWithCorpInfo; DeviceItemShow has no RID and holds three RIDs instead.
        /// </summary>
        string _device_Info; public string Device_Info { get { return _device_Info; } set { _device_Info = value; OnPropertyChanged("Device_Info"); } }
        string _a31Version; public string A31Version { get { return _a31Version; } set { _a31Version = value; OnPropertyChanged("A31Version"); } }
        string _a31Description; public string A31Description { get { return _a31Description; } set { _a31Description = value; OnPropertyChanged("A31Description"); } }
        /// <summary>
        /// StateCode is a raw int here; DeviceItemShow adds separate bool flags beside its own
        /// copy, and this class has none.
        /// </summary>
        int _stateCode; public int StateCode { get { return _stateCode; } set { _stateCode = value; OnPropertyChanged("StateCode"); } }
        bool _isOnline; public bool IsOnline { get { return _isOnline; } set { _isOnline = value; OnPropertyChanged("IsOnline"); } }
        /// <summary>
        /// Float keeps about seven significant digits, so a weight of 12345.678 is actually held as
        /// 12345.677734375; DeviceItemShow also keeps a NetWeightString for text.
        /// </summary>
        float _netWeight; public float NetWeight { get { return _netWeight; } set { _netWeight = value; OnPropertyChanged("NetWeight"); } }
        string _corpKey; public string CorpKey { get { return _corpKey; } set { _corpKey = value; OnPropertyChanged("CorpKey"); } }
        string _corpCode; public string CorpCode { get { return _corpCode; } set { _corpCode = value; OnPropertyChanged("CorpCode"); } }
        string _corpNameCn; public string CorpNameCn { get { return _corpNameCn; } set { _corpNameCn = value; OnPropertyChanged("CorpNameCn"); } }
        /// <summary>
        /// LANEnable and the addresses after it are independent; nothing here clears the addresses
        /// when the switch is off, and the address strings are stored without any format check.
        /// </summary>
        bool _lANEnable; public bool LANEnable { get { return _lANEnable; } set { _lANEnable = value; OnPropertyChanged("LANEnable"); } }
        string _localIP; public string LocalIP { get { return _localIP; } set { _localIP = value; OnPropertyChanged("LocalIP"); } }
        string _tCPServerIp; public string TCPServerIp { get { return _tCPServerIp; } set { _tCPServerIp = value; OnPropertyChanged("TCPServerIp"); } }
        /// <summary>
        /// Ports are strings, so text such as "abc" or "70000" is accepted here; converting them to
        /// numbers and checking the 0 to 65535 range is left to whoever reads them.
        /// </summary>
        string _tCPServerPort; public string TCPServerPort { get { return _tCPServerPort; } set { _tCPServerPort = value; OnPropertyChanged("TCPServerPort"); } }
        string _uDPServerIp; public string UDPServerIp { get { return _uDPServerIp; } set { _uDPServerIp = value; OnPropertyChanged("UDPServerIp"); } }
        string _uDPServerPort; public string UDPServerPort { get { return _uDPServerPort; } set { _uDPServerPort = value; OnPropertyChanged("UDPServerPort"); } }
        string _gateway; public string Gateway { get { return _gateway; } set { _gateway = value; OnPropertyChanged("Gateway"); } }
        /// <summary>
        /// The lower-case name is also the notification string; since the class summary ties key
        /// names to property names, renaming it to Netmask would change that key.
        /// </summary>
        string _netmask; public string netmask { get { return _netmask; } set { _netmask = value; OnPropertyChanged("netmask"); } }
        string _mACaddress; public string MACaddress { get { return _mACaddress; } set { _mACaddress = value; OnPropertyChanged("MACaddress"); } }
        string _dNSsever; public string DNSsever { get { return _dNSsever; } set { _dNSsever = value; OnPropertyChanged("DNSsever"); } }
        /// <summary>
        /// WiFiEnable, like LANEnable, is a plain switch with no tie to the wireless fields after
        /// it.
        /// </summary>
        bool _wiFiEnable; public bool WiFiEnable { get { return _wiFiEnable; } set { _wiFiEnable = value; OnPropertyChanged("WiFiEnable"); } }
        string _wSSSID; public string WSSSID { get { return _wSSSID; } set { _wSSSID = value; OnPropertyChanged("WSSSID"); } }
        string _wirelessNetmask; public string wirelessNetmask { get { return _wirelessNetmask; } set { _wirelessNetmask = value; OnPropertyChanged("wirelessNetmask"); } }
        /// <summary>
        /// Spelled staticGatemay in both the property and its notification string; bindings and
        /// keys must use this exact spelling.
        /// </summary>
        string _staticGatemay; public string staticGatemay { get { return _staticGatemay; } set { _staticGatemay = value; OnPropertyChanged("staticGatemay"); } }
        string _staticIp; public string staticIp { get { return _staticIp; } set { _staticIp = value; OnPropertyChanged("staticIp"); } }
        string _nETPPort; public string NETPPort { get { return _nETPPort; } set { _nETPPort = value; OnPropertyChanged("NETPPort"); } }
        string _printCompanyName; public string PrintCompanyName { get { return _printCompanyName; } set { _printCompanyName = value; OnPropertyChanged("PrintCompanyName"); } }
        string _printCompanyWebsite; public string PrintCompanyWebsite { get { return _printCompanyWebsite; } set { _printCompanyWebsite = value; OnPropertyChanged("PrintCompanyWebsite"); } }
        string _printCompanyAddr; public string PrintCompanyAddr { get { return _printCompanyAddr; } set { _printCompanyAddr = value; OnPropertyChanged("PrintCompanyAddr"); } }
        string _printCompanyTel; public string PrintCompanyTel { get { return _printCompanyTel; } set { _printCompanyTel = value; OnPropertyChanged("PrintCompanyTel"); } }
        string _printCompanyLabel; public string PrintCompanyLabel { get { return _printCompanyLabel; } set { _printCompanyLabel = value; OnPropertyChanged("PrintCompanyLabel"); } }
        /// <summary>
        /// The _232 and _485 groups have the same five int fields, stored as plain numbers with no
        /// range checks; only the 485 group adds Addr_485.
        /// </summary>
        int _baudRate_232; public int BaudRate_232 { get { return _baudRate_232; } set { _baudRate_232 = value; OnPropertyChanged("BaudRate_232"); } }
        int _dataBits_232; public int DataBits_232 { get { return _dataBits_232; } set { _dataBits_232 = value; OnPropertyChanged("DataBits_232"); } }
        int _parityMode_232; public int ParityMode_232 { get { return _parityMode_232; } set { _parityMode_232 = value; OnPropertyChanged("ParityMode_232"); } }
        int _stopBits_232; public int StopBits_232 { get { return _stopBits_232; } set { _stopBits_232 = value; OnPropertyChanged("StopBits_232"); } }
        int _tmode_232; public int Tmode_232 { get { return _tmode_232; } set { _tmode_232 = value; OnPropertyChanged("Tmode_232"); } }
        int _baudRate_485; public int BaudRate_485 { get { return _baudRate_485; } set { _baudRate_485 = value; OnPropertyChanged("BaudRate_485"); } }
        int _dataBits_485; public int DataBits_485 { get { return _dataBits_485; } set { _dataBits_485 = value; OnPropertyChanged("DataBits_485"); } }
        int _parityMode_485; public int ParityMode_485 { get { return _parityMode_485; } set { _parityMode_485 = value; OnPropertyChanged("ParityMode_485"); } }
        int _stopBits_485; public int StopBits_485 { get { return _stopBits_485; } set { _stopBits_485 = value; OnPropertyChanged("StopBits_485"); } }
        int _tmode_485; public int Tmode_485 { get { return _tmode_485; } set { _tmode_485 = value; OnPropertyChanged("Tmode_485"); } }
        int _addr_485; public int Addr_485 { get { return _addr_485; } set { _addr_485 = value; OnPropertyChanged("Addr_485"); } }
        /// <summary>
        /// The extension slots follow a fixed type layout shared with ExtMeterage and ExtRun: slots
        /// 1 to 2 are bool, 3 to 8 are int and 9 to 12 are string.
        /// </summary>
        bool _extLocal1; public bool ExtLocal1 { get { return _extLocal1; } set { _extLocal1 = value; OnPropertyChanged("ExtLocal1"); } }
        bool _extLocal2; public bool ExtLocal2 { get { return _extLocal2; } set { _extLocal2 = value; OnPropertyChanged("ExtLocal2"); } }
        int _extLocal3; public int ExtLocal3 { get { return _extLocal3; } set { _extLocal3 = value; OnPropertyChanged("ExtLocal3"); } }
        int _extLocal4; public int ExtLocal4 { get { return _extLocal4; } set { _extLocal4 = value; OnPropertyChanged("ExtLocal4"); } }
        int _extLocal5; public int ExtLocal5 { get { return _extLocal5; } set { _extLocal5 = value; OnPropertyChanged("ExtLocal5"); } }
        int _extLocal6; public int ExtLocal6 { get { return _extLocal6; } set { _extLocal6 = value; OnPropertyChanged("ExtLocal6"); } }
        int _extLocal7; public int ExtLocal7 { get { return _extLocal7; } set { _extLocal7 = value; OnPropertyChanged("ExtLocal7"); } }
        int _extLocal8; public int ExtLocal8 { get { return _extLocal8; } set { _extLocal8 = value; OnPropertyChanged("ExtLocal8"); } }
        string _extLocal9; public string ExtLocal9 { get { return _extLocal9; } set { _extLocal9 = value; OnPropertyChanged("ExtLocal9"); } }
        string _extLocal10; public string ExtLocal10 { get { return _extLocal10; } set { _extLocal10 = value; OnPropertyChanged("ExtLocal10"); } }
        string _extLocal11; public string ExtLocal11 { get { return _extLocal11; } set { _extLocal11 = value; OnPropertyChanged("ExtLocal11"); } }
        string _extLocal12; public string ExtLocal12 { get { return _extLocal12; } set { _extLocal12 = value; OnPropertyChanged("ExtLocal12"); } }
        /// <summary>
        /// IOEnable and each input and output line are separate bools; setting IOEnable to false
        /// leaves the line values as they were.
        /// </summary>
        bool _iOEnable; public bool IOEnable { get { return _iOEnable; } set { _iOEnable = value; OnPropertyChanged("IOEnable"); } }
        bool _iOinput1; public bool IOinput1 { get { return _iOinput1; } set { _iOinput1 = value; OnPropertyChanged("IOinput1"); } }
        bool _iOinput2; public bool IOinput2 { get { return _iOinput2; } set { _iOinput2 = value; OnPropertyChanged("IOinput2"); } }
        bool _iOoutput1; public bool IOoutput1 { get { return _iOoutput1; } set { _iOoutput1 = value; OnPropertyChanged("IOoutput1"); } }
        bool _iOoutput2; public bool IOoutput2 { get { return _iOoutput2; } set { _iOoutput2 = value; OnPropertyChanged("IOoutput2"); } }
        bool _iOoutput3; public bool IOoutput3 { get { return _iOoutput3; } set { _iOoutput3 = value; OnPropertyChanged("IOoutput3"); } }
        bool _iOoutput4; public bool IOoutput4 { get { return _iOoutput4; } set { _iOoutput4 = value; OnPropertyChanged("IOoutput4"); } }
        /// <summary>
        /// PrintMode and the other print codes are bare ints; the meaning of each value is not
        /// defined in this class.
        /// </summary>
        int _printMode; public int PrintMode { get { return _printMode; } set { _printMode = value; OnPropertyChanged("PrintMode"); } }
        string _printLq; public string PrintLq { get { return _printLq; } set { _printLq = value; OnPropertyChanged("PrintLq"); } }
        bool _b_PrintRetZero; public bool b_PrintRetZero { get { return _b_PrintRetZero; } set { _b_PrintRetZero = value; OnPropertyChanged("b_PrintRetZero"); } }
        bool _b_PrintStable; public bool b_PrintStable { get { return _b_PrintStable; } set { _b_PrintStable = value; OnPropertyChanged("b_PrintStable"); } }
        /// <summary>
        /// b_Save is an int, unlike the other b_ fields, which are bools, so a binding that expects
        /// a bool would not match it.
        /// </summary>
        int _b_Save; public int b_Save { get { return _b_Save; } set { _b_Save = value; OnPropertyChanged("b_Save"); } }
        bool _b_PrintAuto; public bool b_PrintAuto { get { return _b_PrintAuto; } set { _b_PrintAuto = value; OnPropertyChanged("b_PrintAuto"); } }
        /// <summary>
        /// Spelled PrintLableSize in the property and in its notification string alike.
        /// </summary>
        int _printLableSize; public int PrintLableSize { get { return _printLableSize; } set { _printLableSize = value; OnPropertyChanged("PrintLableSize"); } }
        int _printCodeType; public int PrintCodeType { get { return _printCodeType; } set { _printCodeType = value; OnPropertyChanged("PrintCodeType"); } }
        bool _printLeadZero; public bool PrintLeadZero { get { return _printLeadZero; } set { _printLeadZero = value; OnPropertyChanged("PrintLeadZero"); } }
        bool _largeScreenEnable; public bool LargeScreenEnable { get { return _largeScreenEnable; } set { _largeScreenEnable = value; OnPropertyChanged("LargeScreenEnable"); } }
        bool _usbHostEnable; public bool UsbHostEnable { get { return _usbHostEnable; } set { _usbHostEnable = value; OnPropertyChanged("UsbHostEnable"); } }
        bool _usbDeviceEnable; public bool UsbDeviceEnable { get { return _usbDeviceEnable; } set { _usbDeviceEnable = value; OnPropertyChanged("UsbDeviceEnable"); } }
        /// <summary>
        /// BatteryVoltage is a float and Brightness an int, and neither setter clamps its value to
        /// a range.
        /// </summary>
        float _batteryVoltage; public float BatteryVoltage { get { return _batteryVoltage; } set { _batteryVoltage = value; OnPropertyChanged("BatteryVoltage"); } }
        int _brightness; public int Brightness { get { return _brightness; } set { _brightness = value; OnPropertyChanged("Brightness"); } }
    }

    /// <summary>
    /// Inherits every notifying property; only ChangeList is a plain auto-property and raises no
    /// notification when it is replaced.
    /// </summary>
    public class DeviceInfoLocalSet : DeviceInfoLocal
    {
        /// <summary>
        /// Names the properties a request concerns by their exact spelling, such as "netmask"
        /// rather than "Netmask".
        /// </summary>
        public List<string> ChangeList { get; set; }
    }

    /// <summary>
    /// 计量参数
    /// </summary>
    public class DeviceInfoMeterage : NotifyBase
    {
        /// <summary>
        /// RID and Device_Info repeat the Local group's first two fields, so records of both groups
        /// carry the same leading pair.
        /// </summary>
        string _rID; public string RID { get { return _rID; } set { _rID = value; OnPropertyChanged("RID"); } }
        string _device_Info; public string Device_Info { get { return _device_Info; } set { _device_Info = value; OnPropertyChanged("Device_Info"); } }
        /// <summary>
        /// CalibrateZero is an int, while CalibrateRate, Range and NonlineaCorrection are strings,
        /// so fractional values are kept as text and parsing is left to the reader.
        /// </summary>
        int _calibrateZero; public int CalibrateZero { get { return _calibrateZero; } set { _calibrateZero = value; OnPropertyChanged("CalibrateZero"); } }
        string _calibrateRate; public string CalibrateRate { get { return _calibrateRate; } set { _calibrateRate = value; OnPropertyChanged("CalibrateRate"); } }
        string _range; public string Range { get { return _range; } set { _range = value; OnPropertyChanged("Range"); } }
        string _nonlineaCorrection; public string NonlineaCorrection { get { return _nonlineaCorrection; } set { _nonlineaCorrection = value; OnPropertyChanged("NonlineaCorrection"); } }
        /// <summary>
        /// ADCode also exists on DeviceItemShow as a separate property; nothing here keeps the two
        /// in step.
        /// </summary>
        int _aDCode; public int ADCode { get { return _aDCode; } set { _aDCode = value; OnPropertyChanged("ADCode"); } }
        /// <summary>
        /// LastCalibrationTim is text, not a DateTime, so no date format is checked or parsed here.
        /// </summary>
        string _lastCalibrationTim; public string LastCalibrationTim { get { return _lastCalibrationTim; } set { _lastCalibrationTim = value; OnPropertyChanged("LastCalibrationTim"); } }
        /// <summary>
        /// CalibrationTimes is a plain field; the setter does not increment it or reject negatives.
        /// </summary>
        int _calibrationTimes; public int CalibrationTimes { get { return _calibrationTimes; } set { _calibrationTimes = value; OnPropertyChanged("CalibrationTimes"); } }
        int _division; public int Division { get { return _division; } set { _division = value; OnPropertyChanged("Division"); } }
        /// <summary>
        /// Point and Unit also exist on DeviceItemShow, which has none of the rest of this group's
        /// fields.
        /// </summary>
        int _point; public int Point { get { return _point; } set { _point = value; OnPropertyChanged("Point"); } }
        int _initialZero; public int InitialZero { get { return _initialZero; } set { _initialZero = value; OnPropertyChanged("InitialZero"); } }
        int _manualZero; public int ManualZero { get { return _manualZero; } set { _manualZero = value; OnPropertyChanged("ManualZero"); } }
        /// <summary>
        /// Zero-tracking speed and range, filtering and boundary strength are bare ints with no
        /// limits enforced here.
        /// </summary>
        int _zeroTrackingSpeed; public int ZeroTrackingSpeed { get { return _zeroTrackingSpeed; } set { _zeroTrackingSpeed = value; OnPropertyChanged("ZeroTrackingSpeed"); } }
        int _zeroTrackingRange; public int ZeroTrackingRange { get { return _zeroTrackingRange; } set { _zeroTrackingRange = value; OnPropertyChanged("ZeroTrackingRange"); } }
        int _filteringAlgorithm; public int FilteringAlgorithm { get { return _filteringAlgorithm; } set { _filteringAlgorithm = value; OnPropertyChanged("FilteringAlgorithm"); } }
        int _boundaryStrength; public int BoundaryStrength { get { return _boundaryStrength; } set { _boundaryStrength = value; OnPropertyChanged("BoundaryStrength"); } }
        /// <summary>
        /// stabilize, an int, is separate from StabilizeFlag, a bool; the lower-case name is kept
        /// in its notification string as well.
        /// </summary>
        int _stabilize; public int stabilize { get { return _stabilize; } set { _stabilize = value; OnPropertyChanged("stabilize"); } }
        /// <summary>
        /// These three flags also appear on DeviceItemShow as its own properties.
        /// </summary>
        bool _stabilizeFlag; public bool StabilizeFlag { get { return _stabilizeFlag; } set { _stabilizeFlag = value; OnPropertyChanged("StabilizeFlag"); } }
        bool _netFlag; public bool NetFlag { get { return _netFlag; } set { _netFlag = value; OnPropertyChanged("NetFlag"); } }
        bool _zeroFlag; public bool ZeroFlag { get { return _zeroFlag; } set { _zeroFlag = value; OnPropertyChanged("ZeroFlag"); } }
        int _aDSpeed; public int ADSpeed { get { return _aDSpeed; } set { _aDSpeed = value; OnPropertyChanged("ADSpeed"); } }
        bool _alarm; public bool Alarm { get { return _alarm; } set { _alarm = value; OnPropertyChanged("Alarm"); } }
        bool _autoSetZero; public bool AutoSetZero { get { return _autoSetZero; } set { _autoSetZero = value; OnPropertyChanged("AutoSetZero"); } }
        bool _printRound; public bool PrintRound { get { return _printRound; } set { _printRound = value; OnPropertyChanged("PrintRound"); } }
        int _unit; public int Unit { get { return _unit; } set { _unit = value; OnPropertyChanged("Unit"); } }
        bool _extMeterage1; public bool ExtMeterage1 { get { return _extMeterage1; } set { _extMeterage1 = value; OnPropertyChanged("ExtMeterage1"); } }
        bool _extMeterage2; public bool ExtMeterage2 { get { return _extMeterage2; } set { _extMeterage2 = value; OnPropertyChanged("ExtMeterage2"); } }
        int _extMeterage3; public int ExtMeterage3 { get { return _extMeterage3; } set { _extMeterage3 = value; OnPropertyChanged("ExtMeterage3"); } }
        int _extMeterage4; public int ExtMeterage4 { get { return _extMeterage4; } set { _extMeterage4 = value; OnPropertyChanged("ExtMeterage4"); } }
        int _extMeterage5; public int ExtMeterage5 { get { return _extMeterage5; } set { _extMeterage5 = value; OnPropertyChanged("ExtMeterage5"); } }
        int _extMeterage6; public int ExtMeterage6 { get { return _extMeterage6; } set { _extMeterage6 = value; OnPropertyChanged("ExtMeterage6"); } }
        int _extMeterage7; public int ExtMeterage7 { get { return _extMeterage7; } set { _extMeterage7 = value; OnPropertyChanged("ExtMeterage7"); } }
        int _extMeterage8; public int ExtMeterage8 { get { return _extMeterage8; } set { _extMeterage8 = value; OnPropertyChanged("ExtMeterage8"); } }
        /// <summary>
        /// TareWeight takes the place of ExtMeterage9 in the numbered run and keeps that slot's
        /// string type.
        /// </summary>
        string _tareWeight; public string TareWeight { get { return _tareWeight; } set { _tareWeight = value; OnPropertyChanged("TareWeight"); } }
        string _extMeterage10; public string ExtMeterage10 { get { return _extMeterage10; } set { _extMeterage10 = value; OnPropertyChanged("ExtMeterage10"); } }
        string _extMeterage11; public string ExtMeterage11 { get { return _extMeterage11; } set { _extMeterage11 = value; OnPropertyChanged("ExtMeterage11"); } }
        string _extMeterage12; public string ExtMeterage12 { get { return _extMeterage12; } set { _extMeterage12 = value; OnPropertyChanged("ExtMeterage12"); } }
    }

    /// <summary>
    /// Adds ChangeList to the metering group, the same way DeviceInfoLocalSet does for the local
    /// group.
    /// </summary>
    public class DeviceInfoMeterageSet : DeviceInfoMeterage
    {
        public List<string> ChangeList { get; set; }
    }

    /// <summary>
    /// 运行参数；KTare去皮、SetZero置零为远程命令
    /// </summary>
    public class DeviceInfoRun : NotifyBase
    {
        /// <summary>
        /// This group starts with the same RID and Device_Info pair as the other two.
        /// </summary>
        string _rID; public string RID { get { return _rID; } set { _rID = value; OnPropertyChanged("RID"); } }
        string _device_Info; public string Device_Info { get { return _device_Info; } set { _device_Info = value; OnPropertyChanged("Device_Info"); } }
        /// <summary>
        /// KTare and SetZero are plain bools; the setter only stores the value and notifies, and
        /// sends nothing itself.
        /// </summary>
        bool _kTare; public bool KTare { get { return _kTare; } set { _kTare = value; OnPropertyChanged("KTare"); } }
        bool _setZero; public bool SetZero { get { return _setZero; } set { _setZero = value; OnPropertyChanged("SetZero"); } }
        bool _extRun1; public bool ExtRun1 { get { return _extRun1; } set { _extRun1 = value; OnPropertyChanged("ExtRun1"); } }
        bool _extRun2; public bool ExtRun2 { get { return _extRun2; } set { _extRun2 = value; OnPropertyChanged("ExtRun2"); } }
        int _extRun3; public int ExtRun3 { get { return _extRun3; } set { _extRun3 = value; OnPropertyChanged("ExtRun3"); } }
        int _extRun4; public int ExtRun4 { get { return _extRun4; } set { _extRun4 = value; OnPropertyChanged("ExtRun4"); } }
        int _extRun5; public int ExtRun5 { get { return _extRun5; } set { _extRun5 = value; OnPropertyChanged("ExtRun5"); } }
        int _extRun6; public int ExtRun6 { get { return _extRun6; } set { _extRun6 = value; OnPropertyChanged("ExtRun6"); } }
        int _extRun7; public int ExtRun7 { get { return _extRun7; } set { _extRun7 = value; OnPropertyChanged("ExtRun7"); } }
        int _extRun8; public int ExtRun8 { get { return _extRun8; } set { _extRun8 = value; OnPropertyChanged("ExtRun8"); } }
        string _extRun9; public string ExtRun9 { get { return _extRun9; } set { _extRun9 = value; OnPropertyChanged("ExtRun9"); } }
        string _extRun10; public string ExtRun10 { get { return _extRun10; } set { _extRun10 = value; OnPropertyChanged("ExtRun10"); } }
        string _extRun11; public string ExtRun11 { get { return _extRun11; } set { _extRun11 = value; OnPropertyChanged("ExtRun11"); } }
        string _extRun12; public string ExtRun12 { get { return _extRun12; } set { _extRun12 = value; OnPropertyChanged("ExtRun12"); } }
    }

    /// <summary>
    /// Adds ChangeList to the run group; as with the other Set classes, the list itself raises no
    /// notification.
    /// </summary>
    public class DeviceInfoRunSet : DeviceInfoRun
    {
        public List<string> ChangeList { get; set; }
    }

    /// <summary>
    /// 设备监控列表的一行，由Local/Meterage/Run三类数据合并而成
    /// </summary>
    public class DeviceItemShow : NotifyBase
    {
        /// <summary>
        /// This row has no RID of its own; instead it holds one RID per source group in the
        /// properties below.
        /// </summary>
        string _device_Info; public string Device_Info { get { return _device_Info; } set { _device_Info = value; OnPropertyChanged("Device_Info"); } }
        /// <summary>
        /// Keeps one RID for each of the Local, Meterage and Run records the row combines, since
        /// each of those records has its own RID.
        /// </summary>
        string _rID_SyncLocal; public string RID_SyncLocal { get { return _rID_SyncLocal; } set { _rID_SyncLocal = value; OnPropertyChanged("RID_SyncLocal"); } }
        string _rID_SyncMeterage; public string RID_SyncMeterage { get { return _rID_SyncMeterage; } set { _rID_SyncMeterage = value; OnPropertyChanged("RID_SyncMeterage"); } }
        string _rID_SyncRun; public string RID_SyncRun { get { return _rID_SyncRun; } set { _rID_SyncRun = value; OnPropertyChanged("RID_SyncRun"); } }
        string _a31Version; public string A31Version { get { return _a31Version; } set { _a31Version = value; OnPropertyChanged("A31Version"); } }
        string _a31Description; public string A31Description { get { return _a31Description; } set { _a31Description = value; OnPropertyChanged("A31Description"); } }
        int _stateCode; public int StateCode { get { return _stateCode; } set { _stateCode = value; OnPropertyChanged("StateCode"); } }
        /// <summary>
        /// These three flags sit beside StateCode as their own properties; nothing here derives
        /// them from it, so whoever sets StateCode must set them too.
        /// </summary>
        bool _stableFlag_StateCode; public bool StableFlag_StateCode { get { return _stableFlag_StateCode; } set { _stableFlag_StateCode = value; OnPropertyChanged("StableFlag_StateCode"); } }
        bool _lowBatteryFlag_StateCode; public bool LowBatteryFlag_StateCode { get { return _lowBatteryFlag_StateCode; } set { _lowBatteryFlag_StateCode = value; OnPropertyChanged("LowBatteryFlag_StateCode"); } }
        bool _calSwitchFlag_StateCode; public bool CalSwitchFlag_StateCode { get { return _calSwitchFlag_StateCode; } set { _calSwitchFlag_StateCode = value; OnPropertyChanged("CalSwitchFlag_StateCode"); } }
        bool _isOnline; public bool IsOnline { get { return _isOnline; } set { _isOnline = value; OnPropertyChanged("IsOnline"); } }
        float _netWeight; public float NetWeight { get { return _netWeight; } set { _netWeight = value; OnPropertyChanged("NetWeight"); } }
        /// <summary>
        /// NetWeightString is set separately from NetWeight; assigning one neither updates the
        /// other nor raises its notification.
        /// </summary>
        string _netWeightString; public string NetWeightString { get { return _netWeightString; } set { _netWeightString = value; OnPropertyChanged("NetWeightString"); } }
        int _point; public int Point { get { return _point; } set { _point = value; OnPropertyChanged("Point"); } }
        int _unit; public int Unit { get { return _unit; } set { _unit = value; OnPropertyChanged("Unit"); } }
        string _corpKey; public string CorpKey { get { return _corpKey; } set { _corpKey = value; OnPropertyChanged("CorpKey"); } }
        string _corpCode; public string CorpCode { get { return _corpCode; } set { _corpCode = value; OnPropertyChanged("CorpCode"); } }
        string _corpNameCn; public string CorpNameCn { get { return _corpNameCn; } set { _corpNameCn = value; OnPropertyChanged("CorpNameCn"); } }
        bool _show; public bool Show { get { return _show; } set { _show = value; OnPropertyChanged("Show"); } }
        bool _stabilizeFlag; public bool StabilizeFlag { get { return _stabilizeFlag; } set { _stabilizeFlag = value; OnPropertyChanged("StabilizeFlag"); } }
        bool _netFlag; public bool NetFlag { get { return _netFlag; } set { _netFlag = value; OnPropertyChanged("NetFlag"); } }
        bool _zeroFlag; public bool ZeroFlag { get { return _zeroFlag; } set { _zeroFlag = value; OnPropertyChanged("ZeroFlag"); } }
        int _aDCode; public int ADCode { get { return _aDCode; } set { _aDCode = value; OnPropertyChanged("ADCode"); } }
    }

    /// <summary>
    /// Plain auto-properties without notification, pairing a device's Device_Info with a company's
    /// CorpKey and CorpRID.
    /// </summary>
    public class DeviceItemWithCorpInfo
    {
        public string RID { get; set; }
        public string CorpKey { get; set; }
        public string CorpRID { get; set; }
        public string Device_Info { get; set; }
        public string Remark { get; set; }
    }

    /// <summary>
    /// Adds ChangeList to the device-company record; like the other Set types, it names the
    /// properties a request concerns.
    /// </summary>
    public class RequestCorpDeviceUpdate : DeviceItemWithCorpInfo
    {
        public List<string> ChangeList { get; set; }
    }
}
