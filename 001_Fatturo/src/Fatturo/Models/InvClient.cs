using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Effects;

namespace Fatturo.Models
{
    /// <summary>
    /// Frozen copy of a client stored on an invoice or quote, so the document keeps its client data
    /// even if the live client changes or is removed.
    /// </summary>
    public class InvClient : BaseClass
    {
        /// <summary>
        /// This class contains all the information about the client involved in invoice emission. It is a clone of Client class and it is used as a local property of Invoice preserving client information in case that it will be deleted from fatturo.MainWindow.
        /// </summary>
        #region Constructor

        public InvClient()
        {
            // Both collections start empty rather than null so bindings and adds work before
            // anything is loaded.
            Invoices = new ObservableCollection<Invoice>();
            Quotes = new ObservableCollection<Quote>();
            // Birthday starts as the current moment, not null; a freshly created copy therefore
            // always carries a date until one is overwritten.
            Birthday = DateTime.Now;

            // Zero marks an instance not yet saved; the database assigns the real id.
            ID = 0;
        }
        #endregion

        /// <summary>
        /// Property containing id number of this class instance.
        /// <br />The id is given by database and cannot be changed.
        /// </summary>
        #region ID Property
        private int _ID;
        public int ID
        {
            get { return _ID; }
            set { _ID = value; OnPropertyChanged("ID"); }
        }
        #endregion

        #region Client information

        /// <summary>
        /// [Italy only] Property containing taxcode of client company.
        /// </summary>
        #region CompanyTaxCode Property
        private string _CompanyTaxCode;
        public string CompanyTaxCode
        {
            get { return _CompanyTaxCode; }
            set
            {
                // Comparison is against the raw value, so setting the same text in different case
                // still passes and is stored uppercased.
                if (_CompanyTaxCode != value)
                {
                    // A null value is not stored, so assigning null leaves the previous code in
                    // place while still raising the change notification.
                    if (value != null)
                        _CompanyTaxCode = value.ToUpper();
                    OnPropertyChanged("CompanyTaxCode");
                }
            }
        }
        #endregion


        #region PEC Property

        private string _PEC;
        public string PEC
        {
            get { return _PEC; }
            set
            {
                if (_PEC != value)
                {
                    _PEC = value;
                    OnPropertyChanged("PEC");
                }
            }
        }
        #endregion

        #region AddressNumber Property
        private string _AddressNumber;
        public string AddressNumber
        {
            get { return _AddressNumber; }
            set
            {
                if (_AddressNumber != value)
                {
                    _AddressNumber = value;
                    OnPropertyChanged("AddressNumber");
                }
            }
        }
        #endregion

        /// <summary>
        /// [Italy only] Property containing VAT number of client company.
        /// </summary>
        #region CompanyVATNumber Property
        private string _CompanyVATNumber;
        public string CompanyVATNumber
        {
            get { return _CompanyVATNumber; }
            set
            {
                if (_CompanyVATNumber != value)
                {
                    // Same rule as the tax code: null keeps the old value, any other text is
                    // stored uppercased.
                    if (value != null)
                        _CompanyVATNumber = value.ToUpper();
                    OnPropertyChanged("CompanyVATNumber");
                }
            }
        }
        #endregion

        /// <summary>
        /// This property is used to specify the sex of a client. 
        /// <br />The information about sex are important only if the client is a physical person. Under this condition they are necessary to perform a consistent xml file.
        /// </summary>
        #region Sex Property
        private int _sex;
        public int Sex
        {
            get { return _sex; }
            set
            {
                // Notification fires only on a real change, avoiding redundant binding updates.
                if (_sex != value)
                {
                    _sex = value;
                    OnPropertyChanged("Sex");
                }
            }
        }
        #endregion

        /// <summary>
        /// This property is required only for clients that are physical person.
        /// <br />Specify the residence role of that person in a country different from where he live.
        /// </summary>
        #region Role Property
        private string _Role;
        public string Role
        {
            get { return _Role; }
            set
            {
                if (_Role != value)
                {
                    _Role = value;
                    OnPropertyChanged("Role");
                }
            }
        }
        #endregion

        /// <summary>
        /// Property containing state code of client address. 
        /// <br />This data is saved as text in database because it can be written by user and some databases(Italy ones) can contain tons of information about zipcode, cities, provinces. A state is needed while create a client because this country information are used in Xml Italian standard.
        /// </summary>
        #region State Property
        private string _State;
        public string State
        {
            get { return _State; }
            set
            {
                if (_State != value)
                {
                    // Unlike the other uppercasing setters this one has no null check, so
                    // assigning null when a value is set throws.
                    _State = value.ToUpper();
                    OnPropertyChanged("State");
                }
            }
        }
        #endregion

        /// <summary>
        /// Property containing city name of client address.
        /// <br />Used if zipcode and province are not used in the database.
        /// </summary>
        #region City Property
        private string _City;
        public string City
        {
            get { return _City; }
            set
            {
                // No equality check here: every assignment raises a change notification, even with
                // the same value.
                _City = value;
                OnPropertyChanged("City");
            }
        }
        #endregion

        /// <summary>
        /// Property containing province of client address.
        /// <br />While user is writing a zipcode, if the databases contain all information about all the italian zipcodes, this field is filled automatically.
        /// <br />Used if city and zipcode are not used in the database.
        /// </summary>
        #region Province Property
        private string _Province;
        public string Province
        {
            get { return _Province; }
            set
            {
                _Province = value;
                // Null is stored as null; only non-null text is uppercased.
                if (_Province != null)
                    _Province = _Province.ToUpper();
                OnPropertyChanged("Province");
            }
        }
        #endregion

        /// <summary>
        /// Property containing VAT code of client.
        /// </summary>
        #region VAT Property
        private string _VAT;
        public string VAT
        {
            get { return _VAT; }
            set
            {
                _VAT = value;
                OnPropertyChanged("VAT");
            }
        }
        #endregion

        /// <summary>
        /// Property containing taxcode of client.
        /// </summary>
        #region TaxCode
        private string _TaxCode;
        public string TaxCode
        {
            get { return _TaxCode; }
            set
            {
                _TaxCode = value;
                // Null is allowed and stored; any text is normalized to uppercase.
                if (_TaxCode != null)
                    _TaxCode = _TaxCode.ToUpper();
                OnPropertyChanged("TaxCode");
            }
        }
        #endregion

        /// <summary>
        /// Property containing company name of client. If the client is a physical person, this field should stay empty.
        /// </summary>
        #region CompanyName Property
        private string _CompanyName;
        public string CompanyName
        {
            get { return _CompanyName; }
            set
            {
                _CompanyName = value;
                OnPropertyChanged("CompanyName");
            }
        }
        #endregion

        /// <summary>
        /// Property containing address of client.
        /// </summary>
        #region Address Property
        private string _Address;
        public string Address
        {
            get { return _Address; }
            set
            {
                _Address = value;
                OnPropertyChanged("Address");
            }
        }
        #endregion

        #region ZipCode Property
        private string _ZipCode;
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                if (_ZipCode != value)
                {
                    _ZipCode = value;
                    OnPropertyChanged("ZipCode");
                }
            }
        }
        #endregion

        /// <summary>
        /// Property containing tel number of client.
        /// </summary>
        #region Phone Property
        private string _Phone;
        public string Phone
        {
            get { return _Phone; }
            set
            {
                _Phone = value;
                OnPropertyChanged("Phone");
            }
        }
        #endregion

        /// <summary>
        /// Property containing mobile number of client.
        /// </summary>
        #region Mobile Property
        private string _Mobile;
        public string Mobile
        {
            get { return _Mobile; }
            set
            {
                _Mobile = value;
                OnPropertyChanged("Mobile");
            }
        }
        #endregion

        /// <summary>
        /// Property containing e-mail of client.
        /// </summary>
        #region E_mail Property
        private string _E_mail;
        public string E_mail
        {
            get { return _E_mail; }
            set
            {
                _E_mail = value;
                OnPropertyChanged("E_mail");
            }
        }
        #endregion

        /// <summary>
        /// Property containing fax number of client.
        /// </summary>
        #region Fax Property
        private string _Fax;
        public string Fax
        {
            get { return _Fax; }
            set
            {
                _Fax = value;
                OnPropertyChanged("Fax");
            }
        }
        #endregion

        /// <summary>
        /// Property containing quote reference of client.
        /// </summary>
        #region Reference Property
        private string _Reference;
        public string Reference
        {
            get { return _Reference; }
            set
            {
                _Reference = value;
                OnPropertyChanged("Reference");
            }
        }
        #endregion

        /// <summary>
        /// Property containing physical delivery adress in which the client has authorized us to make the delivery of the order.
        /// </summary>
        #region OtherAddress Property
        private string _OtherAddress;
        public string OtherAddress
        {
            get { return _OtherAddress; }
            set
            {
                _OtherAddress = value;
                OnPropertyChanged("OtherAddress");
            }
        }
        #endregion

        /// <summary>
        /// Property containing physical delivery zipcode in which the client has authorized us to make the delivery of the order.
        /// </summary>
        #region OtherZipCode Property
        private string _OtherZipCode;
        public string OtherZipCode
        {
            get { return _OtherZipCode; }
            set
            {
                _OtherZipCode = value;
                OnPropertyChanged("OtherZipCode");
            }
        }
        #endregion

        /// <summary>
        /// Property containing physical delivery city in which the client has authorized us to make the delivery of the order.
        /// </summary>
        #region OtherCity Property
        private string _OtherCity;
        public string OtherCity
        {
            get { return _OtherCity; }
            set
            {
                _OtherCity = value;
                OnPropertyChanged("OtherCity");
            }
        }
        #endregion

        /// <summary>
        /// Property containing physical delivery province in which the client has authorized us to make the delivery of the order.
        /// </summary>
        #region OtherProvince Property
        private string _OtherProvince;
        public string OtherProvince
        {
            get { return _OtherProvince; }
            set
            {
                _OtherProvince = value;
                OnPropertyChanged("OtherProvince");
            }
        }
        #endregion

        /// <summary>
        /// Property containing others phone numbers of client. This field can contain more than one phone number.
        /// </summary>
        #region OtherPhone Property
        private string _OtherPhone;
        public string OtherPhone
        {
            get { return _OtherPhone; }
            set
            {
                _OtherPhone = value;
                OnPropertyChanged("OtherPhone");
            }
        }
        #endregion

        #region OtherMobile Property
        private string _OtherMobile;
        public string OtherMobile
        {
            get { return _OtherMobile; }
            set
            {
                _OtherMobile = value;
                OnPropertyChanged("OtherMobile");
            }
        }
        #endregion

        /// <summary>
        /// Property containing istat code of city client.
        /// </summary>
        #region IstatCode Property
        private string _IstatCode;
        public string IstatCode
        {
            get { return _IstatCode; }
            set
            {
                // Null or unchanged values are ignored, so once set the code can never be cleared
                // through this setter; the notification fires regardless.
                if (_IstatCode != value && value != null)
                    _IstatCode = value;
                OnPropertyChanged("IstatCode");
            }
        }
        #endregion

        #region Notes Property
        private string _Notes;
        public string Notes
        {
            get { return _Notes; }
            set
            {
                _Notes = value;
                OnPropertyChanged("Notes");
            }
        }
        #endregion

        #region Active Property
        private bool _Active;
        public bool Active
        {
            get { return _Active; }
            set
            {
                _Active = value;
                OnPropertyChanged("Active");
            }
        }
        #endregion

        #region Quotes Property
        private ObservableCollection<Quote> m_cQuoteCollection;
        /// <summary>
        /// Virtual so Entity Framework can lazy-load the related quotes.
        /// </summary>
        public virtual ObservableCollection<Quote> Quotes
        {
            get { return m_cQuoteCollection; }
            set
            {
                m_cQuoteCollection = value;
                OnPropertyChanged("Quotes");
            }
        }
        #endregion

        /// <summary>
        /// Property containing the bill information linked to this client.
        /// </summary>
        #region Invoices Property
        private ObservableCollection<Invoice> _InvoiceCollection;
        /// <summary>
        /// Virtual so Entity Framework can lazy-load the related invoices.
        /// </summary>
        public virtual ObservableCollection<Invoice> Invoices
        {
            get { return _InvoiceCollection; }
            set
            {
                _InvoiceCollection = value;
                OnPropertyChanged("Invoices");
            }
        }
        #endregion

        /// <summary>
        /// Property containing name of client.
        /// </summary>
        #region Name Property

        private string m_csName;

        public string Name
        {
            get { return m_csName; }
            set { m_csName = value; OnPropertyChanged("Name"); }
        }
        #endregion

        /// <summary>
        /// Property containing surname of client.
        /// </summary>
        #region Surname Property

        private string m_csSurname;

        public string Surname
        {
            get { return m_csSurname; }
            set { m_csSurname = value; OnPropertyChanged("Surname"); }
        }
        #endregion

        /// <summary>
        /// Property containing title of client. 
        /// </summary>
        #region Title Property

        private string m_csTitle;

        public string Title
        {
            get { return m_csTitle; }
            set { m_csTitle = value; OnPropertyChanged("Title"); }
        }
        #endregion

        /// <summary>
        /// Property containg the client birth date.
        /// </summary>
        #region Birthday Property

        private DateTime? _Birthday;

        /// <summary>
        /// [Italy only] This property is required by italian standard only for physical person.
        /// </summary>
        public DateTime? Birthday
        {
            get { return _Birthday; }
            // Notifies only when the nullable date actually changes, including a change to or from
            // null.
            set { if (_Birthday != value) { _Birthday = value; OnPropertyChanged("Birthday"); } }
        }
        #endregion

        /// <summary>
        /// [Italy only] This property is required by italian standard only for physical person.
        /// </summary>
        #region BirthProvince Property

        private string _BirthProvince;

        public string BirthProvince
        {
            get { return _BirthProvince; }
            set
            {
                if (_BirthProvince != value)
                {
                    // Throws on null when the stored value is not null, since ToUpper is called
                    // without a check.
                    _BirthProvince = value.ToUpper();
                    OnPropertyChanged("BirthProvince");

                }
            }
        }
        #endregion

        /// <summary>
        /// [Italy only] This property is required by italian standard only for physical person.
        /// </summary>
        #region BirthState Property

        private string _BirthState;

        public string BirthState
        {
            get { return _BirthState; }
            set
            {
                if (_BirthState != value)
                {
                    // Same as BirthProvince: value is uppercased and null is not handled.
                    _BirthState = value.ToUpper();
                    OnPropertyChanged("BirthState");

                }
            }
        }
        #endregion

        /// <summary>
        /// [Italy only] This property is required by italian standard only for physical person.
        /// </summary>
        #region BirthCommon Property
        private string _BirthCommon;
        /// <summary>
        /// This property is required by italian standard only for physical person. Write the city where the client was born.
        /// </summary>
        public string BirthCommon
        {
            get { return _BirthCommon; }
            set
            {
                if (_BirthCommon != value)
                {
                    _BirthCommon = value;
                    // If the typed text is recognized as an Istat code (a province is found for
                    // it), it is also copied into BirthIstatCode, so users may enter the code in
                    // place of the city name.
                    if (!String.IsNullOrEmpty(App.txCode.GetProvinceFromIstatCode(_BirthCommon)))
                        BirthIstatCode = _BirthCommon;
                    OnPropertyChanged("BirthCommon");
                }
            }
        }
        #endregion

        /// <summary>
        /// [Italy only] This property is required by italian standard only for physical person.
        /// </summary>
        #region BirthIstatCode Property
        private string _BirthIstatCode;

        public string BirthIstatCode
        {
            get { return _BirthIstatCode; }
            // Null is ignored, so the code can't be reset to null here; notification fires only on
            // a real change.
            set { if (_BirthIstatCode != value && value != null) { _BirthIstatCode = value; OnPropertyChanged("BirthIstatCode"); } }
        }
        #endregion

        #region IsPhysicalPerson Property
        private bool m_bIsPhysicalPerson;
        public bool IsPhysicalPerson
        {
            get { return m_bIsPhysicalPerson; }
            set
            {
                m_bIsPhysicalPerson = value;
                OnPropertyChanged("IsPhysicalPerson");
            }
        }
        #endregion

        /// <summary>
        /// [Italy only] This property is required by italian standard only for client that are not physical person. Write true if this is a PA privacy.
        /// </summary>
        #region IsPA Property
        private bool m_bIsPA;
        public bool IsPA { get { return m_bIsPA; } set { m_bIsPA = value; OnPropertyChanged("IsPA"); } }
        #endregion

        /// <summary>
        /// [Italy only] This property is required by italian standard only for client that are not physical person. Property needed if the client is a PA privacy.
        /// </summary>
        #region AdministrationCode Property
        private string m_csAdministrationCode;
        public string AdministrationCode { get { return m_csAdministrationCode; } set { m_csAdministrationCode = value; OnPropertyChanged("AdministrationCode"); } }
        #endregion

        /// <summary>
        /// [Italy only] This property is used in electronic bill italian standard. This property is the destination office code of the client.
        /// </summary>
        #region CodUniOu Property
        private string m_csCodUniOu;
        public string CodUniOu { get { return m_csCodUniOu; } set { m_csCodUniOu = value; OnPropertyChanged("CodUniOu"); } }
        #endregion

        /// <summary>
        /// Property containing the name of the department or sector of the client on which this bill will be addressed. If left empty the bill will be send to the office of the client choosen.
        /// </summary>
        #region Department Property

        private string m_csDepartment;

        public string Department
        {
            get { return m_csDepartment; }
            set { m_csDepartment = value; OnPropertyChanged("Department"); }
        }
        #endregion

        #endregion

        #region Fatturo 2.0 Properties

        #region IDOrgClient Property

        private int _IDOrgClient;

        /// <summary>
        /// Id of the live client this copy was taken from, kept as a plain number so the link
        /// survives deletion of that client.
        /// </summary>
        public int IDOrgClient
        {
            get { return _IDOrgClient; }
            set { _IDOrgClient = value; OnPropertyChanged("IDOrgClient"); }
        }
        #endregion
        #endregion


        #region Methods
        /// <summary>
        /// Method used to prepare a new InvClient from a sent client
        /// </summary>
        /// <param name="cClient">Client to copy</param>
        /// <returns>a new InvClient</returns>
        public static InvClient FromClient(Client cClient)
        {
            // Title, name and surname are written to the fields directly, skipping their
            // notifications; the rest go through setters and so get their uppercasing and null
            // rules. The copy's own ID stays 0, while the source id goes to IDOrgClient.
            return new InvClient()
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
                IDOrgClient = cClient.ID
            };
        }

        #endregion
    }
}
