/*
 * Shows a customer's display name in bindings: "Surname Name" for a physical person, otherwise the
 * company name, and an empty string for null.
 */
using System;
using System.Windows.Data;
using Fatturo.Models;

namespace Fatturo.Classes
{
    public class CustomerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Any non-null value has to be an InvClient; another type makes the cast throw.
                InvClient clienti = (InvClient)value;

                if (clienti.IsPhysicalPerson)
                {
                    return clienti.Surname + " " + clienti.Name;
                }
                return clienti.CompanyName;
                
            }
            
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
