/*
 * Holds a catalog item: code, description, three price levels, a product kind, and references to a
 * unit, a VAT, a category and a subcategory, plus free text fields. Each setter stores its value
 * without checks and calls OnPropertyChanged with the property's own name, such as KTypeProduct,
 * CurCategory or CurSubCategory. The constructor starts every price at zero and the kind at
 * TypeProduct.kService. Clone builds a new Product from the current values through the public
 * setters.
 */
namespace Fatturo.Models
{
    public class Product : BaseClass
    {
        #region ProdutcID Property
        private int m_nID;
        public int ID
        {
            get { return m_nID; }
            set { m_nID = value; OnPropertyChanged("ID"); }
        }
        #endregion

        #region Description Property

        private string m_csDescription;

        public string Description
        {
            get { return m_csDescription; }
            set { m_csDescription = value; OnPropertyChanged("Description"); }
        }

        #endregion

        #region Code Property

        private string m_csCode;

        public string Code
        {
            get { return m_csCode; }
            set { m_csCode = value; OnPropertyChanged("Code"); }
        }
        #endregion

        #region Price1 Property

        /// <summary>
        /// Prices are stored as double, unlike the decimal amounts on Quote and QuoteLine, and no
        /// rounding is applied here; a value such as 10.005 is kept as given.
        /// </summary>
        private double m_dPrice1;

        public double Price1
        {
            get { return m_dPrice1; }
            set { m_dPrice1 = value; OnPropertyChanged("Price1"); }
        }
        #endregion

        #region Price2 Property

        private double m_dPrice2;

        public double Price2
        {
            get { return m_dPrice2; }
            set { m_dPrice2 = value; OnPropertyChanged("Price2"); }
        }
        #endregion

        #region Price3 Property

        private double m_dPrice3;

        public double Price3
        {
            get { return m_dPrice3; }
            set { m_dPrice3 = value; OnPropertyChanged("Price3"); }
        }
        #endregion

        #region TypeProduct Property
        /// <summary>
        /// Starts as TypeProduct.kService from the constructor; the property is named KTypeProduct,
        /// and that is the name passed to OnPropertyChanged.
        /// </summary>
        private TypeProduct m_kTypeProduct;
        public TypeProduct KTypeProduct
        {
            get { return m_kTypeProduct; }
            set { m_kTypeProduct = value; OnPropertyChanged("KTypeProduct"); }
        }
        #endregion

        #region MeasurementType Property

        /// <summary>
        /// Holds a whole Measurement object, not its ID or its text; QuoteLine keeps its unit as a
        /// plain string in UnitMeasure instead.
        /// </summary>
        private Measurement m_cMeasurementType;

        public Measurement MeasurementType
        {
            get { return m_cMeasurementType; }
            set { m_cMeasurementType = value; OnPropertyChanged("MeasurementType"); }
        }
        #endregion

        #region VatType Property

        /// <summary>
        /// Holds a VAT object reference; null is accepted here, while QuoteLine.VAT ignores null
        /// assignments.
        /// </summary>
        private VAT m_cVatType;

        public VAT VatType
        {
            get { return m_cVatType; }
            set { m_cVatType = value; OnPropertyChanged("VatType"); }
        }
        #endregion

        #region Url Property
        private string m_csUrl;
        public string Url { get { return m_csUrl; } set { m_csUrl = value; OnPropertyChanged("Url"); } }
        #endregion

        #region FreeField1 Property

        private string m_csFreeField1;

        public string FreeField1
        {
            get { return m_csFreeField1; }
            set { m_csFreeField1 = value; OnPropertyChanged("FreeField1"); }
        }
        #endregion

        #region FreeField2 Property

        private string m_csFreeField2;

        public string FreeField2
        {
            get { return m_csFreeField2; }
            set { m_csFreeField2 = value; OnPropertyChanged("FreeField2"); }
        }
        #endregion

        #region FreeField3 Property
        private string m_csFreeField3;

        public string FreeField3
        {
            get { return m_csFreeField3; }
            set { m_csFreeField3 = value; OnPropertyChanged("FreeField3"); }
        }
        #endregion

        #region Category Property

        /// <summary>
        /// Exposed as CurCategory; category and subcategory are set independently, and nothing here
        /// checks that the subcategory belongs to the category.
        /// </summary>
        private Category m_cCategory;

        public Category CurCategory
        {
            get { return m_cCategory; }
            set { m_cCategory = value; OnPropertyChanged("CurCategory"); }
        }
        #endregion

        #region SubCategory Property

        private SubCategory m_cSubCategory;

        public SubCategory CurSubCategory
        {
            get { return m_cSubCategory; }
            set { m_cSubCategory = value; OnPropertyChanged("CurSubCategory"); }
        }
        #endregion

        #region Note Property

        private string m_csNote;

        public string Note
        {
            get { return m_csNote; }
            set { m_csNote = value; OnPropertyChanged("Note"); }
        }
        #endregion

        #region Manufacter Property

        private string m_csManufacter;

        public string Manufacter
        {
            get { return m_csManufacter; }
            set { m_csManufacter = value; OnPropertyChanged("Manufacter"); }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Sets values through the public setters, so even construction raises change notifications
        /// for Price1, Price2, Price3 and KTypeProduct; assigning 0 to the new double fields leaves
        /// their values unchanged.
        /// </summary>
        public Product()
        {
            Price1 = 0;
            Price2 = 0;
            Price3 = 0;
            KTypeProduct = TypeProduct.kService;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Because the copy is built with an object initializer, each copied property fires
        /// OnPropertyChanged on the new object before it is returned.
        /// </summary>
        public Product Clone()
        {
            // Copy for creating a new product from an existing one. ID is left at its default so
            // the copy is saved as a new record. Category, unit and VAT references are shared, not
            // duplicated. All three prices are copied.
            return new Product() { Code = this.Code, Description = this.Description, CurCategory = this.CurCategory, CurSubCategory = this.CurSubCategory, FreeField1 = this.FreeField1, FreeField2 = this.FreeField2, FreeField3 = this.FreeField3, KTypeProduct = this.KTypeProduct, Manufacter = this.Manufacter, MeasurementType = this.MeasurementType, Note = this.Note, Price1 = this.Price1, Price2 = this.Price2, Price3 = this.Price3, Url = this.Url, VatType = this.VatType };
        }
        #endregion

    }
}
