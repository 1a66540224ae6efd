/*
 * Defines the entity classes that Entity Framework (System.Data.Entity) maps to the invoicing
 * database. There is a current User and VAT pair, and a set of 1_0 classes pinned by Table
 * attributes to the Clients, Invoices, InvoiceLines, Users and VATs tables. The file also holds a
 * migrations configuration for DataClassImport and a seeder that fills the insurance-fund table.
 * Each property stores its value in a backing field and raises a change notification through
 * BaseClass.OnPropertyChanged; the auto-implemented Invoice1_0.User is the exception. Some setters
 * first normalise the value, by upper-casing text or rounding a price to cents. Invoice and
 * invoice-line setters that affect amounts then send the "UpdateInvoiceLineInformationExecute"
 * message through App.Msn so listeners elsewhere can react, and Invoice1_0 keeps its lines'
 * quantity signs in step with the document type.
 */
using Fatturo;
using Fatturo.Migrations;
using Fatturo.Models;
using Fatturo.Properties;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;

namespace Fatturo.Models
{
    /// <summary>
    /// User holds company, tax, contact and bank fields together with insurance and holding
    /// settings. It carries no Table attribute, so Entity Framework derives its table name from its
    /// default convention rather than from an explicit name.
    /// </summary>
    public class User : BaseClass
    {
        /// <summary>
        /// Backs the virtual InsuranceFund navigation property and is written only through that
        /// property's setter, so every change is announced.
        /// </summary>
        private InsuranceFund _InsuranceFund;

        private string _LogoName;

        private bool _Holding;

        /// <summary>
        /// The ratio fields are nullable decimals, so null is a separate state from 0. C#
        /// arithmetic on a null operand yields null, so code computing with these ratios must check
        /// HasValue first or supply a default.
        /// </summary>
        private decimal? _HoldingRatioTotal;

        private decimal? _HoldingRatio;

        /// <summary>
        /// Insurance and Holding are plain flags, and nothing here ties them to the ratio fields.
        /// Turning a flag off leaves the ratios as they were, and a ratio can be set while its flag
        /// is false.
        /// </summary>
        private bool _Insurance;

        private decimal? _InsuranceRatioTotal;

        private decimal? _InsuranceRatio;

        private string _Fax;

        private string _E_mail;

        private string _Mobile;

        private string _Phone;

        private string _ZipCode;

        private string _Address;

        private string _CompanyName;

        private string _TaxCode;

        private string _VAT;

        private string _Province;

        private string _City;

        private string _IBAN;

        /// <summary>
        /// Stores ID. By Entity Framework convention a property named ID is taken as the primary
        /// key.
        /// </summary>
        private int _ID;

        /// <summary>
        /// These two fields use a different prefix from the rest of the class but are plain storage
        /// for InfoInsurance and TaxSystem, with no normalisation.
        /// </summary>
        private string m_csInfoInsurance;

        private string m_csTaxSystem;

        /// <summary>
        /// Like every setter in this file, this one does not compare the old and new values before
        /// calling OnPropertyChanged, so assigning the same ID again still triggers the
        /// notification call.
        /// </summary>
        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                base.OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Stored exactly as given: unlike City or TaxCode, this text is not upper-cased.
        /// </summary>
        public string InfoInsurance
        {
            get
            {
                return this.m_csInfoInsurance;
            }
            set
            {
                this.m_csInfoInsurance = value;
                base.OnPropertyChanged("InfoInsurance");
            }
        }

        public string TaxSystem
        {
            get
            {
                return this.m_csTaxSystem;
            }
            set
            {
                this.m_csTaxSystem = value;
                base.OnPropertyChanged("TaxSystem");
            }
        }

        /// <summary>
        /// The setter stores the value, then replaces it with an upper-case copy when it is not
        /// null. For example "milano" becomes "MILANO", and null stays null. String.ToUpper()
        /// follows the current culture's casing rules. The notification comes after the conversion,
        /// so listeners that read City get the upper-case text.
        /// </summary>
        public string City
        {
            get
            {
                return this._City;
            }
            set
            {
                this._City = value;
                if (this._City != null)
                {
                    this._City = this._City.ToUpper();
                }
                base.OnPropertyChanged("City");
            }
        }

        /// <summary>
        /// Follows the same rule as City: "mi" is stored as "MI", and a null value is kept without
        /// conversion.
        /// </summary>
        public string Province
        {
            get
            {
                return this._Province;
            }
            set
            {
                this._Province = value;
                if (this._Province != null)
                {
                    this._Province = this._Province.ToUpper();
                }
                base.OnPropertyChanged("Province");
            }
        }

        /// <summary>
        /// The VAT number text is stored verbatim, with no case change or trimming; TaxCode is the
        /// field that gets upper-cased.
        /// </summary>
        public string VAT
        {
            get
            {
                return this._VAT;
            }
            set
            {
                this._VAT = value;
                base.OnPropertyChanged("VAT");
            }
        }

        /// <summary>
        /// TaxCode is upper-cased on assignment, so "abc" and "ABC" end up as the same stored text.
        /// A null value skips the conversion instead of throwing.
        /// </summary>
        public string TaxCode
        {
            get
            {
                return this._TaxCode;
            }
            set
            {
                this._TaxCode = value;
                if (this._TaxCode != null)
                {
                    this._TaxCode = this._TaxCode.ToUpper();
                }
                base.OnPropertyChanged("TaxCode");
            }
        }

        /// <summary>
        /// CompanyName, Address, ZipCode and the contact fields below keep the exact text assigned,
        /// including case and surrounding spaces.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return this._CompanyName;
            }
            set
            {
                this._CompanyName = value;
                base.OnPropertyChanged("CompanyName");
            }
        }

        public string Address
        {
            get
            {
                return this._Address;
            }
            set
            {
                this._Address = value;
                base.OnPropertyChanged("Address");
            }
        }

        public string ZipCode
        {
            get
            {
                return this._ZipCode;
            }
            set
            {
                this._ZipCode = value;
                base.OnPropertyChanged("ZipCode");
            }
        }

        public string Phone
        {
            get
            {
                return this._Phone;
            }
            set
            {
                this._Phone = value;
                base.OnPropertyChanged("Phone");
            }
        }

        public string Mobile
        {
            get
            {
                return this._Mobile;
            }
            set
            {
                this._Mobile = value;
                base.OnPropertyChanged("Mobile");
            }
        }

        public string E_mail
        {
            get
            {
                return this._E_mail;
            }
            set
            {
                this._E_mail = value;
                base.OnPropertyChanged("E_mail");
            }
        }

        public string Fax
        {
            get
            {
                return this._Fax;
            }
            set
            {
                this._Fax = value;
                base.OnPropertyChanged("Fax");
            }
        }

        /// <summary>
        /// IBAN is stored exactly as typed. No upper-casing or space removal happens here, so any
        /// formatting rule must be applied by the caller.
        /// </summary>
        public string IBAN
        {
            get
            {
                return this._IBAN;
            }
            set
            {
                this._IBAN = value;
                base.OnPropertyChanged("IBAN");
            }
        }

        /// <summary>
        /// Nullable, and nothing here checks its range or relates it to InsuranceRatioTotal. A
        /// value such as 4 and a value such as 0.04 are both accepted as they stand.
        /// </summary>
        public decimal? InsuranceRatio
        {
            get
            {
                return this._InsuranceRatio;
            }
            set
            {
                this._InsuranceRatio = value;
                base.OnPropertyChanged("InsuranceRatio");
            }
        }

        public decimal? InsuranceRatioTotal
        {
            get
            {
                return this._InsuranceRatioTotal;
            }
            set
            {
                this._InsuranceRatioTotal = value;
                base.OnPropertyChanged("InsuranceRatioTotal");
            }
        }

        /// <summary>
        /// Changing this flag raises only its own notification and sends no App.Msn message, unlike
        /// the per-line Insurance flag on InvoiceLine1_0.
        /// </summary>
        public bool Insurance
        {
            get
            {
                return this._Insurance;
            }
            set
            {
                this._Insurance = value;
                base.OnPropertyChanged("Insurance");
            }
        }

        /// <summary>
        /// Same nullable storage as the insurance ratios, with no validation of sign or size.
        /// </summary>
        public decimal? HoldingRatio
        {
            get
            {
                return this._HoldingRatio;
            }
            set
            {
                this._HoldingRatio = value;
                base.OnPropertyChanged("HoldingRatio");
            }
        }

        public decimal? HoldingRatioTotal
        {
            get
            {
                return this._HoldingRatioTotal;
            }
            set
            {
                this._HoldingRatioTotal = value;
                base.OnPropertyChanged("HoldingRatioTotal");
            }
        }

        public bool Holding
        {
            get
            {
                return this._Holding;
            }
            set
            {
                this._Holding = value;
                base.OnPropertyChanged("Holding");
            }
        }

        /// <summary>
        /// Holds a name string only; nothing in this class opens or checks a file by that name.
        /// </summary>
        public string LogoName
        {
            get
            {
                return this._LogoName;
            }
            set
            {
                this._LogoName = value;
                base.OnPropertyChanged("LogoName");
            }
        }

        /// <summary>
        /// The property is virtual, so Entity Framework proxies can override it to load the related
        /// InsuranceFund lazily on first access when lazy loading is enabled.
        /// </summary>
        public virtual InsuranceFund InsuranceFund
        {
            get
            {
                return this._InsuranceFund;
            }
            set
            {
                this._InsuranceFund = value;
                base.OnPropertyChanged("InsuranceFund");
            }
        }

        /// <summary>
        /// The empty constructor leaves strings and InsuranceFund null, flags false, ratios null
        /// and ID 0.
        /// </summary>
        public User()
        {
        }
    }
}

namespace Fatturo.Models
{
    /// <summary>
    /// VAT is a flat record of Code, Description, two integer figures and Class, each of which
    /// notifies on change. It has no Table attribute and no navigation properties.
    /// </summary>
    public class VAT : BaseClass
    {
        private string _Class;

        private int _NotDetuctible;

        private int _Value;

        private string _Description;

        private string _Code;

        private int _ID;

        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                base.OnPropertyChanged("ID");
            }
        }

        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                this._Code = value;
                base.OnPropertyChanged("Code");
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
                base.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Value is an int, so a fractional figure cannot be held here. Any calculation that needs
        /// a decimal rate has to convert it explicitly.
        /// </summary>
        public int Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
                base.OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// NotDetuctible is also an int. The property name is kept as written because Entity
        /// Framework maps the property name, not the field, to the column.
        /// </summary>
        public int NotDetuctible
        {
            get
            {
                return this._NotDetuctible;
            }
            set
            {
                this._NotDetuctible = value;
                base.OnPropertyChanged("NotDetuctible");
            }
        }

        public string Class
        {
            get
            {
                return this._Class;
            }
            set
            {
                this._Class = value;
                base.OnPropertyChanged("Class");
            }
        }

        /// <summary>
        /// The empty constructor leaves the strings null and the integers 0.
        /// </summary>
        public VAT()
        {
        }
    }
}

namespace Fatturo.Models.Versione_Precedente
{
    /// <summary>
    /// The Table attribute pins this class to the table named Clients. Without it, Entity Framework
    /// would derive a table name from the class name Client1_0.
    /// </summary>
    [Table("Clients")]
    public class Client1_0 : BaseClass
    {
        private bool _Active;

        private string _Notes;

        private string _OtherMobile;

        private string _OtherPhone;

        private string _OtherProvince;

        private string _OtherCity;

        private string _OtherZipCode;

        private string _OtherAddress;

        private string _Reference;

        private string _Fax;

        private string _E_mail;

        private string _Mobile;

        private string _Phone;

        private string _ZipCode;

        private string _Address;

        private string _CompanyName;

        private string _TaxCode;

        private string _VAT;

        private string _Province;

        private string _City;

        private int _ID;

        /// <summary>
        /// Backs Invoices. The constructor creates it, and afterwards only the Invoices setter
        /// replaces it.
        /// </summary>
        private ObservableCollection<Invoice1_0> _InvoiceCollection;

        /// <summary>
        /// Creating the collection here means a newly built client can take invoices before it is
        /// saved, and its Invoices getter does not return null. Assigning a different collection
        /// through the setter replaces it, including with null.
        /// </summary>
        public Client1_0()
        {
            this.Invoices = new ObservableCollection<Invoice1_0>();
        }

        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                base.OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Upper-cases a non-null city and leaves null untouched, just as User.City does.
        /// </summary>
        public string City
        {
            get
            {
                return this._City;
            }
            set
            {
                this._City = value;
                if (this._City != null)
                {
                    this._City = this._City.ToUpper();
                }
                base.OnPropertyChanged("City");
            }
        }

        /// <summary>
        /// Province uses the same upper-case rule as City.
        /// </summary>
        public string Province
        {
            get
            {
                return this._Province;
            }
            set
            {
                this._Province = value;
                if (this._Province != null)
                {
                    this._Province = this._Province.ToUpper();
                }
                base.OnPropertyChanged("Province");
            }
        }

        public string VAT
        {
            get
            {
                return this._VAT;
            }
            set
            {
                this._VAT = value;
                base.OnPropertyChanged("VAT");
            }
        }

        /// <summary>
        /// TaxCode is upper-cased here as well, while the VAT text above is kept as typed.
        /// </summary>
        public string TaxCode
        {
            get
            {
                return this._TaxCode;
            }
            set
            {
                this._TaxCode = value;
                if (this._TaxCode != null)
                {
                    this._TaxCode = this._TaxCode.ToUpper();
                }
                base.OnPropertyChanged("TaxCode");
            }
        }

        public string CompanyName
        {
            get
            {
                return this._CompanyName;
            }
            set
            {
                this._CompanyName = value;
                base.OnPropertyChanged("CompanyName");
            }
        }

        public string Address
        {
            get
            {
                return this._Address;
            }
            set
            {
                this._Address = value;
                base.OnPropertyChanged("Address");
            }
        }

        public string ZipCode
        {
            get
            {
                return this._ZipCode;
            }
            set
            {
                this._ZipCode = value;
                base.OnPropertyChanged("ZipCode");
            }
        }

        public string Phone
        {
            get
            {
                return this._Phone;
            }
            set
            {
                this._Phone = value;
                base.OnPropertyChanged("Phone");
            }
        }

        public string Mobile
        {
            get
            {
                return this._Mobile;
            }
            set
            {
                this._Mobile = value;
                base.OnPropertyChanged("Mobile");
            }
        }

        public string E_mail
        {
            get
            {
                return this._E_mail;
            }
            set
            {
                this._E_mail = value;
                base.OnPropertyChanged("E_mail");
            }
        }

        public string Fax
        {
            get
            {
                return this._Fax;
            }
            set
            {
                this._Fax = value;
                base.OnPropertyChanged("Fax");
            }
        }

        /// <summary>
        /// Reference and the Other* fields are stored verbatim. Unlike City and Province, OtherCity
        /// and OtherProvince are not upper-cased, so "roma" stays "roma".
        /// </summary>
        public string Reference
        {
            get
            {
                return this._Reference;
            }
            set
            {
                this._Reference = value;
                base.OnPropertyChanged("Reference");
            }
        }

        public string OtherAddress
        {
            get
            {
                return this._OtherAddress;
            }
            set
            {
                this._OtherAddress = value;
                base.OnPropertyChanged("OtherAddress");
            }
        }

        public string OtherZipCode
        {
            get
            {
                return this._OtherZipCode;
            }
            set
            {
                this._OtherZipCode = value;
                base.OnPropertyChanged("OtherZipCode");
            }
        }

        /// <summary>
        /// Note the asymmetry with City: no ToUpper call is made here.
        /// </summary>
        public string OtherCity
        {
            get
            {
                return this._OtherCity;
            }
            set
            {
                this._OtherCity = value;
                base.OnPropertyChanged("OtherCity");
            }
        }

        public string OtherProvince
        {
            get
            {
                return this._OtherProvince;
            }
            set
            {
                this._OtherProvince = value;
                base.OnPropertyChanged("OtherProvince");
            }
        }

        public string OtherPhone
        {
            get
            {
                return this._OtherPhone;
            }
            set
            {
                this._OtherPhone = value;
                base.OnPropertyChanged("OtherPhone");
            }
        }

        public string OtherMobile
        {
            get
            {
                return this._OtherMobile;
            }
            set
            {
                this._OtherMobile = value;
                base.OnPropertyChanged("OtherMobile");
            }
        }

        /// <summary>
        /// Free text, with no length or content check in this class.
        /// </summary>
        public string Notes
        {
            get
            {
                return this._Notes;
            }
            set
            {
                this._Notes = value;
                base.OnPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// A bool defaults to false, so a new Client1_0 is inactive until Active is set to true.
        /// </summary>
        public bool Active
        {
            get
            {
                return this._Active;
            }
            set
            {
                this._Active = value;
                base.OnPropertyChanged("Active");
            }
        }

        /// <summary>
        /// Assigning a new collection replaces the whole set and notifies "Invoices". Items added
        /// to or removed from the existing collection raise the ObservableCollection's own
        /// CollectionChanged event, not this PropertyChanged. Being virtual, the property can be
        /// overridden by Entity Framework proxies.
        /// </summary>
        public virtual ObservableCollection<Invoice1_0> Invoices
        {
            get
            {
                return this._InvoiceCollection;
            }
            set
            {
                this._InvoiceCollection = value;
                base.OnPropertyChanged("Invoices");
            }
        }
    }
}

namespace Fatturo.Models.Versione_Precedente
{
    /// <summary>
    /// Pinned to the Invoices table by the Table attribute instead of a convention-derived name.
    /// </summary>
    [Table("Invoices")]
    public class Invoice1_0 : BaseClass
    {
        private Client1_0 _Client;

        private string _Currency;

        private string _NationalCode;

        private bool _IsPAInvoice;

        private decimal _Total;

        private decimal _HoldingAmount;

        private bool _Holding;

        private decimal _TotalDocument;

        private decimal _VATTotal;

        private decimal _NetTotal;

        private decimal _ExpensesAmount;

        private Vat1_0 _VATOnExpenses;

        private string _ExpensesDescription;

        private bool _Insurance;

        private decimal _InsuranceAmount;

        private string _InvoiceSerial;

        private string _DocumentType;

        /// <summary>
        /// A nullable bool gives three distinct states: true, false and null. Readers must handle
        /// null separately from false.
        /// </summary>
        private bool? _State;

        /// <summary>
        /// The date is nullable, so an invoice can exist without a date.
        /// </summary>
        private DateTime? _Date;

        private int _ID;

        private ObservableCollection<InvoiceLine1_0> _AllInvoiceLines;

        /// <summary>
        /// _IntInvoiceSerial and _SuffixStringInvoiceSerial are the two parts from which
        /// InvoiceSerial is rebuilt whenever either part is set while the UpdateSerial setting is
        /// on.
        /// </summary>
        private int _IntInvoiceSerial;

        private string _SuffixStringInvoiceSerial;

        /// <summary>
        /// InvoiceLines is created before anything else because ChangeQuantitySignForDocumentType
        /// walks it. DocumentType must not be set while InvoiceLines is null, for example after
        /// assigning null to InvoiceLines, or that loop throws NullReferenceException.
        /// </summary>
        public Invoice1_0()
        {
            this.InvoiceLines = new ObservableCollection<InvoiceLine1_0>();
        }

        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                base.OnPropertyChanged("ID");
            }
        }

        public DateTime? Date
        {
            get
            {
                return this._Date;
            }
            set
            {
                this._Date = value;
                base.OnPropertyChanged("Date");
            }
        }

        public bool? State
        {
            get
            {
                return this._State;
            }
            set
            {
                this._State = value;
                base.OnPropertyChanged("State");
            }
        }

        /// <summary>
        /// The setter notifies first and then rewrites the lines' quantity signs. Each line it
        /// changes raises its own Quantity notification and message. Switching an invoice with
        /// three positive lines to "Nota credito" therefore sends three
        /// "UpdateInvoiceLineInformationExecute" messages.
        /// </summary>
        public string DocumentType
        {
            get
            {
                return this._DocumentType;
            }
            set
            {
                this._DocumentType = value;
                base.OnPropertyChanged("DocumentType");
                this.ChangeQuantitySignForDocumentType();
            }
        }

        /// <summary>
        /// Assigning InvoiceSerial directly does not update the number or suffix parts. With
        /// UpdateSerial on, the next change to either part overwrites the assigned text.
        /// </summary>
        public string InvoiceSerial
        {
            get
            {
                return this._InvoiceSerial;
            }
            set
            {
                this._InvoiceSerial = value;
                base.OnPropertyChanged("InvoiceSerial");
            }
        }

        /// <summary>
        /// InsuranceAmount and HoldingAmount are stored as given and send no App.Msn message, so
        /// writing them does not prompt listeners to react.
        /// </summary>
        public decimal InsuranceAmount
        {
            get
            {
                return this._InsuranceAmount;
            }
            set
            {
                this._InsuranceAmount = value;
                base.OnPropertyChanged("InsuranceAmount");
            }
        }

        public bool Insurance
        {
            get
            {
                return this._Insurance;
            }
            set
            {
                this._Insurance = value;
                base.OnPropertyChanged("Insurance");
            }
        }

        public string ExpensesDescription
        {
            get
            {
                return this._ExpensesDescription;
            }
            set
            {
                this._ExpensesDescription = value;
                base.OnPropertyChanged("ExpensesDescription");
            }
        }

        /// <summary>
        /// After the notification, the setter sends "UpdateInvoiceLineInformationExecute" so
        /// listeners see the new VAT on expenses. Null is accepted here, unlike InvoiceLine1_0.VAT,
        /// which ignores null.
        /// </summary>
        public virtual Vat1_0 VATOnExpenses
        {
            get
            {
                return this._VATOnExpenses;
            }
            set
            {
                this._VATOnExpenses = value;
                base.OnPropertyChanged("VATOnExpenses");
                // The message goes out after OnPropertyChanged, so a handler that reads
                // VATOnExpenses gets the value just stored.
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// ExpensesAmount is stored without rounding, unlike InvoiceLine1_0.ElementPrice, so 10.129
        /// stays 10.129. The setter then sends the same message as VATOnExpenses.
        /// </summary>
        public decimal ExpensesAmount
        {
            get
            {
                return this._ExpensesAmount;
            }
            set
            {
                this._ExpensesAmount = value;
                base.OnPropertyChanged("ExpensesAmount");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// NetTotal, VATTotal, TotalDocument and Total only store the value and notify. They send
        /// no message, so a handler of "UpdateInvoiceLineInformationExecute" can write them without
        /// triggering another message.
        /// </summary>
        public decimal NetTotal
        {
            get
            {
                return this._NetTotal;
            }
            set
            {
                this._NetTotal = value;
                base.OnPropertyChanged("NetTotal");
            }
        }

        public decimal VATTotal
        {
            get
            {
                return this._VATTotal;
            }
            set
            {
                this._VATTotal = value;
                base.OnPropertyChanged("VATTotal");
            }
        }

        public decimal TotalDocument
        {
            get
            {
                return this._TotalDocument;
            }
            set
            {
                this._TotalDocument = value;
                base.OnPropertyChanged("TotalDocument");
            }
        }

        /// <summary>
        /// This invoice-level Holding flag sends no message, while the per-line Holding flag does.
        /// </summary>
        public bool Holding
        {
            get
            {
                return this._Holding;
            }
            set
            {
                this._Holding = value;
                base.OnPropertyChanged("Holding");
            }
        }

        public decimal HoldingAmount
        {
            get
            {
                return this._HoldingAmount;
            }
            set
            {
                this._HoldingAmount = value;
                base.OnPropertyChanged("HoldingAmount");
            }
        }

        public decimal Total
        {
            get
            {
                return this._Total;
            }
            set
            {
                this._Total = value;
                base.OnPropertyChanged("Total");
            }
        }

        public bool IsPAInvoice
        {
            get
            {
                return this._IsPAInvoice;
            }
            set
            {
                this._IsPAInvoice = value;
                base.OnPropertyChanged("IsPAInvoice");
            }
        }

        public string NationalCode
        {
            get
            {
                return this._NationalCode;
            }
            set
            {
                this._NationalCode = value;
                base.OnPropertyChanged("NationalCode");
            }
        }

        public string Currency
        {
            get
            {
                return this._Currency;
            }
            set
            {
                this._Currency = value;
                base.OnPropertyChanged("Currency");
            }
        }

        /// <summary>
        /// Virtual, so proxies can load the client lazily. Entity Framework can pair it with
        /// Client1_0.Invoices as the two ends of one relationship.
        /// </summary>
        public virtual Client1_0 Client
        {
            get
            {
                return this._Client;
            }
            set
            {
                this._Client = value;
                base.OnPropertyChanged("Client");
            }
        }

        /// <summary>
        /// This auto-implemented property has no backing field and no OnPropertyChanged call, so
        /// bindings are not told when the user reference changes.
        /// </summary>
        public virtual User1_0 User
        {
            get;
            set;
        }

        /// <summary>
        /// Replacing the collection does not re-run ChangeQuantitySignForDocumentType. Lines in a
        /// new collection keep their signs until DocumentType is assigned again.
        /// </summary>
        public virtual ObservableCollection<InvoiceLine1_0> InvoiceLines
        {
            get
            {
                return this._AllInvoiceLines;
            }
            set
            {
                this._AllInvoiceLines = value;
                base.OnPropertyChanged("InvoiceLines");
            }
        }

        /// <summary>
        /// The number part of the serial. Its setter notifies itself and then, depending on the
        /// setting, rebuilds InvoiceSerial as the number followed by the suffix.
        /// </summary>
        public int IntInvoiceSerial
        {
            get
            {
                return this._IntInvoiceSerial;
            }
            set
            {
                this._IntInvoiceSerial = value;
                base.OnPropertyChanged("IntInvoiceSerial");
                // Settings.Default.UpdateSerial is read on every assignment, so toggling it
                // affects later assignments only. For example, number 12 with suffix "/A" gives
                // "12/A". If the suffix is still null the result is "12", because string.Concat
                // treats null as empty.
                if (Settings.Default.UpdateSerial)
                {
                    // This writes the backing field directly and raises the "InvoiceSerial" change
                    // notification, so bindings to InvoiceSerial refresh.
                    this._InvoiceSerial = string.Concat(this._IntInvoiceSerial.ToString(), this._SuffixStringInvoiceSerial);
                    base.OnPropertyChanged("InvoiceSerial");
                }
            }
        }

        /// <summary>
        /// The text part of the serial, appended after the number when InvoiceSerial is rebuilt.
        /// </summary>
        public string SuffixStringInvoiceSerial
        {
            get
            {
                return this._SuffixStringInvoiceSerial;
            }
            set
            {
                this._SuffixStringInvoiceSerial = value;
                base.OnPropertyChanged("SuffixStringInvoiceSerial");
                // Both setters rebuild from both fields, so the final text does not depend on the
                // order the parts are set. Setting suffix "/A" first gives "0/A" because the
                // number is still 0; setting number 12 afterwards gives "12/A".
                if (Settings.Default.UpdateSerial)
                {
                    // Like the number setter, this updates the field and notifies "InvoiceSerial".
                    this._InvoiceSerial = string.Concat(this._IntInvoiceSerial.ToString(), this._SuffixStringInvoiceSerial);
                    base.OnPropertyChanged("InvoiceSerial");
                }
            }
        }

        /// <summary>
        /// Document types are compared with string.Equals, which is case-sensitive and ordinal, so
        /// "nota credito" matches neither branch. Null or any other text leaves every quantity as
        /// it is. For quantities 2, -3 and 0, "Nota credito" gives -2, -3, 0 and "Fattura" gives 2,
        /// 3, 0; zero never changes sign.
        /// </summary>
        private void ChangeQuantitySignForDocumentType()
        {
            if (this.DocumentType != null && this.DocumentType.Equals("Nota credito"))
            {
                // The loop changes the Quantity of each element but never adds or removes items,
                // so indexing over the live collection is allowed.
                for (int i = 0; i < this.InvoiceLines.Count; i++)
                {
                    // Only positive quantities are flipped, so a line that is already negative is
                    // not turned back to positive.
                    if (this.InvoiceLines[i].Quantity > 0)
                    {
                        // Multiplying by -1d keeps the magnitude, so 2.5 becomes -2.5. The
                        // assignment goes through the Quantity property, so each flip also
                        // notifies and sends the message.
                        this.InvoiceLines[i].Quantity *= -1d;
                    }
                }
            }
            else if (this.DocumentType != null && this.DocumentType.Equals("Fattura"))
            {
                foreach (InvoiceLine1_0 invoiceLine in this.InvoiceLines)
                {
                    for (int i = 0; i < this.InvoiceLines.Count; i++)
                    {
                        // Only negative quantities are flipped, so positive and zero values keep
                        // their value and every quantity ends up non-negative.
                        if (this.InvoiceLines[i].Quantity < 0)
                        {
                            this.InvoiceLines[i].Quantity *= -1d;
                        }
                    }
                }
            }
        }
    }
}

namespace Fatturo.Models.Versione_Precedente
{
    /// <summary>
    /// Pinned to the InvoiceLines table. Each line links to one Invoice1_0 and to one Vat1_0.
    /// </summary>
    [Table("InvoiceLines")]
    public class InvoiceLine1_0 : BaseClass
    {
        private Vat1_0 _VAT;

        private int _ID;

        private int _LineNumber;

        private string _Description;

        private string _UnityMeasure;

        /// <summary>
        /// Quantity is a double while the prices are decimal. C# has no implicit conversion between
        /// the two, so any arithmetic combining them needs an explicit cast.
        /// </summary>
        private double _Quantity;

        private DateTime? _StartPeriod;

        private DateTime? _EndPeriod;

        private decimal _ElementPrice;

        private decimal _TotalPrice;

        private bool _Holding;

        private bool _Insurance;

        private string _VatNature;

        /// <summary>
        /// Backs the Invoice navigation property.
        /// </summary>
        private Invoice1_0 _invoice;

        public InvoiceLine1_0()
        {
        }

        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                base.OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// A plain int that nothing in these classes assigns automatically, so adding or removing
        /// lines does not renumber the others.
        /// </summary>
        public int LineNumber
        {
            get
            {
                return this._LineNumber;
            }
            set
            {
                this._LineNumber = value;
                base.OnPropertyChanged("LineNumber");
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
                base.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Entity Framework maps the property name, so the column follows UnitMeasure rather than
        /// the backing field's name.
        /// </summary>
        public string UnitMeasure
        {
            get
            {
                return this._UnityMeasure;
            }
            set
            {
                this._UnityMeasure = value;
                base.OnPropertyChanged("UnitMeasure");
            }
        }

        /// <summary>
        /// After notifying, the setter sends the message so listeners can react to the new
        /// quantity. The sign rule is applied by the invoice only when its DocumentType is set. A
        /// positive quantity entered later on a credit note therefore stays positive until
        /// DocumentType is assigned again.
        /// </summary>
        public double Quantity
        {
            get
            {
                return this._Quantity;
            }
            set
            {
                this._Quantity = value;
                base.OnPropertyChanged("Quantity");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// StartPeriod and EndPeriod are independent nullable dates, and nothing here checks that
        /// the start comes before the end.
        /// </summary>
        public DateTime? StartPeriod
        {
            get
            {
                return this._StartPeriod;
            }
            set
            {
                this._StartPeriod = value;
                base.OnPropertyChanged("StartPeriod");
            }
        }

        public DateTime? EndPeriod
        {
            get
            {
                return this._EndPeriod;
            }
            set
            {
                this._EndPeriod = value;
                base.OnPropertyChanged("EndPeriod");
            }
        }

        /// <summary>
        /// A non-zero price is rounded to two decimals with midpoint values away from zero: 10.125
        /// becomes 10.13, -10.125 becomes -10.13 and 10.124 becomes 10.12. Zero skips the rounding
        /// call, whose result would be 0 anyway.
        /// </summary>
        public decimal ElementPrice
        {
            get
            {
                return this._ElementPrice;
            }
            set
            {
                this._ElementPrice = value;
                if (this._ElementPrice != new decimal(0))
                {
                    this._ElementPrice = Math.Round(this._ElementPrice, 2, MidpointRounding.AwayFromZero);
                }
                base.OnPropertyChanged("ElementPrice");
                // The message follows the notification, so listeners read the rounded price rather
                // than the raw input.
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// TotalPrice is neither rounded nor followed by a message, so a handler that assigns it
        /// does not send another "UpdateInvoiceLineInformationExecute".
        /// </summary>
        public decimal TotalPrice
        {
            get
            {
                return this._TotalPrice;
            }
            set
            {
                this._TotalPrice = value;
                base.OnPropertyChanged("TotalPrice");
            }
        }

        /// <summary>
        /// Holding and Insurance on a line each send the message after notifying, so toggling
        /// either one prompts the same listeners as a price or quantity change.
        /// </summary>
        public bool Holding
        {
            get
            {
                return this._Holding;
            }
            set
            {
                this._Holding = value;
                base.OnPropertyChanged("Holding");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        public bool Insurance
        {
            get
            {
                return this._Insurance;
            }
            set
            {
                this._Insurance = value;
                base.OnPropertyChanged("Insurance");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }

        /// <summary>
        /// Stored verbatim, and it sends no message, so changing it alone does not reach the
        /// message listeners.
        /// </summary>
        public string VATNature
        {
            get
            {
                return this._VatNature;
            }
            set
            {
                this._VatNature = value;
                base.OnPropertyChanged("VATNature");
            }
        }

        /// <summary>
        /// Virtual navigation back to the owning invoice, which Entity Framework can pair with
        /// Invoice1_0.InvoiceLines.
        /// </summary>
        public virtual Invoice1_0 Invoice
        {
            get
            {
                return this._invoice;
            }
            set
            {
                this._invoice = value;
                base.OnPropertyChanged("Invoice");
            }
        }

        /// <summary>
        /// Assigning null returns before storing or notifying, so once a VAT is set it cannot be
        /// cleared through this property, and listeners hear nothing about the attempt. Only
        /// non-null assignments store the value, notify and send the message.
        /// </summary>
        public virtual Vat1_0 VAT
        {
            get
            {
                return this._VAT;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                this._VAT = value;
                base.OnPropertyChanged("VAT");
                App.Msn.NotifyColleagues("UpdateInvoiceLineInformationExecute");
            }
        }
    }

    /// <summary>
    /// Pinned to the Users table. It has the same fields and normalisation as User, and its
    /// constructor assigns ID.
    /// </summary>
    [Table("Users")]
    public class User1_0 : BaseClass
    {
        private InsuranceFund _InsuranceFund;

        private string _LogoName;

        private bool _Holding;

        private decimal? _HoldingRatioTotal;

        private decimal? _HoldingRatio;

        private bool _Insurance;

        private decimal? _InsuranceRatioTotal;

        private decimal? _InsuranceRatio;

        private string _Fax;

        private string _E_mail;

        private string _Mobile;

        private string _Phone;

        private string _ZipCode;

        private string _Address;

        private string _CompanyName;

        private string _TaxCode;

        private string _VAT;

        private string _Province;

        private string _City;

        private string _IBAN;

        private int _ID;

        /// <summary>
        /// Assigning 0 leaves the value unchanged, since 0 is already an int's default. The
        /// assignment still goes through the setter, so OnPropertyChanged("ID") is called during
        /// construction.
        /// </summary>
        public User1_0()
        {
            this.ID = 0;
        }

        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                base.OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Upper-cases a non-null value, as User.City does, and keeps null as null.
        /// </summary>
        public string City
        {
            get
            {
                return this._City;
            }
            set
            {
                this._City = value;
                if (this._City != null)
                {
                    this._City = this._City.ToUpper();
                }
                base.OnPropertyChanged("City");
            }
        }

        /// <summary>
        /// Province follows the same upper-case rule.
        /// </summary>
        public string Province
        {
            get
            {
                return this._Province;
            }
            set
            {
                this._Province = value;
                if (this._Province != null)
                {
                    this._Province = this._Province.ToUpper();
                }
                base.OnPropertyChanged("Province");
            }
        }

        public string VAT
        {
            get
            {
                return this._VAT;
            }
            set
            {
                this._VAT = value;
                base.OnPropertyChanged("VAT");
            }
        }

        /// <summary>
        /// TaxCode is upper-cased; the VAT text field above is not.
        /// </summary>
        public string TaxCode
        {
            get
            {
                return this._TaxCode;
            }
            set
            {
                this._TaxCode = value;
                if (this._TaxCode != null)
                {
                    this._TaxCode = this._TaxCode.ToUpper();
                }
                base.OnPropertyChanged("TaxCode");
            }
        }

        public string CompanyName
        {
            get
            {
                return this._CompanyName;
            }
            set
            {
                this._CompanyName = value;
                base.OnPropertyChanged("CompanyName");
            }
        }

        public string Address
        {
            get
            {
                return this._Address;
            }
            set
            {
                this._Address = value;
                base.OnPropertyChanged("Address");
            }
        }

        public string ZipCode
        {
            get
            {
                return this._ZipCode;
            }
            set
            {
                this._ZipCode = value;
                base.OnPropertyChanged("ZipCode");
            }
        }

        public string Phone
        {
            get
            {
                return this._Phone;
            }
            set
            {
                this._Phone = value;
                base.OnPropertyChanged("Phone");
            }
        }

        public string Mobile
        {
            get
            {
                return this._Mobile;
            }
            set
            {
                this._Mobile = value;
                base.OnPropertyChanged("Mobile");
            }
        }

        public string E_mail
        {
            get
            {
                return this._E_mail;
            }
            set
            {
                this._E_mail = value;
                base.OnPropertyChanged("E_mail");
            }
        }

        public string Fax
        {
            get
            {
                return this._Fax;
            }
            set
            {
                this._Fax = value;
                base.OnPropertyChanged("Fax");
            }
        }

        public string IBAN
        {
            get
            {
                return this._IBAN;
            }
            set
            {
                this._IBAN = value;
                base.OnPropertyChanged("IBAN");
            }
        }

        /// <summary>
        /// Nullable ratio stored without range checks, as in User.
        /// </summary>
        public decimal? InsuranceRatio
        {
            get
            {
                return this._InsuranceRatio;
            }
            set
            {
                this._InsuranceRatio = value;
                base.OnPropertyChanged("InsuranceRatio");
            }
        }

        public decimal? InsuranceRatioTotal
        {
            get
            {
                return this._InsuranceRatioTotal;
            }
            set
            {
                this._InsuranceRatioTotal = value;
                base.OnPropertyChanged("InsuranceRatioTotal");
            }
        }

        public bool Insurance
        {
            get
            {
                return this._Insurance;
            }
            set
            {
                this._Insurance = value;
                base.OnPropertyChanged("Insurance");
            }
        }

        public decimal? HoldingRatio
        {
            get
            {
                return this._HoldingRatio;
            }
            set
            {
                this._HoldingRatio = value;
                base.OnPropertyChanged("HoldingRatio");
            }
        }

        public decimal? HoldingRatioTotal
        {
            get
            {
                return this._HoldingRatioTotal;
            }
            set
            {
                this._HoldingRatioTotal = value;
                base.OnPropertyChanged("HoldingRatioTotal");
            }
        }

        public bool Holding
        {
            get
            {
                return this._Holding;
            }
            set
            {
                this._Holding = value;
                base.OnPropertyChanged("Holding");
            }
        }

        public string LogoName
        {
            get
            {
                return this._LogoName;
            }
            set
            {
                this._LogoName = value;
                base.OnPropertyChanged("LogoName");
            }
        }

        /// <summary>
        /// Uses the same InsuranceFund type as User.InsuranceFund, and is virtual so it can be
        /// loaded lazily.
        /// </summary>
        public virtual InsuranceFund InsuranceFund
        {
            get
            {
                return this._InsuranceFund;
            }
            set
            {
                this._InsuranceFund = value;
                base.OnPropertyChanged("InsuranceFund");
            }
        }
    }
}

namespace Fatturo.Models.Versione_Precedente
{
    /// <summary>
    /// Pinned to the VATs table. InvoiceLine1_0.VAT and Invoice1_0.VATOnExpenses both reference
    /// this type.
    /// </summary>
    [Table("VATs")]
    public class Vat1_0 : BaseClass
    {
        private string _Class;

        private int _NotDetuctible;

        private int _Value;

        private string _Description;

        private string _Code;

        private int _ID;

        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                base.OnPropertyChanged("ID");
            }
        }

        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                this._Code = value;
                base.OnPropertyChanged("Code");
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
                base.OnPropertyChanged("Description");
            }
        }

        public int Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
                base.OnPropertyChanged("Value");
            }
        }

        public int NotDetuctible
        {
            get
            {
                return this._NotDetuctible;
            }
            set
            {
                this._NotDetuctible = value;
                base.OnPropertyChanged("NotDetuctible");
            }
        }

        public string Class
        {
            get
            {
                return this._Class;
            }
            set
            {
                this._Class = value;
                base.OnPropertyChanged("Class");
            }
        }

        /// <summary>
        /// The empty constructor leaves the strings null and the integers 0.
        /// </summary>
        public Vat1_0()
        {
        }
    }
}

namespace Fatturo.Migrations
{
    /// <summary>
    /// The migrations configuration for the DataClassImport context, used by Entity Framework when
    /// it migrates that context's database.
    /// </summary>
    public sealed class ConfigurationImport : DbMigrationsConfiguration<Fatturo.Models.DataClassImport>
    {
        public ConfigurationImport()
        {
            // Automatic migrations let Entity Framework apply model changes to the schema without
            // explicit migration classes.
            this.AutomaticMigrationsEnabled = true;
            // With data loss allowed, automatic changes that drop columns or tables are applied
            // instead of failing with an AutomaticDataLossException, so existing data in those
            // columns is lost.
            this.AutomaticMigrationDataLossAllowed = true;
        }

        /// <summary>
        /// Seed adds no data for this context after migration. Insurance funds are seeded by
        /// SeedInsuranceFund against a DataClass context.
        /// </summary>
        protected override void Seed(Fatturo.Models.DataClassImport cContext)
        {
        }
    }

    /// <summary>
    /// Holds no state; each call works only on the context passed in.
    /// </summary>
    public class SeedInsuranceFund
    {
        public SeedInsuranceFund()
        {
        }

        /// <summary>
        /// The caller must pass a live DataClass context. Its InsuranceFunds set is queried and
        /// then saved through that context.
        /// </summary>
        public void Seed(DataClass cContext)
        {
            // Count on the DbSet runs as a count query against the database. The guard is all or
            // nothing: if even one row exists, the whole list is skipped and a partly filled table
            // is not completed. Calling Seed a second time adds nothing.
            if (cContext.InsuranceFunds.Count<InsuranceFund>() == 0)
            {
                // The local variable is reused, but each new InsuranceFund is a separate object
                // added to the context before the next one is built.
                InsuranceFund insuranceFund = new InsuranceFund()
                {
                    Code = "TC01",
                    Name = "Cassa nazionale previdenza e assistenza avvocati e procuratori legali"
                };
                // Adding to Local makes the context track the entity as Added, so it is inserted
                // at SaveChanges; nothing is written to the database before then.
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC02",
                    Name = "Cassa previdenza dottori commercialisti"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC03",
                    Name = "Cassa previdenza e assistenza geometri"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC04",
                    Name = "Cassa nazionale previdenza ingegneri e architetti liberi professionisti"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC05",
                    Name = "Cassa nazionale del notariato"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC06",
                    Name = "Cassa nazionale previdenza e assistenza ragionieri e periti commerciali"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC07",
                    Name = "Ente nazionale assistenza agenti e rappresentanti di commercio (ENASARCO)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC08",
                    Name = "Ente nazionale previdenza e assistenza consulenti del lavoro (ENPACL)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC09",
                    Name = "Ente nazionale previdenza e assistenza medici (ENPAM)"
                };
                // Codes run from TC01 to TC22 without gaps, in the order the entities are added.
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC10",
                    Name = "Ente nazionale previdenza e assistenza farmacisti (ENPAF)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC11",
                    Name = "Ente nazionale previdenza e assistenza veterinari(ENPAV)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC12",
                    Name = "Ente nazionale previdenza e assistenza impiegati dell'agricoltura (ENPAIA)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC13",
                    Name = "Fondo previdenza impiegati imprese di spedizione e agenzie marittime"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC14",
                    Name = "Istituto nazionale previdenza giornalisti italiani (INPGI)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC15",
                    Name = "Opera nazionale assistenza orfani sanitari italiani (ONAOSI)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC16",
                    Name = "Cassa autonoma assistenza integrativa giornalisti italiani (CASAGIT)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC17",
                    Name = "Ente previdenza periti industriali e periti industriali laureati (EPPI)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC18",
                    Name = "Ente previdenza e assistenza pluricategoriale (EPAP)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC19",
                    Name = "Ente nazionale previdenza e assistenza biologi (ENPAB)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC20",
                    Name = "Ente nazionale previdenza e assistenza professione infermieristica (ENPAPI)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC21",
                    Name = "Ente nazionale previdenza e assistenza psicologi (ENPAP)"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                // TC22 is the last of 22 entries. A new fund must be added before SaveChanges to
                // be part of the same save, and because of the empty-table guard it will reach
                // only databases seeded after the change.
                insuranceFund = new InsuranceFund()
                {
                    Code = "TC22",
                    Name = "INPS"
                };
                cContext.InsuranceFunds.Local.Add(insuranceFund);
                // All 22 entities are saved in one SaveChanges call, which Entity Framework runs
                // in a transaction. If the call throws, none of the funds are stored, and the
                // entities stay tracked as Added in the context.
                cContext.SaveChanges();
            }
        }
    }
}
