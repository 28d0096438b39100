/*
 * Turns a bool or nullable bool into Visible or Collapsed for WPF bindings, and turns Visible back
 * into true. Both directions accept an optional parameter that inverts the result when it reads as
 * true, so one converter serves both shown-when-true and shown-when-false bindings.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

#endregion

namespace ProjectBalance31.Converter
{
    public sealed class BooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return InternalConvert(value, targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return InternalConvertBack(value, targetType, parameter);
        }

        #endregion

        #region InternalConvert

        private object InternalConvert(object value, Type targetType, object parameter)
        {
            try
            {
				// Any value that is neither bool nor bool? stays false, and a null bool? also
				// gives false.
				bool visible = false;
                if (value is bool)
                {
                    visible = (bool)value;
                }
                else if (value is bool?)
                {
                    visible = ((bool?)value).GetValueOrDefault();
                }
                if (parameter != null)
                {
                    // The parameter is cast to string and parsed, so "True" in any case inverts
                    // and "False" keeps the value; text that does not parse throws into the catch
                    // below.
                    if (bool.Parse((string)parameter))
                    {
                        visible = !visible;
                    }
                }
                if (visible)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            catch (Exception) {}

            // Reached only when a cast or parse in the try threw.
            return Visibility.Collapsed;
        }

        #endregion

        #region InternalConvertBack

        public object InternalConvertBack(object value, Type targetType, object parameter)
        {
			// Only Visible maps to true; Hidden, Collapsed or a non-Visibility value give false
			// before the optional inversion.
			bool visible = value is Visibility && (Visibility)value == Visibility.Visible;
            if (parameter != null)
            {
                // Read as in Convert: the string "True" from XAML, or a bool, inverts the result.
                if (System.Convert.ToBoolean(parameter))
                {
                    visible = !visible;
                }
            }
            return visible;
        }

        #endregion
    }
}
