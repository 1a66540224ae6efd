/*
 * Checks invoice numbering against the stored invoices in App.Context: whether a serial is already
 * used in a year, and whether a serial is out of order with the dates of invoices of the same PA
 * kind. Both checks use only the year of date, which must have a value. NatureOnZeroVat is a small
 * bindable object carrying a nature text, an insurance flag and an amount.
 */
using System;
using System.Linq;
using System.Windows;

using Fatturo.Models;
using Fatturo.ViewModel;

namespace Fatturo.Utilities
{
    public class DataChecks
    {
        DataClass ctx = new DataClass();
        /// <summary>
        /// True when an invoice of the same PA kind has this serial and a date in the same year as
        /// date, which must have a value.
        /// </summary>
        public bool CheckSerialExistence(string serial, bool isPa, DateTime? date)
        {
            var result =
                App.Context.Invoices.Where(i => i.IsPAInvoice == isPa && i.InvoiceSerial == serial && i.Date.Value.Year == date.Value.Year).Count();

            if (result > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Returns 1 if an earlier-dated invoice in the same year has a higher serial, -1 if a
        /// later-dated one has a lower serial, and 0 otherwise. The first conflict in query order
        /// decides, and invoices on the same day are never compared. For example, serial 5 dated 10
        /// March against invoice 7 dated 1 March gives 1.
        /// </summary>
        public int CompareDate(int serial, bool isPa, DateTime? date)
        {
            var invoices =
                App.Context.Invoices.Where(i => i.IsPAInvoice == isPa
                                                && i.Date.Value.Year == date.Value.Year).ToList();

            foreach (var invoice in invoices)
            {
                
                var comparison = DateTime.Compare(invoice.Date.Value.Date, date.Value.Date);

                if (comparison < 0)
                {
                    if (invoice.IntInvoiceSerial > serial)
                    {
                        return 1;
                    }

                    continue;
                }
                    
                if (comparison > 0)
                {
                    if (invoice.IntInvoiceSerial < serial)
                    {
                        return -1;

                    }
                }
            }
            return 0;
        }

        
    }

    /// <summary>
    /// OBJECT USED TO INSERT ZERO VAT NATURE
    /// </summary>
    public class NatureOnZeroVat : BaseClass
    {
        private string _Nature;

        public string Nature
        {
            get { return _Nature;  }
            set
            {
                _Nature = value;
                OnPropertyChanged("Nature");
            }
        }

        private bool _insuranceOk;

        public bool InsuranceOk
        {
            get { return _insuranceOk; }
            set
            {
                _insuranceOk = value;
                OnPropertyChanged("InsuranceOk");
            }
        }

        /// <summary>
        /// Amount raises no change notification, unlike the other two properties.
        /// </summary>
        public decimal Amount { get; set; }
    }
}
