/*
 * Holds one invoice or credit note with its lines, amounts and numbering, raising a change notice
 * from each setter for bound views. NetTotal, VATTotal, TotalDocument, HoldingAmount and Total are
 * stored as given and not computed here. Changes to expenses are instead announced with the
 * "UpdateInvoiceLineInformationExecute" message through App.Msn, the same message each InvoiceLine
 * sends. Setting DocumentType flips the sign of line quantities, and setting the number or suffix
 * rebuilds InvoiceSerial.
 */
using Fatturo.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace Fatturo.Models
{
    public class Invoice : BaseClass
    {

        #region Constructors

        /// <summary>
        /// Lines start as an empty collection so lines can be added at once. The date is written to
        /// the field directly, so no Date notice is raised during construction.
        /// </summary>
        public Invoice()
        {
            InvoiceLines = new ObservableCollection<InvoiceLine>();
            _Date = DateTime.Now;
        }

        #endregion

        #region Public Properties

        // Key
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

        public DateTime? Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
                OnPropertyChanged("Date");
            }
        }

        public bool? State {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
                OnPropertyChanged("State");
            }
        }

        // Document type
        public string DocumentType
        {
            get
            {
                return _DocumentType;
            }
            set
            {
                _DocumentType = value;
                OnPropertyChanged("DocumentType");
                // The sign pass runs after the notice. Each flipped line's Quantity setter sends
                // the update message, so a credit note with three positive lines sends it three
                // times.
                ChangeQuantitySignForDocumentType();
            }
        }

        // Domain
        public string InvoiceSerial
        {
            get
            {
                return _InvoiceSerial;
            }
            // Setting the text directly does not change IntInvoiceSerial or the suffix. A later
            // set of either one may replace this text, under the rule on IntInvoiceSerial.
            set
            {
                _InvoiceSerial = value;
                OnPropertyChanged("InvoiceSerial");
            }
        }

        public decimal InsuranceAmount {
            get
            {
                return _InsuranceAmount;
            }
            set
            {
                _InsuranceAmount = value;
                OnPropertyChanged("InsuranceAmount");
            }
        }

        /// <summary>
        /// Indicates insurance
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
            }
        }

        /// <summary>
        /// Text about the expenses
        /// </summary>
        public string ExpensesDescription
        {
            get
            {
                return _ExpensesDescription;
            }
            set
            {
                _ExpensesDescription = value;
                OnPropertyChanged("ExpensesDescription");
            }
        }


        /// <summary>
        /// VAT on Expenses
        /// </summary>
        public VAT VATOnExpenses
        {
            get
            {
                return _VATOnExpenses;
            }
            set
            {
                _VATOnExpenses = value;
                OnPropertyChanged("VATOnExpenses");
                // Sent after the notice, so handlers of the message read the new VAT.
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// Amount for expenses
        /// </summary>
        public decimal ExpensesAmount
        {
            get
            {
                return _ExpensesAmount;
            }
            set
            {

                // Stored without rounding, unlike InvoiceLine.ElementPrice. The message is sent on
                // every set, even with an unchanged amount.
                _ExpensesAmount = value;
                OnPropertyChanged("ExpensesAmount");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        // not gross Total
        public decimal NetTotal {
            get
            {
                return _NetTotal;
            }
            set
            {
                // Stored as given. This class never derives it from the lines.
                _NetTotal = value;
                OnPropertyChanged("NetTotal");
            }
        }

        // total VAT
        public decimal VATTotal {
            get
            {
                return _VATTotal;
            }
            set
            {
                _VATTotal = value;
                OnPropertyChanged("VATTotal");
            }
        }

        //  VAT + Net Total
        public decimal TotalDocument {
            get
            {
                return _TotalDocument;
            }
            set
            {
                _TotalDocument = value;
                OnPropertyChanged("TotalDocument");
            }
        }

        // Indicates holding
        public bool Holding {
            get {
                return _Holding;
            }
            set
            {
                _Holding = value;
                OnPropertyChanged("Holding");
            }
        }

        // Holding amount
        public decimal HoldingAmount {
            get
            {
                return _HoldingAmount;
            }
            set
            {
                _HoldingAmount = value;
                OnPropertyChanged("HoldingAmount");
            }
        }

        // Total after Holding
        public decimal Total {
            get
            {
                return _Total;
            }
            set
            {
                _Total = value;
                OnPropertyChanged("Total");
            }
        }

        // destination invoice for PA
        public bool IsPAInvoice
        {
            get
            {
                return _IsPAInvoice;
            }
            set
            {
                _IsPAInvoice = value;
                OnPropertyChanged("IsPAInvoice");
            }
        }

        /// <summary>
        /// Current Italian code
        /// </summary>
        public string NationalCode
        {
            get
            {
                return _NationalCode;
            }
            set
            {
                _NationalCode = value;
                OnPropertyChanged("NationalCode");
            }
        }

        // Currency
        public string Currency
        {
            get
            {
                return _Currency;
            }
            set
            {
                _Currency = value;
                OnPropertyChanged("Currency");
            }
        }

        //Invoiceing client
        public virtual InvClient Client
        {
            get
            {
                return _Client;
            }
            set
            {
                // Holds the InvClient record, not the Client model. Client.FromInvClient builds a
                // Client from it.
                _Client = value;
                OnPropertyChanged("Client");
            }
        }

        /// <summary>
        /// Auto-property, so assigning a user raises no notice, unlike the other properties.
        /// </summary>
        public virtual User User { get; set; }

        /// <summary>
        /// Collection of invoice lines
        /// </summary>
        public virtual ObservableCollection<InvoiceLine> InvoiceLines
        {
            get
            {
                return _AllInvoiceLines;
            }
            set
            {
                _AllInvoiceLines = value;
                OnPropertyChanged("InvoiceLines");
            }
        }

        /// <summary>
        /// When the invoice has a number (or the UpdateSerial setting is on), InvoiceSerial is rebuilt
        /// as number plus suffix, e.g. 12 and "/A" give "12/A"; an imported text serial with number 0 is kept. An InvoiceSerial notice is raised, so bound views
        /// refresh it.
        /// </summary>
        public int IntInvoiceSerial
        {
            get
            {
                return _IntInvoiceSerial;
            }
            set
            {
                _IntInvoiceSerial = value;
                OnPropertyChanged("IntInvoiceSerial");
                if (Properties.Settings.Default.UpdateSerial || _IntInvoiceSerial != 0)
                {
                    _InvoiceSerial = _IntInvoiceSerial.ToString() + _SuffixStringInvoiceSerial;
                    OnPropertyChanged("InvoiceSerial");
                }
            }
        }

        public string SuffixStringInvoiceSerial
        {
            get
            {
                return _SuffixStringInvoiceSerial;
            }
            set
            {
                _SuffixStringInvoiceSerial = value;
                OnPropertyChanged("SuffixStringInvoiceSerial");
                // Same rule as IntInvoiceSerial. With number 12, suffix "/B" gives "12/B", and a
                // null suffix gives "12" because concatenation treats null as empty. With number 0
                // and UpdateSerial on, the result is "0/B". With number 0 and UpdateSerial off,
                // InvoiceSerial is left untouched.
                if (Properties.Settings.Default.UpdateSerial || _IntInvoiceSerial != 0)
                {
                    _InvoiceSerial = _IntInvoiceSerial.ToString() + _SuffixStringInvoiceSerial;
                    OnPropertyChanged("InvoiceSerial");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes line quantities match the document type. "Nota credito" turns each positive
        /// quantity negative, and "Fattura" turns each negative one positive, so 3 becomes -3 and
        /// back again. Zero quantities, and any other type under a case-sensitive compare, are left
        /// alone.
        /// </summary>
        private void ChangeQuantitySignForDocumentType()
        {
            // DocumentType can be set to null, and the Equals calls below would throw on it.
            if (DocumentType == null)
                return;

            // 1 - negative sign
            if (DocumentType.Equals("Nota credito"))
            {
                for (int i = 0; i < InvoiceLines.Count; i++)
                {
                    if (InvoiceLines[i].Quantity > 0)
                    {
                        InvoiceLines[i].Quantity *= -1;
                    }
                }
            }
            // 2 - positive sign
            else if (DocumentType.Equals("Fattura"))
            {
                // The inner loop fixes every line in one pass. Later passes of the outer loop find
                // no negative quantity, so each line is flipped at most once.
                foreach (var line in InvoiceLines)
                {
                    for (int i = 0; i < InvoiceLines.Count; i++)
                    {
                        if (InvoiceLines[i].Quantity < 0)
                        {
                            InvoiceLines[i].Quantity *= -1;
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Properties
        private InvClient _Client;
        private string _Currency;
        private int _ID;
        private string _NationalCode;
        private bool _IsPAInvoice;
        private decimal _Total;
        private decimal _HoldingAmount;
        private bool _Holding;
        private decimal _TotalDocument;
        private decimal _VATTotal;
        private decimal _NetTotal;
        private decimal _ExpensesAmount;
        private VAT _VATOnExpenses;
        private string _ExpensesDescription;
        private bool _Insurance;
        private decimal _InsuranceAmount;
        private string _InvoiceSerial;
        private string _DocumentType;
        private bool? _State;
        private DateTime? _Date;
        private ObservableCollection<InvoiceLine> _AllInvoiceLines;
        private int _IntInvoiceSerial;
        private string _SuffixStringInvoiceSerial;
        #endregion

    }
}
