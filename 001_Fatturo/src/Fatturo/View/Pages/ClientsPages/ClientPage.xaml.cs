#pragma warning disable 1591
#region Uso

using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fatturo.Classes;
using Fatturo.ViewModel;

#endregion Uso

namespace Fatturo.View.Pages.ClientsPages
{
    /// <summary>
    /// Logica di interazione per ClientPage.xaml
    /// </summary>
    public partial class ClientPage
    {
        #region Dichiarazioni Variabili

        /// <summary>
        /// Starts true and is cleared by the first TextChanged of either the administration box or
        /// the department box, so that first change does not switch on the field animations. Both
        /// handlers share the flag, so whichever fires first uses it up.
        /// </summary>
        private bool m_bInit = true;

        #endregion Dichiarazioni Variabili

        #region Costruttori e Distruttori

        public ClientPage()
        {
            InitializeComponent();
        }

        #endregion Costruttori e Distruttori

        #region Metodi di utilità

        /// <summary>
        /// Visualizza le info riferite all'ent selezionato e permette la visualizzazione di
        /// campi specifici di ogni ente selezionato
        /// </summary>
        private void UpdateInterface()
        {
            //Rendo invisibili i campi visibili solo in caso di pubblica amministrazione
            txtCodiceUfficio.Visibility = Visibility.Hidden;
            txtInfoCodUfficio.Visibility = Visibility.Hidden;

            // DataContext must be a ClientViewModel with a non-null Selection. Otherwise this
            // method, and every handler that reads Selection, throws a NullReferenceException.
            var context = DataContext as ClientViewModel;

            //se si tratta di persona fisica
            if (context.Selection.IsPhysicalPerson)
            {
                m_txtCompany.ShowPopUp(false);
                m_txtDipartimento.ShowPopUp(false);

                //Abilito i campi di cui solo la persona fisica ha bisogno
                m_txtCompany.IsEnabled = false;
                txtCompanyTaxCode.IsEnabled = false;
                txtCompanyVATCode.IsEnabled = false;
                cmbTitle.IsEnabled = true;
                txtSurname.IsEnabled = true;
                txtName.IsEnabled = true;
                m_cBirthCommon.IsEnabled = true;
                txtBirthProvince.IsEnabled = true;
                m_cmbSex.IsEnabled = true;
                txtBirthday.IsEnabled = true;
                txtTaxCode.IsEnabled = true;
                m_btnCalcTaxCode.IsEnabled = true;
                txtBirthState.IsEnabled = true;
                txtRes.Text = "Residente in";
            }
            else
            {
                //Rendo attivi i campi di cui solo la persona fisica non ha bisogno
                m_txtCompany.ShowPopUp(false);
                m_txtDipartimento.ShowPopUp(false);

                m_txtCompany.IsEnabled = true;
                txtCompanyTaxCode.IsEnabled = true;
                txtCompanyVATCode.IsEnabled = true;
                cmbTitle.IsEnabled = false;
                txtSurname.IsEnabled = false;
                txtName.IsEnabled = false;
                m_cBirthCommon.IsEnabled = false;
                txtBirthProvince.IsEnabled = false;
                m_cmbSex.IsEnabled = false;
                txtBirthday.IsEnabled = false;
                txtTaxCode.IsEnabled = false;
                m_btnCalcTaxCode.IsEnabled = false;
                txtBirthState.IsEnabled = false;
                txtRes.Text = "Città";
            }

            // This check runs after the person check, so it decides the popups and the department
            // box last. m_radPA_Checked stores a public office with IsPhysicalPerson false, so the
            // company fields stay enabled from the branch above.
            if (context.Selection.IsPA)
            {
                //Rendo attivi i campi di cui solo la persona fisica non ha bisogno
                m_txtDipartimento.IsEnabled = true;
                m_txtCompany.ShowPopUp(true);
                m_txtDipartimento.ShowPopUp(true);

                //Rendo visibili i campi visibili solo in caso di pubblica amministrazione
                txtCodiceUfficio.Visibility = Visibility.Visible;
                txtInfoCodUfficio.Visibility = Visibility.Visible;
            }
            else
            {
                m_txtDipartimento.IsEnabled = false;
                m_txtCompany.ShowPopUp(false);
                m_txtDipartimento.ShowPopUp(false);
            }
        }

        /// <summary>
        /// Crea l'evento che al caricamento della pagina, carica le informazioni modificabili nel Getter del ViewModel
        /// </summary>
        private void ClientPage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var context = DataContext as ClientViewModel;

            if (context.Selection.IsPA)
            {
                // Setting IsChecked raises the radio handlers, which write the type back into
                // Selection and call UpdateInterface. m_radPA_Checked also builds both popups and
                // loads departments, so the lines below repeat that work.
                m_radPA.IsChecked = true;
                m_radPersFisica.IsChecked = false;
                m_radPersGiuridica.IsChecked = false;

                m_txtCompany.ShowPopUp(true);
                m_txtCompany.BuildPopUp();

                m_txtDipartimento.ShowPopUp(true);
                m_txtDipartimento.BuildPopUp();

                // Load Departments
                m_txtDipartimento.UpdateSearch();
            }
            else
            {
                // Both radios are set from the same flag, so exactly one of them ends up checked,
                // and each assignment also runs its own handler.
                m_radPersFisica.IsChecked = context.Selection.IsPhysicalPerson;
                m_radPersGiuridica.IsChecked = !context.Selection.IsPhysicalPerson;
            }

            //Aggiorno l'interfaccia per mantenere la variabilità dei dati al tipo di cliente selezionato
            UpdateInterface();

            // Load Departments
            if (!string.IsNullOrEmpty(context.Selection.AdministrationCode))
            {
                // This runs only when an office code is already stored. For a public office it
                // repeats the search done above.
                m_txtDipartimento.UpdateSearch();
            }
        }

        #endregion Metodi di utilità

        #region Eventi

        /// <summary>
        /// Al doppio click su un preventivo, ne apre la modifica
        /// </summary>
        private void dgQuotes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // CurQuote follows the grid's SelectedItem, so the message is sent only while a quote
            // is selected. The string must match the name the receiver listens for.
            if ((DataContext as ClientViewModel).CurQuote != null)
            {
                App.Msn.NotifyColleagues("ViewEditQuoteExecute");
            }
        }

        /// <summary>
        /// Al doppio click su una fattura, ne apre la modifica
        /// </summary>
        private void dgInvoices_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Same rule as for quotes: the message is sent only while CurInvoice, bound to the
            // selected row, is set.
            if ((DataContext as ClientViewModel).CurInvoice != null)
            {
                App.Msn.NotifyColleagues("ViewEditInvoiceWindowExecute");
            }
        }

        /// <summary>
        /// Al click sull'opzione "persona giuridica" aggiorna l'interface
        /// </summary>
        private void m_radPersGiuridica_Checked(object sender, RoutedEventArgs e)
        {
            //Tramite il dataContext raggiunge e aggiorna l'oggetto cliente di "Nome"
            var context = DataContext as ClientViewModel;
            // Each radio handler rewrites the flags on its own. On a switch, the old button's
            // Unchecked and the new button's Checked both run, so the stored type is whatever the
            // last of them wrote.
            context.Selection.IsPhysicalPerson = false;

            UpdateInterface();
        }

        /// <summary>
        /// Al Click sull'opzione "persona fisica" aggiorna l'interface
        /// </summary>
        private void m_radPersGiuridica_Unchecked(object sender, RoutedEventArgs e)
        {
            //Tramite il dataContext raggiunge e aggiorna l'oggetto cliente di "Nome"
            var context = DataContext as ClientViewModel;
            context.Selection.IsPhysicalPerson = true;

            UpdateInterface();
        }

        /// <summary>
        /// Al Click sull'opzione "altro" aggiorna l'interface
        /// </summary>
        private void m_radPersFisica_Unchecked(object sender, RoutedEventArgs e)
        {
            //Tramite il dataContext raggiunge e aggiorna l'oggetto cliente di "Nome"
            var context = DataContext as ClientViewModel;
            context.Selection.IsPhysicalPerson = false;

            UpdateInterface();
        }

        /// <summary>
        /// Al Click sull'opzione "persona fisica" aggiorna l'interface
        /// </summary>
        private void m_radPersFisica_Checked(object sender, RoutedEventArgs e)
        {
            //Tramite il dataContext raggiunge e aggiorna l'oggetto cliente di "Nome"
            var context = DataContext as ClientViewModel;
            context.Selection.IsPhysicalPerson = true;

            UpdateInterface();
        }

        private void m_radPA_Unchecked(object sender, RoutedEventArgs e)
        {
            //Tramite il dataContext raggiunge e aggiorna l'oggetto cliente di "Nome"
            var context = DataContext as ClientViewModel;
            context.Selection.IsPhysicalPerson = false;
            // Only this handler and m_radPA_Checked touch IsPA, so choosing a person or a company
            // never changes it.
            context.Selection.IsPA = false;
            UpdateInterface();
        }

        private void m_radPA_Checked(object sender, RoutedEventArgs e)
        {
            //Tramite il dataContext raggiunge e aggiorna l'oggetto cliente di "Nome"
            var context = DataContext as ClientViewModel;
            context.Selection.IsPhysicalPerson = false;
            context.Selection.IsPA = true;
            UpdateInterface();

            m_txtCompany.ShowPopUp(true);
            m_txtCompany.BuildPopUp();
            m_txtDipartimento.ShowPopUp(true);
            m_txtDipartimento.BuildPopUp();

            // Load Departments
            m_txtDipartimento.UpdateSearch();
        }

        /// <summary>
        /// Quando il campo del nome della amministrazione cambia, aggiorna la visibilità del campo e
        /// svuota il campo del dipartimento
        /// </summary>
        private void M_txtCompany_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateInterface();

            // Every change to the administration name empties the department, including the first
            // change after loading. Emptying it can raise the department's own TextChanged.
            m_txtDipartimento.Text = string.Empty;

            if (!string.IsNullOrEmpty(m_txtCompany.Text)
                && !m_bInit)
            {
                txtProvince.CanAnimate = true;
                txtAddress.CanAnimate = true;
                txtCAP.CanAnimate = true;
                txtState.CanAnimate = true;
                txtAddressNumber.CanAnimate = true;
                txtCompanyTaxCode.CanAnimate = true;
                txtCompanyVATCode.CanAnimate = true;
                txtAddressNumber.CanAnimate = true;
            }

            // The department search runs for any non-empty name, even on the first change, unlike
            // the animation switch above, which m_bInit holds back.
            if (!string.IsNullOrEmpty(m_txtCompany.Text))
            {
                m_txtDipartimento.UpdateSearch();
            }

            m_bInit = false;
        }

        /// <summary>
        /// Quando il campo del dipartimento cambia, aggiorna la visibilità del campo
        /// </summary>
        private void M_txtDepartment_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(m_txtDipartimento.Text)
                && !m_bInit)
            {
                txtProvince.CanAnimate = true;
                txtAddress.CanAnimate = true;
                txtCAP.CanAnimate = true;
                txtState.CanAnimate = true;
                txtAddressNumber.CanAnimate = true;
                txtCompanyTaxCode.CanAnimate = true;
                txtCompanyVATCode.CanAnimate = true;
                txtAddressNumber.CanAnimate = true;
            }

            m_bInit = false;
        }

        /// <summary>
        /// All'uscita dalla pagina aggiunge il cliente alla lista locale, se il cliente è nuovo e compilato
        /// </summary>
        private void ClientPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            var context = DataContext as ClientViewModel;

            // ID 0 marks a customer that has not been saved, and existing customers are left
            // alone. Adding to Clients.Local makes the context track the object as a new entity.
            if (context.Selection.ID == 0)
            {
                // A person needs name and surname, a company its company name, and both the
                // town code. Otherwise the new customer is dropped when the page unloads.
                if ((context.Selection.IsPhysicalPerson
                        ? !string.IsNullOrEmpty(context.Selection.Name) && !string.IsNullOrEmpty(context.Selection.Surname)
                        : !string.IsNullOrEmpty(context.Selection.CompanyName))
                    && !string.IsNullOrEmpty(context.Selection.IstatCode))
                {
                    App.Context.Clients.Local.Add(context.Selection);
                }
            }
        }

        #endregion Eventi
    }

    /// <summary>
    /// Logica di interazione per GestioneClienti.xaml
    /// </summary>
    public partial class ClientManagerPage
    {
        #region Costruttori e Distruttori

        public ClientManagerPage()
        {
            InitializeComponent();

            //all'avvio della page, mette il cursore nel campo di ricerca
            Loaded += (s, e) => m_csSearchTextBox.Focus();
        }

        #endregion Costruttori e Distruttori

        #region Eventi

        private void cmdAddClientWindow_Click(object sender, RoutedEventArgs e)
        {
            App.Msn.NotifyColleagues("ViewOpenClientWindowExecute");
        }

        #endregion Eventi
    }
}
#pragma warning restore 1591
