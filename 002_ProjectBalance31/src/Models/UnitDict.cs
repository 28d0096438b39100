/*
 * Maps integer unit codes to display text from EntryPoint.Resources, held in one shared instance
 * that the first read of Instance creates, so the resources must be loadable by then.
 */
using System.Collections.Generic;

namespace ProjectBalance31.Models
{
    /// <summary>
    /// 单位单例
    /// </summary>
    public class UnitDict
    {
        private static UnitDict unitInit;
        public static UnitDict Instance
        {
            get
            {
                if (unitInit==null)
                {
                    unitInit = new UnitDict();
                }
                
                return unitInit;
            }
        }
        private UnitDict()
        {
            UnitList = new Dictionary<int, string>();
            // With code -1 holding error text and code 3 an empty string, a lookup of any of the
            // five codes finds an entry, and a record without a unit shows nothing.
            UnitList.Add(-1, EntryPoint.Resources["winMain_lstDeviceUnitErr"].ToString());                       //错误
            UnitList.Add(0, EntryPoint.Resources["UnitDisc_KG"].ToString());
            UnitList.Add(1, EntryPoint.Resources["UnitDisc_T"].ToString());
            UnitList.Add(2, EntryPoint.Resources["UnitDisc_G"].ToString());
            UnitList.Add(3, string.Empty);                                  //没有记录单位
        }
        public Dictionary<int, string> UnitList { get; set; }
    }
}
