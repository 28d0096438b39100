namespace ProjectBalance31.Models
{
    /// <summary>
    /// Chooses which devices to list: all, online only or offline only; Default marks no choice
    /// made.
    /// </summary>
    public enum DeviceShowTypeEnum
    {
        //null
        Default,

        //全部
        All,

        //在线
        OnLine,

        //离线
        OffLine
    }
}
