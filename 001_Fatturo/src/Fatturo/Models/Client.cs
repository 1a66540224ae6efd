/*
 * Holds one customer record for binding. Each setter stores its value and raises a change notice
 * through BaseClass, and several setters also normalise input by uppercasing codes and provinces.
 * The birthplace setters are linked: an Istat code that App.txCode can resolve fills in the place
 * name, province and state, and a place name that resolves as a code is routed through the same
 * path. FromInvClient copies an InvClient into a new Client in a fixed order, so the linked
 * setters settle on last-wins values. The invoice and quote collections start empty and are not
 * copied.
 */
using System;
using System.Collections.ObjectModel;
using Fatturo.Models;


namespace Fatturo.Models
{
    public class Client : BaseClass
    {

        #region Constructors

        /// <summary>
        /// Both collections are created here, so a new client can be bound and have documents added
        /// without a null check. Birthday starts at the current time rather than null.
        /// </summary>
        public Client()
        {
            Invoices = new ObservableCollection<Invoice>();
            Quotes = new ObservableCollection<Quote>();
            // variables initialization
            Birthday = DateTime.Now;
            ID = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Raises its notice on every set, even when the value is unchanged, unlike the setters
        /// below that compare first.
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                OnPropertyChanged("ID");
            }
        }

        public string CompanyTaxCode
        {
            get
            {
                return _CompanyTaxCode;
            }
            set
            {
                // The compare uses the raw value, before uppercasing. If "ABC" is stored, setting
                // "abc" still counts as a change and raises a notice.
                if (_CompanyTaxCode != value)
                {
                    // A null value is not stored, so the previous code stays, though the notice
                    // below is still raised.
                    if (value != null)
                    {
                        _CompanyTaxCode = value.ToUpper();
                    }
                    OnPropertyChanged("CompanyTaxCode");
                }
            }
        }

        public string PEC
        {
            get
            {
                return _PEC;
            }
            set
            {
                if (_PEC != value)
                {
                    _PEC = value;
                    OnPropertyChanged("PEC");
                }
            }
        }

        public string AddressNumber
        {
            get
            {
                return _AddressNumber;
            }
            set
            {
                if (_AddressNumber != value)
                {
                    _AddressNumber = value;
                    OnPropertyChanged("AddressNumber");
                }
            }
        }

        public string CompanyVATNumber
        {
            get
            {
                return _CompanyVATNumber;
            }
            set
            {
                // Same rule as CompanyTaxCode: the compare uses the raw value, the stored value is
                // uppercased, and null leaves the stored number as it was.
                if (_CompanyVATNumber != value)
                {
                    if (value != null)
                    {
                        _CompanyVATNumber = value.ToUpper();
                    }
                    OnPropertyChanged("CompanyVATNumber");
                }
            }
        }

        public int Sex
        {
            get
            {
                return _sex;
            }
            set
            {
                if (_sex != value)
                {
                    _sex = value;
                    OnPropertyChanged("Sex");
                }
            }
        }

        public string Role
        {
            get
            {
                return _Role;
            }
            set
            {
                if (_Role != value)
                {
                    _Role = value;
                    OnPropertyChanged("Role");
                }
            }
        }

        public string State { 
            get {
                return _State;
            }
            set
            {
                // The compare uses the raw value and the stored value is uppercased, so "Italia"
                // is kept as "ITALIA".
                if (_State != value)
                {
                    _State = value.ToUpper();
                    OnPropertyChanged("State");
                }
            }
        }

        public string City
        {
            get { return _City; }
            // Stored exactly as given, with no uppercasing, unlike Province.
            set
            {
                _City = value;
                OnPropertyChanged("City");
            }
        }

        /// <summary>
        /// Uppercased whenever the value is not null. Unlike State, null is accepted, and the
        /// notice is raised on every set, even with the same value.
        /// </summary>
        public string Province
        {
            get { return _Province; }
            set
            {
                _Province = value;
                if (_Province != null)
                {
                    _Province = _Province.ToUpper();
                }
                OnPropertyChanged("Province");
            }
        }

        public string VAT
        {
            get { return _VAT; }
            set
            {
                _VAT = value;
                OnPropertyChanged("VAT");
            }
        }

        /// <summary>
        /// Uppercased like Province, so "ab12" is stored as "AB12". A null is stored as null.
        /// </summary>
        public string TaxCode
        {
            get { return _TaxCode; }
            set
            {
                _TaxCode = value;
                if (_TaxCode != null)
                {
                    _TaxCode = _TaxCode.ToUpper();
                }
                OnPropertyChanged("TaxCode");
            }
        }

        public string CompanyName
        {
            get { return _CompanyName; }
            set
            {
                _CompanyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        public string Address
        {
            get { return _Address; }
            set
            {
                _Address = value;
                OnPropertyChanged("Address");
            }
        }

        public string ZipCode
        {
            get
            {
                return _ZipCode;
            }
            set
            {
                if (_ZipCode != value)
                {
                    _ZipCode = value;
                    OnPropertyChanged("ZipCode");
                }
            }
        }

        public string Phone
        {
            get { return _Phone; }
            set
            {
                _Phone = value;
                OnPropertyChanged("Phone");
            }
        }

        public string Mobile
        {
            get { return _Mobile; }
            set
            {
                _Mobile = value;
                OnPropertyChanged("Mobile");
            }
        }

        public string E_mail
        {
            get { return _E_mail; }
            set
            {
                _E_mail = value;
                OnPropertyChanged("E_mail");
            }
        }

        public string Fax
        {
            get { return _Fax; }
            set
            {
                _Fax = value;
                OnPropertyChanged("Fax");
            }
        }

        public string Reference
        {
            get { return _Reference; }
            set
            {
                _Reference = value;
                OnPropertyChanged("Reference");
            }
        }

        public string OtherAddress
        {
            get { return _OtherAddress; }
            set
            {
                _OtherAddress = value;
                OnPropertyChanged("OtherAddress");
            }
        }

        public string OtherZipCode
        {
            get { return _OtherZipCode; }
            set
            {
                _OtherZipCode = value;
                OnPropertyChanged("OtherZipCode");
            }
        }

        public string OtherCity
        {
            get { return _OtherCity; }
            set
            {
                _OtherCity = value;
                OnPropertyChanged("OtherCity");
            }
        }

        /// <summary>
        /// Stored as given. Unlike Province, it is not uppercased.
        /// </summary>
        public string OtherProvince
        {
            get { return _OtherProvince; }
            set
            {
                _OtherProvince = value;
                OnPropertyChanged("OtherProvince");
            }
        }

        public string OtherPhone
        {
            get { return _OtherPhone; }
            set
            {
                _OtherPhone = value;
                OnPropertyChanged("OtherPhone");
            }
        }

        public string OtherMobile
        {
            get { return _OtherMobile; }
            set
            {
                _OtherMobile = value;
                OnPropertyChanged("OtherMobile");
            }
        }

        public string IstatCode
        {
            get { return _IstatCode; }
            set
            {
                // A null or unchanged value leaves the field as it is, but the IstatCode notice is
                // raised every time regardless.
                if (_IstatCode != value && value != null)
                {
                    _IstatCode = value;
                }
                OnPropertyChanged("IstatCode");
            }
        }

        public string Notes
        {
            get { return _Notes; }
            set
            {
                _Notes = value;
                OnPropertyChanged("Notes");
            }
        }

        public bool Active
        {
            get { return _Active; }
            set
            {
                _Active = value;
                OnPropertyChanged("Active");
            }
        }

        /// <summary>
        /// The setter replaces the whole collection and raises one Quotes notice. Adds and removes
        /// inside the collection are reported by ObservableCollection itself.
        /// </summary>
        public virtual ObservableCollection<Quote> Quotes
        {
            get
            {
                return m_cQuoteCollection;
            }
            set
            {
                this.m_cQuoteCollection = value;
                OnPropertyChanged("Quotes");
            }
        }

        public virtual ObservableCollection<Invoice> Invoices
        {
            get { return _InvoiceCollection; }
            set
            {
                _InvoiceCollection = value;
                OnPropertyChanged("Invoices");
            }
        }

        #region Personal

        public string Name
        {
            get { return m_csName; }
            set
            {
                m_csName = value;
                OnPropertyChanged("Name");
            }
        }
        public string Surname
        {
            get { return m_csSurname; }
            set
            {
                m_csSurname = value;
                OnPropertyChanged("Surname");
            }
        }

        public string Title
        {
            get { return m_csTitle; }
            set
            {
                m_csTitle = value;
                OnPropertyChanged("Title");
            }
        }


        /// <summary>
        /// Date of birth
        /// </summary>
        public DateTime? Birthday
        {
            // Nullable. Equal values, including two nulls, raise no notice.
            get { return _Birthday; }
            set
            {
                if (this._Birthday != value)
                {
                    _Birthday = value;
                    OnPropertyChanged("Birthday");
                }
            }
        }

        /// <summary>
        ///  Name of Province of birthplace
        /// </summary>
        public string BirthProvince {
            get
            {
                return _BirthProvince;
            }
            set {
                // The compare uses the raw value and the stored value is uppercased.
                if(_BirthProvince != value)
                {
                   _BirthProvince = value.ToUpper();
                    OnPropertyChanged("BirthProvince");
                }
            }
        }

        /// <summary>
        /// State of birth
        /// </summary>
        public string BirthState {
            get {
                return _BirthState;
            }
            set {
                // BirthIstatCode assigns "ITALIA" through this setter when its lookup succeeds.
                if(_BirthState != value) {
                    _BirthState = value.ToUpper();
                    OnPropertyChanged("BirthState");
                }
            }
        }

        /// <summary>
        ///  Name of birthplace
        /// </summary>
        public string BirthCommon
        {
            get
            {
                return _BirthCommon;
            }
            set
            {
                if (_BirthCommon != value)
                {
                    _BirthCommon = value;
                    // If the text given as a place name also resolves as an Istat code, it is
                    // handed to BirthIstatCode. That setter replaces _BirthCommon with the
                    // looked-up name. For example, setting a resolvable code X leaves BirthCommon
                    // holding the name for X and BirthIstatCode holding X.
                    if (!String.IsNullOrEmpty(App.txCode.GetProvinceFromIstatCode(_BirthCommon)))
                    {
                        BirthIstatCode = _BirthCommon;
                    }
                    // Raised after the possible redirect, so listeners read the looked-up name
                    // when one was found. In that case BirthCommon is notified twice.
                    OnPropertyChanged("BirthCommon");
                }

            }
        }

        /// <summary>
        ///  Istat code of birthplace
        /// </summary>
        public string BirthIstatCode { 
            get
            {
                return _BirthIstatCode;
            }
            set
            {
                // Null is ignored entirely here, with no notice, so the birthplace fields keep
                // their values.
                if (_BirthIstatCode != value && value != null)
                {
                    _BirthIstatCode = value;
                    // if Italy
                    if (!String.IsNullOrEmpty(App.txCode.GetProvinceFromIstatCode(_BirthIstatCode)))
                    {
                        // The backing field is written directly so the BirthCommon setter does not
                        // run its own lookup again; its notice is raised here.
                        _BirthCommon = App.txCode.GetCommonFromIstatCode(_BirthIstatCode);
                        OnPropertyChanged("BirthCommon");
                        // Goes through the BirthProvince setter, so the looked-up province is
                        // uppercased and notified there.
                        BirthProvince = App.txCode.GetProvinceFromIstatCode(_BirthIstatCode);
                        BirthState = "ITALIA";

                    }
                    else
                    {
                        // When the lookup finds no province, BirthProvince gets the fixed value
                        // "EE", and BirthState and BirthCommon are left unchanged.
                        BirthProvince = "EE";
                    }


                    // Raised last, after the dependent fields, so a listener to BirthIstatCode
                    // sees them already updated.
                    OnPropertyChanged("BirthIstatCode");
                }

            }
        }

        #endregion

        #region PA

        public bool IsPhysicalPerson
        {
            get
            {
                return this.m_bIsPhysicalPerson;
            }
            set 
            {
                this.m_bIsPhysicalPerson = value;
                OnPropertyChanged("IsPhysicalPerson");
            }
        }

        public bool IsPA
        {
            get
            {
                return this.m_bIsPA;
            }
            set
            {
                this.m_bIsPA = value;
                OnPropertyChanged("IsPA");
            }
        }

        public string AdministrationCode
        {
            get
            {
                return m_csAdministrationCode;
            }
            set
            {
                m_csAdministrationCode = value;
                OnPropertyChanged("AdministrationCode");
            }
        }

        public string CodUniOu
        {
            get
            {
                return m_csCodUniOu;
            }
            set
            {
                m_csCodUniOu = value;
                OnPropertyChanged("CodUniOu");
            }
        }

        public string Department
        {
            get
            {
                return m_csDepartment;
            }
            set
            {
                m_csDepartment = value;
                OnPropertyChanged("Department");
            }
        }


        #endregion

        #endregion

        #region Private Properties

        /// <summary>
        /// Backing fields. FromInvClient writes the three m_cs name fields directly, skipping their
        /// setters.
        /// </summary>
        private string m_csTitle;
        private string m_csName;
        private string m_csSurname;
        private string _AddressNumber;
        private string _PEC;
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
        private string _IstatCode;
        private string _ZipCode;
        private string _Address;
        private string _CompanyName;
        private string _CompanyVATNumber;
        private string _CompanyTaxCode;
        private string _TaxCode;
        private string _VAT;
        private string _Province;
        private string _City;
        private int _ID;
        private DateTime? _Birthday;
        private string _BirthCommon;
        private string _BirthState;
        private string _BirthProvince;
        private string _BirthIstatCode;
        private string _State;
        private string _Role;
        private int _sex;
        private ObservableCollection<Invoice> _InvoiceCollection;
        private bool m_bIsPA;
        private bool m_bIsPhysicalPerson;
        private string m_csAdministrationCode;
        private string m_csCodUniOu;
        private string m_csDepartment;
        private ObservableCollection<Quote> m_cQuoteCollection;

        #endregion

        #region Methods

        /// <summary>
        /// Assignments run top to bottom, and every field except the three name fields goes through
        /// its setter, so the uppercasing and Istat lookups run. BirthIstatCode comes after the
        /// other birth fields, so when its lookup succeeds it overwrites the BirthCommon,
        /// BirthProvince and BirthState just copied. ID is taken from IDOrgClient. Nulls in State,
        /// BirthState and BirthProvince are skipped by their compare, because the fields start
        /// null, so ToUpper is not reached. No subscriber exists yet, so notices raised here reach
        /// no one.
        /// </summary>
        public static Client FromInvClient(InvClient cClient)
        {
            return new Client
            {
                m_csTitle = cClient.Title,
                m_csName = cClient.Name,
                m_csSurname = cClient.Surname,
                AddressNumber = cClient.AddressNumber,
                PEC = cClient.PEC,
                Active = cClient.Active,
                Notes = cClient.Notes,
                OtherMobile = cClient.OtherMobile,
                OtherPhone = cClient.OtherPhone,
                OtherProvince = cClient.OtherProvince,
                OtherCity = cClient.OtherCity,
                OtherZipCode = cClient.OtherZipCode,
                OtherAddress = cClient.OtherAddress,
                Reference = cClient.Reference,
                Fax = cClient.Fax,
                E_mail = cClient.E_mail,
                Mobile = cClient.Mobile,
                Phone = cClient.Phone,
                IstatCode = cClient.IstatCode,
                ZipCode = cClient.ZipCode,
                Address = cClient.Address,
                CompanyName = cClient.CompanyName,
                CompanyVATNumber = cClient.CompanyVATNumber,
                CompanyTaxCode = cClient.CompanyTaxCode,
                TaxCode = cClient.TaxCode,
                VAT = cClient.VAT,
                Province = cClient.Province,
                City = cClient.City,
                Birthday = cClient.Birthday,
                BirthCommon = cClient.BirthCommon,
                BirthState = cClient.BirthState,
                BirthProvince = cClient.BirthProvince,
                BirthIstatCode = cClient.BirthIstatCode,
                State = cClient.State,
                Role = cClient.Role,
                Sex = cClient.Sex,
                IsPA = cClient.IsPA,
                IsPhysicalPerson = cClient.IsPhysicalPerson,
                AdministrationCode = cClient.AdministrationCode,
                CodUniOu = cClient.CodUniOu,
                Department = cClient.Department,
                ID = cClient.IDOrgClient
            };
        }

        #endregion
    }
}
