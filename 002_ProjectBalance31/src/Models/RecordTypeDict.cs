/*
 * Maps integer record-type codes 0 to 4 to display text from EntryPoint.Resources, held in one
 * shared instance. The first read of Instance builds that instance, so the resources must be
 * loadable by then, and the text is not refreshed afterward.
 */
using System.Collections.Generic;

namespace ProjectBalance31.Models
{
    /// <summary>
    /// 记录类型单例
    /// </summary>
    public class RecordTypeDict
    {
        private static RecordTypeDict typeInit;
        public static RecordTypeDict Instance
        {
            get
            {
                if (typeInit==null)
                {
                    typeInit = new RecordTypeDict();
                }
                
                return typeInit;
            }
        }
        private RecordTypeDict()
        {
            TypeList = new Dictionary<int, string>();
            TypeList.Add(0, EntryPoint.Resources["RecordType_Default"].ToString());                                       //默认过衡
            TypeList.Add(1, EntryPoint.Resources["RecordType_Business"].ToString());                                      //业务称重
            TypeList.Add(2, EntryPoint.Resources["RecordType_Count"].ToString());
            TypeList.Add(3, EntryPoint.Resources["RecordType_CheckWeigher"].ToString());
            TypeList.Add(4, EntryPoint.Resources["RecordType_AnimalBalance"].ToString());                                 //动物称重
        }
        /// <summary>
        /// The setter is public, so a caller that replaces TypeList changes it for every user of
        /// Instance.
        /// </summary>
        public Dictionary<int,string> TypeList { get; set; }
    }
}
