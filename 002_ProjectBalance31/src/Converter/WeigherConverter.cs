/*
 * Presents a float weight as text and reads edited text back as a float for two-way bindings. The
 * value must arrive boxed as float, and the cast through decimal prints plain digits, so 0.00001f
 * shows as 0.00001 rather than float's 1E-05.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Data;
using System.Globalization;

namespace ProjectBalance31.Converter
{
    public class WeigherConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, CultureInfo culture)
        {
            return ((decimal)(float)value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = (string)value;
            // Text that fails to parse leaves the source weight as it is.
            float result = float.NaN;
            if (!float.TryParse(text, out result)) return Binding.DoNothing;

            return result;
        }
    }
}
