/*
 * Maps a color name, taken from the bound value's text, to a new SolidColorBrush for one-way WPF
 * bindings. Matching is exact and case-sensitive over eight names, and anything else, or a null
 * value, yields null, so the target gets no brush.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace ProjectBalance31.Converter
{
    public class StringToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return InternalConvert(value, targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object InternalConvert(object value, Type targetType, object parameter)
        {
            if (value == null)
            {
                return null;
            }

            // ToString lets non-string values match too, for example an enum member whose name is
            // one of the cases.
            string colorStr = value.ToString();
            // A fresh brush is made on each call, so no brush instance is shared between bound
            // targets; on the default path it is dropped unused.
            SolidColorBrush mySolidBrush = new SolidColorBrush();

            switch (colorStr)
            {
                case "Magenta":
                    mySolidBrush.Color = Colors.Magenta;
                    return mySolidBrush;
                case "Purple":
                    mySolidBrush.Color = Colors.Purple;
                    return mySolidBrush;
                case "Brown":
                    mySolidBrush.Color = Colors.Brown;
                    return mySolidBrush;
                case "Orange":
                    mySolidBrush.Color = Colors.Orange;
                    return mySolidBrush;
                case "Blue":
                    mySolidBrush.Color = Colors.Blue;
                    return mySolidBrush;
                case "Red":
                    mySolidBrush.Color = Colors.Red;
                    return mySolidBrush;
                case "Yellow":
                    mySolidBrush.Color = Colors.Yellow;
                    return mySolidBrush;
                case "Green":
                    mySolidBrush.Color = Colors.Green;
                    return mySolidBrush;
                // For example "red" or "Gray" end up here and return null.
                default:
                    return null;
            }
        }
    }
}
