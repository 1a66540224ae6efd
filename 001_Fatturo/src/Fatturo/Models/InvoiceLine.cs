/*
 * Holds one row of an invoice: description, unit, quantity, price, VAT and period, with a back
 * reference to its Invoice. Every setter raises a change notice. The setters for quantity, price,
 * VAT, holding and insurance also send the "UpdateInvoiceLineInformationExecute" message through
 * App.Msn. TotalPrice is stored as given rather than computed from quantity and price here.
 */
using Fatturo.Models;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Fatturo.Models
{
    public class InvoiceLine : BaseClass
    {

        #region Constructors

        /// <summary>
        /// Both period dates start at the current time and are written to fields directly, so no
        /// period notices are raised.
        /// </summary>
        public InvoiceLine()
        {
            ID = 0;
            _StartPeriod = DateTime.Now;
            _EndPeriod = DateTime.Now;
        }

        #endregion

        #region Public Properties//

        /// <summary>
        /// Key
        /// </summary>
        public int ID {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Relation to main invoce
        /// </summary>
        public virtual Invoice Invoice
        {
            get
            {
                return _invoice;
            }
            set
            {
                _invoice = value;
                OnPropertyChanged("Invoice");
            }
        }

        /// <summary>
        /// Line number
        /// </summary>
        public int LineNumber {
            get
            {
                return _LineNumber;
            }
            set
            {
                _LineNumber = value;
                OnPropertyChanged("LineNumber");
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Unit of Measure
        /// </summary>
        public string UnitMeasure {
            get
            {
                return _UnityMeasure;
            }
            set
            {
                _UnityMeasure = value;
                OnPropertyChanged("UnitMeasure");
            }
        }

        /// <summary>
        /// Quantity
        /// </summary>
        public double Quantity {
            get
            {
                return _Quantity;
            }
            // A double, while prices are decimal. Invoice's sign pass assigns through this setter,
            // so a credit-note line holds a negative value and each flip sends the update message.
            set
            {
                _Quantity = value;
                OnPropertyChanged("Quantity");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// Start period
        /// </summary>
         public DateTime? StartPeriod
        {
            get
            {
                return _StartPeriod;
            }
            set
            {
                _StartPeriod = value;
                OnPropertyChanged("StartPeriod");
            }
        }

        /// <summary>
        /// End  period
        /// </summary>
         public DateTime? EndPeriod
        {
            get
            {
                return _EndPeriod;
            }
            set
            {
                _EndPeriod = value;
                OnPropertyChanged("EndPeriod");
            }
        }

        /// <summary>
        /// Element price
        /// </summary>
        public decimal ElementPrice {
            get
            {
                return _ElementPrice;
            }
            set
            {
                _ElementPrice = value;

                // Rounded to two decimals, with halves going away from zero, before the notice and
                // message, so both see the rounded price. For example, 2.345 becomes 2.35 and
                // -2.345 becomes -2.35. Zero is skipped because rounding would not change it.
                if (_ElementPrice != decimal.Zero)
                {
                    _ElementPrice = Math.Round(_ElementPrice, 2, MidpointRounding.AwayFromZero);
                }
                OnPropertyChanged("ElementPrice");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// Total price = quantity * price
        /// </summary>
        public decimal TotalPrice
        {
            get
            {
                return _TotalPrice;
            }
            // This setter only stores the value. Nothing in this class multiplies quantity by
            // price.
            set
            {
                _TotalPrice = value;
                OnPropertyChanged("TotalPrice");
            }
        }

        /// <summary>
        /// VAT of the line
        /// </summary>
        public virtual VAT VAT
        {
            get
            {
                return _VAT;
            }
            set
            {
                // A null VAT is ignored, with no notice or message, so the VAT of a line cannot be
                // cleared through this setter.
                if (value != null)
                {
                    _VAT = value;
                    OnPropertyChanged("VAT");
                    App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
                }
            }
        }

        /// <summary>
        /// If subject to holding
        /// </summary>
        public bool Holding {
            get
            {
                return _Holding;
            }
            set
            {
                _Holding = value;
                OnPropertyChanged("Holding");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// If subject to insurance
        /// </summary>
        public bool Insurance {
            get
            {
                return _Insurance;
            }
            set
            {
                _Insurance = value;
                OnPropertyChanged("Insurance");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// Current VAT nature
        /// </summary>
        public string VATNature
        {
            get
            {
                return _VatNature;
            }
            // Stored as given, and sends no update message, unlike VAT.
            set
            {
                _VatNature = value;
                OnPropertyChanged("VATNature");
            }
        }
        #endregion
        #region Private Properties

        private VAT _VAT;
        private int _ID;
        private int _LineNumber;
        private string _Description;
        private string _UnityMeasure;
        private double _Quantity;
        private DateTime? _StartPeriod;
        private DateTime? _EndPeriod;
        private decimal _ElementPrice;
        private decimal _TotalPrice;
        private bool _Holding;
        private bool _Insurance;
        private string _VatNature;
        private Invoice _invoice;
        #endregion
    }
}
