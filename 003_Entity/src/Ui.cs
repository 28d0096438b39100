/*
 * UI-side data: log lines, toolbar entries whose caption changes with the language, language
 * choices, and DeviceIniItem rows of an instrument's settings file whose setters all notify so an
 * editing grid stays current.
 */
using System;

namespace Entity
{
    public class LogEntity
    {
        public DateTime Dt { get; set; }
        public string Log { get; set; }
        public string Ext { get; set; }
    }

    /// <summary>
    /// 菜单项；funcName随语言切换就地修改
    /// </summary>
    public class ToolbarItem : NotifyBase
    {
        string _funcName; public string funcName { get { return _funcName; } set { _funcName = value; OnPropertyChanged("funcName"); } }
        /// <summary>
        /// funcToolTip and idx raise no notification, so changing them after binding leaves the
        /// view stale; only funcName updates it.
        /// </summary>
        public string funcToolTip { get; set; }
        public int idx { get; set; }
    }

    public class LanguageInfo
    {
        public string Code { get; set; }
        public string UIName { get; set; }
        public string FilePath { get; set; }
    }

    /// <summary>
    /// 仪表配置文件的一行；*_Show与*_Output共用一个值，设置其一即同时更新另一个
    /// </summary>
    public class DeviceIniItem : NotifyBase
    {
        int _itemIndex; public int itemIndex { get { return _itemIndex; } set { _itemIndex = value; OnPropertyChanged("itemIndex"); } }
        string _itemTitle_Show; public string itemTitle_Show { get { return _itemTitle_Show; } set { _itemTitle_Show = value; OnPropertyChanged("itemTitle_Show"); } }
        string _code; public string code { get { return _code; } set { _code = value; OnPropertyChanged("code"); } }
        /// <summary>
        /// Limits, tare and piece weight are held as text; nothing here parses them or checks that
        /// lower is below upper.
        /// </summary>
        string _lower; public string lower { get { return _lower; } set { _lower = value; OnPropertyChanged("lower"); } }
        string _upper; public string upper { get { return _upper; } set { _upper = value; OnPropertyChanged("upper"); } }
        string _tare; public string tare { get { return _tare; } set { _tare = value; OnPropertyChanged("tare"); } }
        string _pieceWeight; public string pieceWeight { get { return _pieceWeight; } set { _pieceWeight = value; OnPropertyChanged("pieceWeight"); } }
        string _name; public string name_Show { get { return _name; } set { _name = value; OnPropertyChanged("name_Show"); OnPropertyChanged("name_Output"); } }
        /// <summary>
        /// The setter goes through name_Show, which raises both names, so a view bound to either
        /// one sees the change; the type_ and specification_ pairs work the same way.
        /// </summary>
        public string name_Output { get { return _name; } set { name_Show = value; } }
        string _type; public string type_Show { get { return _type; } set { _type = value; OnPropertyChanged("type_Show"); OnPropertyChanged("type_Output"); } }
        public string type_Output { get { return _type; } set { type_Show = value; } }
        string _specification; public string specification_Show { get { return _specification; } set { _specification = value; OnPropertyChanged("specification_Show"); OnPropertyChanged("specification_Output"); } }
        public string specification_Output { get { return _specification; } set { specification_Show = value; } }
    }
}
