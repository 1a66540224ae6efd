/*
 * Builds a display name from three bound values: the first value's text when it is non-null,
 * otherwise the second and third joined by a space.
 */
using System;
using System.Windows.Data;

namespace Fatturo.Classes
{
    public class MultiValueCustomerConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToString turns null into an empty string, so a null second and third value
            // give a single space.
            if (values[0] != null)
                return values[0].ToString();
            else return System.Convert.ToString(values[1]) + " " + System.Convert.ToString(values[2]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
