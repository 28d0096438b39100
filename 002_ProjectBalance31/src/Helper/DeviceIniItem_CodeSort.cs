/*
 * Orders DeviceIniItem objects by code for non-generic sorting. Null codes count as empty text,
 * which sorts after every number. Descending order negates the ascending result.
 */
using Entity;
using System.Collections;
using System.ComponentModel;

namespace ProjectBalance31.Helper
{
    /// <summary>
    /// 按编码排序：numeric codes compare by value ("9" before "10"), and they sort before any
    /// other code, which compares as text.
    /// </summary>
    public class DeviceIniItem_CodeSort : IComparer
    {
        private readonly ListSortDirection _direction;

        public DeviceIniItem_CodeSort(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            string a = ((DeviceIniItem)x).code ?? string.Empty;
            string b = ((DeviceIniItem)y).code ?? string.Empty;
            long na, nb;
            // long.TryParse accepts a leading sign and surrounding white space, so "-5" and " 7"
            // are numeric while "1.5" and "" are not.
            bool isNumA = long.TryParse(a, out na);
            bool isNumB = long.TryParse(b, out nb);
            int result;
            if (isNumA && isNumB)
                result = na.CompareTo(nb);
            else if (isNumA != isNumB)
                result = isNumA ? -1 : 1;
            else
                result = string.CompareOrdinal(a, b);
            return _direction == ListSortDirection.Ascending ? result : -result;
        }
    }
}
