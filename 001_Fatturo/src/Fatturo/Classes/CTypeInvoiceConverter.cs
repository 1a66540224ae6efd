/*
 * Maps a boolean to the invoice type label shown in the UI: the public administration label for
 * true, the plain invoice label for false.
 */
using System;
using System.Windows.Data;

namespace Fatturo.Classes
{
    class CTypeInvoiceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null gives an empty string; a non-bool value makes the cast throw.
            if (value != null)
                if ((bool)value)
                    return "Fattura pubblica amministrazione";
                else return "Fattura";
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
