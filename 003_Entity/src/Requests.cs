/*
 * Request bodies: queries share RequestSQLBase's WHERE fragment, optionally paged or grouped; the
 * others carry a login, batches of device-setting changes, one key or device, or a chunk of a file
 * upload.
 */
using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// 查询条件：SQL为WHERE子句，如 t.Device_Info='A1'
    /// </summary>
    public class RequestSQLBase
    {
        /// <summary>
        /// Inserted into the query as written, referring to rows as t; in Server's chart query a
        /// blank value means no filter.
        /// </summary>
        public string SQL { get; set; }
    }

    public class RequestWithPage : RequestSQLBase
    {
        /// <summary>
        /// 1-based: Server treats values below 1 as 1 and a PageSize of 0 or less as no paging, so
        /// page 3 of size 20 skips 40 rows.
        /// </summary>
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }

    public class RequestLogin
    {
        public string UserCode { get; set; }
        public string LoginPwd { get; set; }
    }

    /// <summary>
    /// 图表查询：GroupBy 0按设备(Device_Info)，1按货品(goods)，2按客户(customer)
    /// </summary>
    public class RequestGetChartData : RequestSQLBase
    {
        public int GroupBy { get; set; }
    }

    public class RequestSetSyncLocal
    {
        public List<DeviceInfoLocalSet> ExtendList { get; set; }
    }

    public class RequestSetSyncMeterage
    {
        public List<DeviceInfoMeterageSet> ExtendList { get; set; }
    }

    public class RequestSetSyncRun
    {
        public List<DeviceInfoRunSet> ExtendList { get; set; }
    }

    public class RequestDeviceInfo
    {
        public string Device_Info { get; set; }
    }

    public class DeleteItemByKey
    {
        public string Key { get; set; }
    }

    /// <summary>
    /// 文件分块上传
    /// </summary>
    public class FileUpload
    {
        public bool IsFirst { get; set; }
        public string LocalFile { get; set; }
        public int StartPosition { get; set; }
        /// <summary>
        /// One Base64 chunk: Server restarts the file when IsFirst is set and appends otherwise;
        /// the finishing call checks the file's length against DocLength and its MD5 against
        /// MD5Code.
        /// </summary>
        public string Blocks { get; set; }
        public string RID { get; set; }
        public string DocName { get; set; }
        public string DocExt { get; set; }
        public string DocPath { get; set; }
        public int DocLength { get; set; }
        public string FirstWrite { get; set; }
        public string LastWrite { get; set; }
        public string FromBill { get; set; }
        public string FromHRID { get; set; }
        public string FromDRID { get; set; }
        public string MD5Code { get; set; }
        public string Remark { get; set; }
    }

    public class FileUploadRes
    {
        public string RID { get; set; }
    }
}
