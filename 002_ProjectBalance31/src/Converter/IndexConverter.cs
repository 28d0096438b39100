/*
 * Gives a ListView row its 1-based position as text. The bound value must be the ListViewItem
 * container itself, whose index is looked up through its owning ListView's container generator;
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Controls;

namespace ProjectBalance31.Converter
{
    public class IndexConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, CultureInfo culture)
        {
            ListViewItem item = (ListViewItem)value;
            ListView lv = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
            // IndexFromContainer returns -1 for a container it does not know, which shows as "0".
            int index = lv.ItemContainerGenerator.IndexFromContainer(item) + 1;
            return index.ToString();
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            throw new NotImplementedException();
        }
    }
}
