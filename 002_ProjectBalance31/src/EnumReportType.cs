namespace ProjectBalance31
{
    /// <summary>
    /// 报表类型。RecordView (the records page) shares Record's report\record folder.
    /// </summary>
    public enum EnumReportType
    {
        Record,
        RecordView = Record
    }
}
