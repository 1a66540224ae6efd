/*
 * Converts a bound value to an int by way of Int16, e.g. "3" becomes 3 and null becomes 0.
 */
using System;
using System.Windows.Data;

namespace Fatturo.Classes
{
    public class TipologyNameConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values outside the Int16 range and non-numeric text throw.
            return (int)System.Convert.ToInt16(value);
            
            }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return value;
        }
    }
}
