/*
 * Turns tab-separated text lines into department and administration records and offers a text box
 * that searches the departments of the administration currently selected in the main window. The
 * records are filled only by their constructors, which pick fields by column position; the two
 * record types read different column layouts. The text box filters App.Dipartimenti by the
 * selection's administration code and by the typed text, shows the matches in a popup list, and
 * copies the chosen record into its bindable Selected* properties. Up and Down move the list
 * selection, and Return or a mouse click commits it. The popup is only configured when
 * ShowPopUp(true) has been called before a render size change.
 */
namespace Fatturo.Classes
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;

    #region Classe Dipartimento
    /// <summary>
    /// Holds one department row; every value is a string and stays null until the constructor
    /// assigns it.
    /// </summary>
    public class CDipartimento
    {
        #region Definizioni Variabili

        private string m_csAdministrationCode;
        private string m_csCodOu;
        private string m_csCodUniOu;
        private string m_csDescription;
        private string m_csProv;
        private string m_csCommon;
        private string m_csAddress;
        private string m_csZipCode;
        private string m_csTaxCode;
        private string m_csVatCode;
        #endregion 

        #region Proprieta

        public string AdministrationCode
        {
            get
            {
                return m_csAdministrationCode;
            }

            set
            {
                m_csAdministrationCode = value;
            }
        }

        public string CodOu
        {
            get
            {
                return m_csCodOu;
            }

            set
            {
                m_csCodOu = value;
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
            }
        }       

        public string Description
        {
            get
            {
                return m_csDescription;
            }

            set
            {
                m_csDescription = value;
            }
        }

        public string Prov
        {
            get
            {
                return m_csProv;
            }

            set
            {
                m_csProv = value;
            }
        }

        public string Common
        {
            get
            {
                return m_csCommon;
            }

            set
            {
                m_csCommon = value;
            }
        }

        public string ZipCode
        {
            get
            {
                return m_csZipCode;
            }

            set
            {
                m_csZipCode = value;
            }
        }

        public string TaxCode
        {
            get
            {
                return m_csTaxCode;
            }

            set
            {
                m_csTaxCode = value;
            }
        }

        public string VatCode
        {
            get
            {
                return m_csVatCode;
            }

            set
            {
                m_csVatCode = value;
            }
        }

        public string Address
        {
            get
            {
                return m_csAddress;
            }

            set
            {
                m_csAddress = value;
            }
        }
        #endregion 

        /// <summary>
        /// Expects at least ten tab-separated columns; fewer throw IndexOutOfRangeException, and a
        /// null line throws NullReferenceException. Column 4 is skipped. For example,
        /// "A\tB\tC\tD\tE\tF\tG\tH\tI\tJ" gives AdministrationCode A, CodOu B, CodUniOu C,
        /// Description D, Prov F, Common G, Address H, ZipCode I, and J for both VatCode and
        /// TaxCode.
        /// </summary>
        public CDipartimento(string csLine)
        {
            string cs = "\t";
            char[] csDelim = cs.ToCharArray();

            // Split keeps empty entries, so two tabs in a row yield an empty string and later
            // columns keep their positions.
            String[] newLine = csLine.Split(csDelim);

            this.AdministrationCode = newLine[0];
            this.CodOu = newLine[1];
            this.CodUniOu = newLine[2]; 
            this.Description = newLine[3];           
            this.Prov = newLine[5];
            this.Common = newLine[6];
            this.Address = newLine[7];           
            this.ZipCode = newLine[8];
            // The chained assignment stores the same column in both codes, so the two always match
            // for a department.
            this.VatCode = this.TaxCode = newLine[9];        

        }
    }

    #endregion 

    #region Classes Amministrazione
    /// <summary>
    /// Has the same shape as CDipartimento but reads another column layout, and its constructor
    /// never sets CodOu or CodUniOu, which remain null.
    /// </summary>
    public class CAmministrazione
    {
        #region Definizioni Variabili

        private string m_csAdministrationCode;
        private string m_csCodOu;
        private string m_csCodUniOu;
        private string m_csDescription;
        private string m_csProv;
        private string m_csCommon;
        private string m_csAddress;
        private string m_csZipCode;
        private string m_csTaxCode;
        private string m_csVatCode;
        #endregion 

        #region Proprieta

        public string AdministrationCode
        {
            get
            {
                return m_csAdministrationCode;
            }

            set
            {
                m_csAdministrationCode = value;
            }
        }

        public string CodOu
        {
            get
            {
                return m_csCodOu;
            }

            set
            {
                m_csCodOu = value;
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
            }
        }

        public string Description
        {
            get
            {
                return m_csDescription;
            }

            set
            {
                m_csDescription = value;
            }
        }

        public string Prov
        {
            get
            {
                return m_csProv;
            }

            set
            {
                m_csProv = value;
            }
        }

        public string Common
        {
            get
            {
                return m_csCommon;
            }

            set
            {
                m_csCommon = value;
            }
        }

        public string ZipCode
        {
            get
            {
                return m_csZipCode;
            }

            set
            {
                m_csZipCode = value;
            }
        }

        public string TaxCode
        {
            get
            {
                return m_csTaxCode;
            }

            set
            {
                m_csTaxCode = value;
            }
        }

        public string VatCode
        {
            get
            {
                return m_csVatCode;
            }

            set
            {
                m_csVatCode = value;
            }
        }

        public string Address
        {
            get
            {
                return m_csAddress;
            }

            set
            {
                m_csAddress = value;
            }
        }
        #endregion 

        /// <summary>
        /// Needs at least sixteen tab-separated columns. It reads columns 0, 1, 2, 5, 6, 9 and 15
        /// and ignores the rest, so a line with only ten columns throws IndexOutOfRangeException.
        /// </summary>
        public CAmministrazione(string csLine)
        {
            string cs = "\t";
            char[] csDelim = cs.ToCharArray();

            String[] newLine = csLine.Split(csDelim);

            this.AdministrationCode = newLine[0];
            this.Description = newLine[1];
            this.Common = newLine[2];           
            this.ZipCode = newLine[5];
            this.Prov = newLine[6];
            this.Address = newLine[9];
            this.VatCode = this.TaxCode = newLine[15];

        }
    }
    #endregion

    #region Classe CDipartimento TextBox
    /// <summary>
    /// Works only on department records, and the list it searches is always App.Dipartimenti
    /// narrowed by administration code.
    /// </summary>
    public class CDipartimentoTextBox : TextBox
    {
        #region Definizioni Variabili

        /// <summary>
        /// Is true while Return commits a row, so the Text assignment there does not make
        /// OnTextChanged refilter the list and clear the values just copied.
        /// </summary>
        private bool m_bIsUpdating;
        /// <summary>
        /// Gates building, opening and closing of the popup; it stays false until ShowPopUp sets
        /// it.
        /// </summary>
        private bool m_bShow;      
        /// <summary>
        /// Holds the currently filtered list. It is replaced with a new collection on each filter
        /// rather than changed in place, which is why ItemsSource is reassigned after every filter.
        /// </summary>
        private ObservableCollection<CDipartimento> m_cDipartimenti;
        #endregion 

        #region DependencyProperty

        /// <summary>
        /// The properties are registered without metadata, so each starts as null and has no change
        /// callback; values reach the form only through bindings on them.
        /// </summary>
        public static DependencyProperty SelectedCodUniOuProperty = DependencyProperty.Register("SelectedCodUniOu", typeof(string), typeof(CDipartimentoTextBox));      
        public static DependencyProperty SelectedCommonProperty = DependencyProperty.Register("SelectedCommon", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty SelectedCapProperty = DependencyProperty.Register("SelectedCap", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty SelectedProvinceProperty = DependencyProperty.Register("SelectedProvince", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty SelectedAdminCodeProperty = DependencyProperty.Register("SelectedAdminCode", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty SelectedVatCodeProperty = DependencyProperty.Register("SelectedVatCode", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty SelectedTaxCodeProperty = DependencyProperty.Register("SelectedTaxCode", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty SelectedAddressProperty = DependencyProperty.Register("SelectedAddress", typeof(string), typeof(CDipartimentoTextBox));
        /// <summary>
        /// The registered name is SelectedAddressNum, not the field's name, so bindings must use
        /// SelectedAddressNum.
        /// </summary>
        public static DependencyProperty SelectedAddressNumberProperty = DependencyProperty.Register("SelectedAddressNum", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty HasCapProperty = DependencyProperty.Register("HasCap", typeof(bool?), typeof(CDipartimentoTextBox));
        public static DependencyProperty HasProvinceProperty = DependencyProperty.Register("HasProvince", typeof(bool?), typeof(CDipartimentoTextBox));
        public static DependencyProperty FieldCapNameProperty = DependencyProperty.Register("FieldCapName", typeof(string), typeof(CDipartimentoTextBox));
        public static DependencyProperty FieldProvinceNameProperty = DependencyProperty.Register("FieldProvinceName", typeof(string), typeof(CDipartimentoTextBox));
        #endregion 

        #region Proprieta

        public string SelectedAddressNum
        {
            get
            {
                return (string)GetValue(SelectedAddressNumberProperty);
            }

            set
            {
                SetValue(SelectedAddressNumberProperty, value);
            }
        }

        public string SelectedCodUniOu
        {
            get
            {
                return (string)GetValue(SelectedCodUniOuProperty);
            }

            set
            {
                SetValue(SelectedCodUniOuProperty, value);
            }
        }

        public string SelectedAddress
        {
            get
            {
                return (string)GetValue(SelectedAddressProperty);
            }

            set
            {
                SetValue(SelectedAddressProperty, value);
            }
        }

        public string SelectedVatCode
        {
            get
            {
                return (string)GetValue(SelectedVatCodeProperty);
            }

            set
            {
                SetValue(SelectedVatCodeProperty, value);
            }
        }

        public string SelectedTaxCode
        {
            get
            {
                return (string)GetValue(SelectedTaxCodeProperty);
            }

            set
            {
                SetValue(SelectedTaxCodeProperty, value);
            }
        }

        public string SelectedCommon
        {
            get
            {
                return (string)GetValue(SelectedCommonProperty);
            }

            set
            {
                SetValue(SelectedCommonProperty, value);
            }
        }

        public string SelectedCap
        {
            get
            {
                return (string)GetValue(SelectedCapProperty);
            }

            set
            {
                SetValue(SelectedCapProperty, value);
            }
        }

        public string SelectedProvince
        {
            get
            {
                return GetValue(SelectedProvinceProperty) as string;
            }

            set
            {
                SetValue(SelectedProvinceProperty, value);
            }
        }

        public string SelectedAdminCode
        {
            get
            {
                return GetValue(SelectedAdminCodeProperty) as string;
            }

            set
            {
                SetValue(SelectedAdminCodeProperty, value);
            }
        }

        public bool? HasCap
        {
            get
            {
                // Using the as-cast means an unset value reads back as null rather than false.
                return GetValue(HasCapProperty) as bool?;
            }

            set
            {
                SetValue(HasCapProperty, value);
            }
        }

        public bool? HasProvince
        {
            get
            {
                return GetValue(HasProvinceProperty) as bool?;
            }

            set
            {
                SetValue(HasProvinceProperty, value);
            }
        }

        public string FieldCapName
        {
            get
            {
                return GetValue(FieldCapNameProperty) as string;
            }

            set
            {
                SetValue(FieldCapNameProperty, value);
            }
        }

        public string FieldProvinceName
        {
            get
            {
                return GetValue(FieldProvinceNameProperty) as string;
            }

            set
            {
                SetValue(FieldProvinceNameProperty, value);
            }
        }
        /// <summary>
        /// The popup and its list are created once per instance; BuildPopUp reconfigures these same
        /// objects each time it runs.
        /// </summary>
        Popup CityPopUp = new Popup();
        ListView lstView = new ListView();
      
        #endregion 

        #region Costruttori
        /// <summary>
        /// Reads App.m_cMainWnd.clientViewModel.Selection when the control is created, so the main
        /// window and its selection must already exist. The list is a snapshot taken at that
        /// moment, and it is empty when no administration code is selected.
        /// </summary>
        public CDipartimentoTextBox()
        {
            if (!String.IsNullOrEmpty(App.m_cMainWnd.clientViewModel.Selection.AdministrationCode))
            {
                Dipartimenti = new ObservableCollection<CDipartimento>(from c in App.Dipartimenti
                                                       where c.AdministrationCode == App.m_cMainWnd.clientViewModel.Selection.AdministrationCode
                                                        select c);
            }
            else
            {
                Dipartimenti = new ObservableCollection<CDipartimento>();
            }
           
        }
        #endregion 

        #region Metodi

        /// <summary>
        /// Refilters by administration code only, ignoring the typed text. When the code is empty,
        /// the previous list is kept instead of being emptied as in the constructor. ItemsSource is
        /// rebound either way.
        /// </summary>
        public void UpdateSearch()
        {
            if (!String.IsNullOrEmpty(App.m_cMainWnd.clientViewModel.Selection.AdministrationCode))
            {
                Dipartimenti = new ObservableCollection<CDipartimento>(from c in App.Dipartimenti
                                                                       where c.AdministrationCode == App.m_cMainWnd.clientViewModel.Selection.AdministrationCode
                                                                       select c);
                
            }

            lstView.ItemsSource = Dipartimenti;
        }
      
        /// <summary>
        /// Moves focus from whatever element currently holds keyboard focus, which may not be this
        /// box, to the next one in tab order.
        /// </summary>
        private void MoveToNextUIElement(KeyEventArgs e)
        {
            // Creating a FocusNavigationDirection object and setting it to a
            // local field that contains the direction selected.
            FocusNavigationDirection focusDirection = FocusNavigationDirection.Next;

            // MoveFocus takes a TraveralReqest as its argument.
            TraversalRequest request = new TraversalRequest(focusDirection);

            // Gets the element with keyboard focus.
            UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;

            // Change keyboard focus.
            if (elementWithFocus != null)
            {
                if (elementWithFocus.MoveFocus(request))
                {
                    // Event arguments are marked handled to prevent the TextBox
                    // from inserting a tab character into its text and from
                    // causing the commencement of scrolling in text content.
                    if (e.RoutedEvent != null)
                    {
                        e.Handled = true;
                    } 
                }
            }

        }

        /// <summary>
        /// Keyboard navigation and commit run on key release; the base handler runs first.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // From no selection, Up jumps to the first row. Otherwise it steps back one row, so Up
            // on row 0 sets -1 and clears the selection.
            if (e.Key == Key.Up)
            {
                if (lstView.SelectedIndex == -1)
                {
                    lstView.SelectedIndex = 0;
                }
                else
                {
                    lstView.SelectedIndex = lstView.SelectedIndex - 1;
                } 
             
            }

            // Down adds one to the index; for example, with three rows, index 1 becomes 2. It
            // resets to the last row only when the index already equals Count.
            if (e.Key == Key.Down)
            {
                if (lstView.SelectedIndex == Dipartimenti.Count)
                {
                    lstView.SelectedIndex = Dipartimenti.Count - 1;
                }
                else
                {
                    lstView.SelectedIndex = lstView.SelectedIndex + 1;
                } 
               
            }

            // Return commits the selected row, or clears every output when nothing is selected.
            if (e.Key == Key.Return)
            {
                // The flag must be set before Text is assigned below; otherwise OnTextChanged
                // would refilter and, without an exact match, wipe the fields.
                m_bIsUpdating = true;
                // With no selection, all outputs are cleared and focus still moves on, but the
                // typed text is left as it is.
                if (lstView.SelectedItem == null)
                {               
                    this.SelectedCommon = string.Empty;
                    this.SelectedCap = string.Empty;
                    this.SelectedProvince = string.Empty;
                    this.SelectedAdminCode = string.Empty;
                    this.SelectedTaxCode = string.Empty;
                    this.SelectedVatCode = string.Empty;
                    this.SelectedAddress = string.Empty;
                    this.SelectedAddressNum = string.Empty;
                    this.SelectedCodUniOu = string.Empty;

                    MoveToNextUIElement(e);
                    m_bIsUpdating = false;

                    return;
                }
                this.SelectedCommon = ((CDipartimento)lstView.SelectedItem).Common;
                this.SelectedAdminCode = ((CDipartimento)lstView.SelectedItem).AdministrationCode;
                this.SelectedCap = ((CDipartimento)lstView.SelectedItem).ZipCode;
                this.SelectedProvince = ((CDipartimento)lstView.SelectedItem).Prov;
                this.SelectedTaxCode = ((CDipartimento)lstView.SelectedItem).TaxCode;
                this.SelectedVatCode = ((CDipartimento)lstView.SelectedItem).VatCode;
                this.SelectedCodUniOu = ((CDipartimento)lstView.SelectedItem).CodUniOu;

                // Splits the address at commas into street and number, keeping only the first two
                // parts. For example, "Via Roma, 10" gives "Via Roma" and " 10" with its leading
                // space, and anything after a second comma is dropped.
                if (((CDipartimento)lstView.SelectedItem).Address.Contains(','))
                {
                    char[] csDelim = ",".ToCharArray();

                    String[] newAddress = ((CDipartimento)lstView.SelectedItem).Address.Split(csDelim);

                    SelectedAddress = newAddress[0];
                    SelectedAddressNum = newAddress[1];
                }
                else
                {
                    this.SelectedAddress = ((CDipartimento)lstView.SelectedItem).Address;
                    this.SelectedAddressNum = string.Empty;
                }
                

                // Replaces the typed text with the full description and puts the caret at its end.
                Text = ((CDipartimento)lstView.SelectedItem).Description;
                this.CaretIndex = this.Text.Length;

                MoveToNextUIElement(e);

                // The flag is cleared only after focus has moved, so TextChanged events raised
                // along the way are ignored.
                m_bIsUpdating = false;
            }
        }

        /// <summary>
        /// Runs on every text edit unless a commit is under way. It filters by case-insensitive
        /// substring on Description within the selected administration. With no administration
        /// code, the list is left unfiltered by text.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (m_bIsUpdating)
            {
                return;
            }

            if (!String.IsNullOrEmpty(App.m_cMainWnd.clientViewModel.Selection.AdministrationCode))
            {
                Dipartimenti = new ObservableCollection<CDipartimento>(from c in App.Dipartimenti
                                                                       where c.AdministrationCode == App.m_cMainWnd.clientViewModel.Selection.AdministrationCode && c.Description.ToLower().Contains(Text.ToLower())
                                                                       select c);
            }
           
            lstView.ItemsSource = Dipartimenti;

            // Looks for a case-insensitive exact match among the filtered rows. For example, with
            // "Ufficio A" and "Ufficio B" listed, typing "uff" matches both by substring but none
            // exactly, so every output is cleared; typing "ufficio a" finds exactly one.
            ObservableCollection<CDipartimento> exactMatches = new ObservableCollection<CDipartimento>(from c in Dipartimenti
                                                                                                      where c.Description.ToLower().Equals(Text.ToLower())
                                                                            select c);

            // Only a single exact match fills the outputs; zero matches or several equal
            // descriptions clear them.
            if (exactMatches.Count == 1)
            {              
                this.SelectedCommon = exactMatches.First().Common;
                this.SelectedAdminCode = exactMatches.First().AdministrationCode;
                this.SelectedCap = exactMatches.First().ZipCode;
                this.SelectedProvince = exactMatches.First().Prov;
                // When only the casing differs, this assignment raises TextChanged again while the
                // flag is false, so the method runs again with the corrected text and reaches the
                // same single match before the remaining fields are set here.
                Text = exactMatches.First().Description;
                this.SelectedTaxCode = exactMatches.First().TaxCode;
                this.SelectedVatCode = exactMatches.First().VatCode;
                this.SelectedCodUniOu = exactMatches.First().CodUniOu;
                // Splits the address in the same way as the Return handler, into street and
                // number.
                if (exactMatches.First().Address.Contains(','))
                {
                    char[] csDelim = ",".ToCharArray();

                    String[] newAddress = exactMatches.First().Address.Split(csDelim);

                    SelectedAddress = newAddress[0];
                    SelectedAddressNum = newAddress[1];
                }
                else
                {
                    this.SelectedAddress = exactMatches.First().Address;
                    this.SelectedAddressNum = string.Empty;
                }
                // Keeps the caret at the end after the text may have been replaced.
                this.CaretIndex = this.Text.Length;
            }
            else
            {              
                this.SelectedCap = string.Empty;
                this.SelectedProvince = string.Empty;
                this.SelectedAdminCode = string.Empty;
                this.SelectedCommon = string.Empty;
                this.SelectedTaxCode = string.Empty;
                this.SelectedVatCode = string.Empty;
                this.SelectedAddress = string.Empty;
                this.SelectedAddressNum = string.Empty;
                this.SelectedCodUniOu = string.Empty;
            }

        } 

        /// <summary>
        /// Rebuilds the popup after every layout size change, which recreates its column layout
        /// each time.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            BuildPopUp();
        }

        /// <summary>
        /// Closes the popup on focus loss only when the popup is enabled.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            if (!m_bShow)
            {
                return;
            }
            CityPopUp.IsOpen = false;
            CityPopUp.StaysOpen = false;
            
        }

        /// <summary>
        /// Only records the flag; the popup is built at the next render size change and opened at
        /// the next focus gain.
        /// </summary>
        public void ShowPopUp(bool bShow)
        {
            m_bShow = bShow;
        }

        /// <summary>
        /// Opens the popup and keeps it open while the box has focus, and selects the whole text so
        /// typing replaces it.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            
            if (!m_bShow)
            {
                return;
            }

            CityPopUp.IsOpen = true;
            CityPopUp.StaysOpen = true;
            SelectAll();
        }

        /// <summary>
        /// Configures the popup and its three-column list below this box; it does nothing while
        /// m_bShow is false.
        /// </summary>
        public void BuildPopUp()
        {
            if (!m_bShow)
            {
                return;
            }

            CityPopUp.PopupAnimation = PopupAnimation.Fade;
            CityPopUp.Placement = PlacementMode.Bottom;
            CityPopUp.PlacementTarget = this;
            // The popup height is fixed at 420 regardless of how many rows it holds.
            CityPopUp.Height = 420;
            CityPopUp.StaysOpen = false;
            CityPopUp.IsOpen = false;
            CityPopUp.AllowsTransparency = true;
            lstView.SelectionMode = SelectionMode.Single;
           
            GridView gv = new GridView();
            gv.Columns.Add(new GridViewColumn { Header = "Descrizione", DisplayMemberBinding = new Binding("Description"), Width=220 });
            gv.Columns.Add(new GridViewColumn { Header = "Provincia", DisplayMemberBinding = new Binding("Prov") });
            gv.Columns.Add(new GridViewColumn { Header = "C.A.P.", DisplayMemberBinding = new Binding("ZipCode")});
            gv.AllowsColumnReorder = false;
            gv.ColumnHeaderToolTip = "Lista dei dipartimenti della pubblica amministrazione selezionata";
            lstView.View = gv;
            // Binds the list that is current at build time; later filters rebind it themselves.
            lstView.ItemsSource = Dipartimenti;

            // Removing the handler before adding it keeps repeated builds from attaching it more
            // than once.
            lstView.MouseLeftButtonUp -= LstView_MouseLeftButtonUp;
            lstView.MouseLeftButtonUp += LstView_MouseLeftButtonUp;
            
            CityPopUp.Child = lstView;
        }      

        /// <summary>
        /// Treats a click on a row as a Return key release, so a click commits the same way the
        /// keyboard does. The built event has a timestamp of 0 and no RoutedEvent.
        /// </summary>
        private void LstView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            KeyEventArgs key = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Return);
            OnKeyUp(key);
        }
       
        #endregion

        #region Property Changed

        /// <summary>
        /// The setter raises no change notification, so callers reassign lstView.ItemsSource
        /// themselves after replacing the list.
        /// </summary>
        private ObservableCollection<CDipartimento> Dipartimenti
        {

            get
            {
                return m_cDipartimenti;
            }
            set
            {
                if (m_cDipartimenti != value)
                {
                    m_cDipartimenti = value;
                }
            }
        }

        #endregion

    }

    #endregion
}
