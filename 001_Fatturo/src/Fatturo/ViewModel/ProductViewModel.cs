/*
 * Presents the product catalogue and keeps it in step with the shared App.Context. The constructor
 * and UpdateList load five sorted collections for binding: products, VATs, measurements,
 * categories and subcategories. Selection drives most commands, which stay disabled while it is
 * null. Many of them only send a named message through App.Msn.NotifyColleagues so that another
 * window or view opens. Adding, editing and deleting change entities in the shared context.
 * Nothing is stored until SaveChanges runs, and pending work can be dropped through RollBack.
 * After each save the affected collections are rebuilt from the database.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Core;
using System.Windows;

using Fatturo.Models;

namespace Fatturo.ViewModel
{
    /// <summary>
    /// Every setter raises OnPropertyChanged with the property name written as a literal string.
    /// Renaming a property therefore needs that string changed too, or bound controls stop
    /// refreshing.
    /// </summary>
    public class ProductViewModel : BaseClass
    {
        #region attributi

        /// <summary>
        /// Backs Selection, the product that the commands and the detail view act on. It is written
        /// only through Selection, so IsEnableComboBox always follows it.
        /// </summary>
        private Product m_cSelectedProduct;
        private Product m_cProduct;
        private string m_csSearch;
        /// <summary>
        /// Backs IsTextBoxFocused. It starts false.
        /// </summary>
        private bool _isFocused = false;
        /// <summary>
        /// The lists are replaced as whole new collections through their setters rather than
        /// changed item by item. The replacement raises the notification that rebinds the grid.
        /// </summary>
        private ObservableCollection<Product> m_cProducts;
        private ObservableCollection<VAT> m_cVats;
        private bool _IsEnableComboBox;

        private ObservableCollection<Measurement> m_cMeasurements;
        private ObservableCollection<Category> m_cCategories;
        private ObservableCollection<SubCategory> m_cSubCategories;

        #endregion

        #region set/get
        public ObservableCollection<Measurement> Measurements
        {
            get { return m_cMeasurements; }
            set
            {
                m_cMeasurements = value;
                OnPropertyChanged("Measurements");
            }
        }

        public ObservableCollection<SubCategory> SubCategories
        {
            get { return m_cSubCategories; }
            set
            {
                m_cSubCategories = value;
                OnPropertyChanged("SubCategories");
            }
        }

        public ObservableCollection<Category> Categories
        {
            get { return m_cCategories; }
            set
            {
                m_cCategories = value;
                OnPropertyChanged("Categories");
            }
        }

        /// <summary>
        /// The product the user is working on. Assigning the same instance again returns early, so
        /// no notification is raised and IsEnableComboBox is left as it is.
        /// </summary>
        public Product Selection
        {
            get { return m_cSelectedProduct; }
            set
            {
                if (value == m_cSelectedProduct)
                    return;

                m_cSelectedProduct = value;

                // Selection is notified first and IsEnableComboBox second. The combo boxes are
                // enabled exactly when a product is selected.
                OnPropertyChanged("Selection");

                if (Selection != null)
                    IsEnableComboBox = true;
                else
                    IsEnableComboBox = false;
            }
        }

        public Product NewProduct
        {
            get { return m_cProduct; }
            set
            {
                m_cProduct = value;

                OnPropertyChanged("NewProduct");
            }
        }

        public ObservableCollection<Product> Products
        {
            get { return m_cProducts; }
            set
            {
                m_cProducts = value;

                OnPropertyChanged("Products");
            }
        }

        public ObservableCollection<VAT> Vats
        {
            get { return m_cVats; }
            set
            {
                m_cVats = value;

                OnPropertyChanged("Vats");
            }
        }

        /// <summary>
        /// Setting the text runs a search at once. The early return compares references, not
        /// contents, so an equal string held in a different instance still triggers a new query.
        /// </summary>
        public string Search
        {
            get
            {
                return m_csSearch;
            }
            set
            {
                if (object.ReferenceEquals(value, m_csSearch))
                    return;

                m_csSearch = value;

                OnPropertyChanged("Search");
                // The query runs synchronously on every change. Typing "ab" one key at a time
                // queries the database twice.
                SearchProductByParameterExecute(m_csSearch);

            }
        }

        /// <summary>
        /// When the assigned value equals the current one, the property first drops to false and
        /// notifies, then takes the value and notifies again. With the field already true,
        /// assigning true produces two notifications, false and then true, so a binding sees a
        /// change even when the value does not change. Assigning false over false notifies false
        /// twice.
        /// </summary>
        public bool IsTextBoxFocused
        {
            get { return _isFocused; }
            set
            {
                if (_isFocused == value)
                {
                    _isFocused = false;
                    OnPropertyChanged("IsTextBoxFocused");
                }
                _isFocused = value;
                OnPropertyChanged("IsTextBoxFocused");
            }
        }

        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsEnableComboBox
        {
            get { return _IsEnableComboBox; }
            set
            {
                _IsEnableComboBox = value;
                OnPropertyChanged("IsEnableComboBox");
            }
        }



        #endregion

        #region costruttore
        /// <summary>
        /// The five queries run against App.Context during construction, so the context must exist
        /// before this view model is created. Products and VATs are sorted by Code and the other
        /// three by Description.
        /// </summary>
        public ProductViewModel()
        {
            Products = new ObservableCollection<Product>(App.Context.Products.OrderBy(c => c.Code));
            Vats = new ObservableCollection<VAT>(App.Context.VATs.OrderBy(c => c.Code));
            Measurements = new ObservableCollection<Measurement>(App.Context.Measurements.OrderBy(c => c.Description));
            Categories = new ObservableCollection<Category>(App.Context.Categories.OrderBy(c => c.Description));
            SubCategories = new ObservableCollection<SubCategory>(App.Context.SubCategories.OrderBy(c => c.Description));

            // The combo boxes stay disabled until a product is selected.
            IsEnableComboBox = false;
        }
        #endregion

        #region metodi
        //aggiorna la lista
        public void UpdateList()
        {
            // Rebuilds all five collections with the same sort orders as the constructor.
            // Selection is not touched here.
            Products = new ObservableCollection<Product>(App.Context.Products.OrderBy(c => c.Code));
            Vats = new ObservableCollection<VAT>(App.Context.VATs.OrderBy(c => c.Code));
            Measurements = new ObservableCollection<Measurement>(App.Context.Measurements.OrderBy(c => c.Description));
            Categories = new ObservableCollection<Category>(App.Context.Categories.OrderBy(c => c.Description));
            SubCategories = new ObservableCollection<SubCategory>(App.Context.SubCategories.OrderBy(c => c.Description));
        }
        #endregion

        #region comandi Product

        #region aggiungi nuovo prodotto

        /// <summary>
        /// Each command field is created lazily by its property getter on first access and reused
        /// afterwards.
        /// </summary>
        private ICommand _cmdAddNewCommand;

        //metodo per controllare se il comado aggiungi nuovo prodotto posa essere eseguito
        private bool CanAddNewExecute(object param)
        {
            // Adding is always allowed, even while another product is selected.
            return true;
        }

        //metodo per aggiungere un nuovo prodotto
        private void AddNewExecute(object param)
        {
            // Clearing the old selection first raises Selection and IsEnableComboBox
            // notifications. The new product then turns them back on.
            if (Selection != null)
            {
                Selection = null;
            }

            // The new, empty product becomes the selection right away, so the commands that need a
            // selection become available for it.
            Selection = new Product();
            // The code is the stored product count plus one, padded to four digits. With 12
            // products it becomes "0013", and above 9998 it grows to five digits. After deletions
            // that code can be in use, so the next free one is taken. The query reads the
            // database, so products added but not yet saved are not counted and two unsaved
            // additions get the same code.
            List<string> cCodes = App.Context.Products.Select(p => p.Code).ToList();
            int iCode = cCodes.Count + 1;
            while (cCodes.Contains(String.Format("{0,4:D4}", iCode))) iCode++;
            Selection.Code = String.Format("{0,4:D4}", iCode);
            // Adding to the DbSet marks the product as pending, so HasChanges turns true and
            // SaveCommand becomes available. The Products collection shown in the list does not
            // contain it until the list is rebuilt.
            App.Context.Products.Add(Selection);
            // The message name is the only link to the view that shows the product details.
            // EditProductExecute sends the same name.
            App.Msn.NotifyColleagues("ViewInfoProductExecute");
        }

        /// <summary>
        /// Comando per aggiungere un nuovo prodotto
        /// </summary>
        public ICommand AddNewCommand
        {
            get
            {
                if (_cmdAddNewCommand == null)
                    _cmdAddNewCommand = new RelayCommand<Quote>(AddNewExecute, CanAddNewExecute);

                return _cmdAddNewCommand;
            }
        }
        #endregion

        #region salva

        private ICommand _cmdSaveCommand;

        //verifica se il comando salva posa essere eseguito
        private bool CanSaveExecute(object param)
        {
            // Enabled only while the context holds pending changes. These include the added
            // product from AddNewExecute and any edits to tracked entities.
            if (App.Context.ChangeTracker.HasChanges())
            {
                return true;
            }
            return false;
        }

        //metodo per salvare i dati permante nel database
        private void SaveExecute(object param)
        {
            try
            {
                // SaveChanges stores every pending change in the shared context, not only the
                // selected product. UpdateList runs only after it succeeds, so on failure the
                // lists stay as they were and the changes remain pending.
                App.Context.SaveChanges();
                UpdateList();
            }
            catch (Exception ex)
            {
                // The exception message is appended to the fixed text so the user sees the cause.
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //comando salva
        public ICommand SaveCommand
        {
            get
            {
                if (_cmdSaveCommand == null)
                    _cmdSaveCommand = new RelayCommand<Product>(SaveExecute, CanSaveExecute);

                return _cmdSaveCommand;
            }
        }
        #endregion

        #region incrementa prezzo +%

        private ICommand _cmdIncrementPercPrice2;

        /// <summary>
        /// Each of the eight price commands in this and the next seven blocks is enabled only while
        /// a product is selected. Each one only sends a message naming a price window. The price
        /// change itself is not computed here.
        /// </summary>
        private bool CanIncrementPercPrice2Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void IncrementPercPrice2Execute(object param)
        {
            // Requests the window for the percentage increase of the second price.
            App.Msn.NotifyColleagues("ViewOpenPrice2PercWindowExecute");
        }

        public ICommand IncrementPercPrice2
        {
            get
            {
                if (_cmdIncrementPercPrice2 == null)
                    _cmdIncrementPercPrice2 = new RelayCommand<Product>(IncrementPercPrice2Execute, CanIncrementPercPrice2Execute);

                return _cmdIncrementPercPrice2;
            }
        }

        #endregion

        #region incrementa prezzo1 +%

        private ICommand _cmdIncrementPercPrice1;

        private bool CanIncrementPercPrice1Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void IncrementPercPrice1Execute(object param)
        {
            // Requests the window for the percentage increase of the first price.
            App.Msn.NotifyColleagues("ViewOpenPrice1PercWindowExecute");
        }

        public ICommand IncrementPercPrice1
        {
            get
            {
                if (_cmdIncrementPercPrice1 == null)
                    _cmdIncrementPercPrice1 = new RelayCommand<Product>(IncrementPercPrice1Execute, CanIncrementPercPrice1Execute);

                return _cmdIncrementPercPrice1;
            }
        }

        #endregion

        #region decrementa prezzo -%

        private ICommand _cmdDecrementPercPrice2;

        private bool CanDecrementPercPrice2Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void DecrementPercPrice2Execute(object param)
        {
            // Requests the window for the percentage decrease of the second price.
            App.Msn.NotifyColleagues("ViewOpenPrice2DecrPercWindowExecute");
        }

        public ICommand DecrementPercPrice2
        {
            get
            {
                if (_cmdDecrementPercPrice2 == null)
                    _cmdDecrementPercPrice2 = new RelayCommand<Product>(DecrementPercPrice2Execute, CanDecrementPercPrice2Execute);

                return _cmdDecrementPercPrice2;
            }
        }

        #endregion

        #region decrementa prezzo1 -%

        private ICommand _cmdDecrementPercPrice1;

        private bool CanDecrementPercPrice1Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void DecrementPercPrice1Execute(object param)
        {
            // Requests the window for the percentage decrease of the first price.
            App.Msn.NotifyColleagues("ViewOpenPrice1DecrPercWindowExecute");
        }

        public ICommand DecrementPercPrice1
        {
            get
            {
                if (_cmdDecrementPercPrice1 == null)
                    _cmdDecrementPercPrice1 = new RelayCommand<Product>(DecrementPercPrice1Execute, CanDecrementPercPrice1Execute);

                return _cmdDecrementPercPrice1;
            }
        }

        #endregion

        #region increment Fixed price2

        private ICommand _cmdIncrementFixedPrice2;

        private bool CanIncrementFixedPrice2Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void IncrementFixedPrice2Execute(object param)
        {
            // Requests the window for the fixed-amount increase of the second price.
            App.Msn.NotifyColleagues("ViewOpenPrice2FixedWindowExecute");
        }

        public ICommand IncrementFixedPrice2
        {
            get
            {
                if (_cmdIncrementFixedPrice2 == null)
                    _cmdIncrementFixedPrice2 = new RelayCommand<Product>(IncrementFixedPrice2Execute, CanIncrementFixedPrice2Execute);

                return _cmdIncrementFixedPrice2;
            }
        }

        #endregion

        #region increment Fixed price1

        private ICommand _cmdIncrementFixedPrice1;

        private bool CanIncrementFixedPrice1Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void IncrementFixedPrice1Execute(object param)
        {
            // Requests the window for the fixed-amount increase of the first price.
            App.Msn.NotifyColleagues("ViewOpenPrice1FixedWindowExecute");
        }

        public ICommand IncrementFixedPrice1
        {
            get
            {
                if (_cmdIncrementFixedPrice1 == null)
                    _cmdIncrementFixedPrice1 = new RelayCommand<Product>(IncrementFixedPrice1Execute, CanIncrementFixedPrice1Execute);

                return _cmdIncrementFixedPrice1;
            }
        }

        #endregion

        #region decrement Fixed price2

        private ICommand _cmdDecrementFixedPrice2;

        private bool CanDecrementFixedPrice2Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void DecrementFixedPrice2Execute(object param)
        {
            // Requests the window for the fixed-amount decrease of the second price.
            App.Msn.NotifyColleagues("ViewOpenPrice2DecrFixedWindowExecute");
        }

        public ICommand DecrementFixedPrice2
        {
            get
            {
                if (_cmdDecrementFixedPrice2 == null)
                    _cmdDecrementFixedPrice2 = new RelayCommand<Product>(DecrementFixedPrice2Execute, CanDecrementFixedPrice2Execute);

                return _cmdDecrementFixedPrice2;
            }
        }

        #endregion

        #region decrement Fixed price1

        private ICommand _cmdDecrementFixedPrice1;

        private bool CanDecrementFixedPrice1Execute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void DecrementFixedPrice1Execute(object param)
        {
            // Requests the window for the fixed-amount decrease of the first price.
            App.Msn.NotifyColleagues("ViewOpenPrice1DecrFixedWindowExecute");
        }

        public ICommand DecrementFixedPrice1
        {
            get
            {
                if (_cmdDecrementFixedPrice1 == null)
                    _cmdDecrementFixedPrice1 = new RelayCommand<Product>(DecrementFixedPrice1Execute, CanDecrementFixedPrice1Execute);

                return _cmdDecrementFixedPrice1;
            }
        }

        #endregion

        #region salva elemento inserito

        private ICommand _cmdSaveNewCommand;

        /// <summary>
        /// Always enabled. A null selection is handled inside SaveNewExecute by throwing, and the
        /// catch below shows the message.
        /// </summary>
        private bool CanSaveNewExecute(object param)
        {
            return true;
        }

        private void SaveNewExecute(object param)
        {
            try
            {
                // Both else branches below throw, and the catch at the end of this method turns
                // each throw into an "Attenzione" message box.
                if (Selection != null)
                {
                    // Only the empty string is stopped here. A null Code passes this test and goes
                    // through the duplicate scan, then is caught by the required-field check
                    // further down.
                    if (Selection.Code != "")
                    {
                        bool esisteProd = false;
                        // Enumerating the DbSet queries the stored products, so entities added but
                        // not yet saved are not compared. A stored product being edited is skipped.
                        foreach (Product item in App.Context.Products)
                        {
                            // The reference check skips the selected product itself when it is
                            // already stored, so editing a product does not count as duplicating
                            // it.
                            if (item == Selection) continue;
                            //verifico che non sia presente un prodotto con lo stesso codice o la stessa descrizione
                            if ((!string.IsNullOrEmpty(Selection.Code)) && (!string.IsNullOrEmpty(item.Code)) && (Selection.Code == item.Code))
                                esisteProd = true;

                            // The code check and the description check set the same flag on their
                            // own. A product with a new code but an existing description is still
                            // a duplicate, and so is the reverse.
                            if ((!string.IsNullOrEmpty(Selection.Description)) && (!string.IsNullOrEmpty(item.Description)) && (Selection.Description == item.Description))
                            {
                                esisteProd = true;
                            }
                        }

                        // The required-field checks, the save and the re-listing run only when no
                        // match was found. A match is shown and nothing is saved.
                        if (esisteProd == false)
                        {
                            // Code can only be null here, since the empty string was already
                            // stopped above. A missing Description is checked next, and either
                            // failure returns before anything is saved.
                            if (string.IsNullOrEmpty(Selection.Code))
                            {
                                DXMessageBox.Show("Il campo codice prodotto è obbligatorio, verificare i dati inseriti prima di procedere", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }

                            if (string.IsNullOrEmpty(Selection.Description))
                            {
                                DXMessageBox.Show("Il campo descrizione prodotto è obbligatorio, verificare i dati inseriti prima di procedere", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
                                return;
                            }

                            // The product is put into the local set and saved before the list is
                            // rebuilt from the database, so the new collection holds it.
                            App.Context.Products.Local.Add(Selection);
                            // SaveChanges stores every pending change in the context, including
                            // edits to other products, not just this one.
                            App.Context.SaveChanges();
                            // Only the product list is rebuilt here. VATs, measurements and the
                            // category lists keep their current collections.
                            Products = new ObservableCollection<Product>(App.Context.Products.OrderBy(c => c.Code));
                        }
                        else
                        {
                            DXMessageBox.Show("Esiste già un prodotto con lo stesso codice o la stessa descrizione, verificare i dati inseriti prima di procedere", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        // Reached when Code is the empty string. The catch below shows this text.
                        throw new Exception("Impossibile salvare.\nMessaggio di errore, si è verificato un errore durante il salvataggio.");
                    }
                }
                else
                {
                    throw new Exception("Non puoi salvare un prodotto senza prima crearlo.");
                }
            }

            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SaveNewCommand
        {
            get
            {
                if (_cmdSaveNewCommand == null)
                    _cmdSaveNewCommand = new RelayCommand<Product>(SaveNewExecute, CanSaveNewExecute);

                return _cmdSaveNewCommand;
            }
        }
        #endregion

        #region elimina prodotto

        private ICommand _cmdDeleteProductCommand;

        //verifica se posso eseguire il comando
        private bool CanDeleteProductExecute(object param)
        {
            // Deleting is possible only with a selected product.
            if (Selection != null)
            {
                return true;
            }
            return false;
        }

        //metodo per eliminare un prodotto
        private void DeleteProductExecute(object param)
        {
            try
            {
                if (Selection != null)
                {
                    // Nothing is removed unless the user answers Yes.
                    if (DXMessageBox.Show("Sicuro di voler eliminare il prodotto selezionato?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // Remove and SaveChanges run together, so the deletion is stored at once
                        // along with any other pending changes. If SaveChanges throws, the message
                        // is shown through the catch and the list is not rebuilt.
                        App.Context.Products.Remove(Selection);
                        App.Context.SaveChanges();
                        // Selection still refers to the removed product after this line, so the
                        // commands that need a selection stay enabled.
                        Products = new ObservableCollection<Product>(App.Context.Products.OrderBy(c => c.Code));
                    }
                }
                else
                {
                    // Guards direct calls that bypass CanDeleteProductExecute, which already
                    // disables the command when nothing is selected.
                    throw new Exception("Non puoi eliminare un prodotto senza prima selezionarlo.");
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        //comando per eliminare un prodotto
        public ICommand DeleteProductCommand
        {
            get
            {
                if (_cmdDeleteProductCommand == null)
                    _cmdDeleteProductCommand = new RelayCommand<Product>(DeleteProductExecute, CanDeleteProductExecute);

                return _cmdDeleteProductCommand;
            }
        }

        #endregion

        #region comando chiudi

        //comando chiudi
        private ICommand _cmdCloseCommand;


        //verifica se il comand close può essere eseguito
        private bool CanCloseExecute(object parameter)
        {
            return true;
        }

        //metodo per deselezionare il prodotto corrente
        private void CloseExecute(object parameter)
        {
            // Only the selection is cleared. Pending changes stay in the context and can still be
            // saved or rolled back.
            Selection = null;
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_cmdCloseCommand == null)
                    _cmdCloseCommand = new RelayCommand<Product>(CloseExecute, CanCloseExecute);

                return _cmdCloseCommand;
            }
        }

        #endregion

        #region comando ricerca

        private ICommand _cmdSearchProductByParameters;


        //metodo per verificare se posso eseguire la ricerca
        private bool CanSearchProductByParameters(object parameter)
        {
            return true;
        }

        //metodo per eseguire la ricerca
        private void SearchProductByParameterExecute(object parameter)
        {
            // A null Search leaves the list as it is. An empty string matches every product with a
            // non-null field, because Contains("") is true, so clearing the box lists those
            // products again.
            if (Search != null)
            {
                //recupero dal db i prodotti contenti la stringa di ricerca
                var query = (from c in App.Context.Products
                             where c.Code != null && c.Code.ToLower().Contains(Search) || c.Description != null && c.Description.ToLower().Contains(Search) || c.CurCategory != null && c.CurCategory.Description.ToLower().Contains(Search) || c.CurSubCategory != null && c.CurSubCategory.Description.ToLower().Contains(Search)
                             select c);

                // Building the collection runs the query. The result is not ordered by code,
                // unlike the lists built elsewhere in this class.
                Products = new ObservableCollection<Product>(query);
            }
        }

        public ICommand SearchProductByParametersCommand
        {
            get
            {
                if (_cmdSearchProductByParameters == null)
                    _cmdSearchProductByParameters = new RelayCommand<Product>(SearchProductByParameterExecute, CanSearchProductByParameters);

                return _cmdSearchProductByParameters;
            }
        }

        #endregion

        #endregion

        #region  view Measurement

        private ICommand _cmdGestUnitMeasureCommand;

        //verifico se posso eseguire il comando per gestire le unità di misura
        private bool CanGestUnitMeasureExecute(object param)
        {
            // The measurement, category and subcategory windows below each open only while a
            // product is selected.
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        //apertura della finestra di gestione delle unità di misura
        private void GestUnitMeasureExecute(object param)
        {
            // Requests the window that manages the units of measure.
            App.Msn.NotifyColleagues("ViewOpenUnitMeasureWindowExecute");
        }

        public ICommand GestUnitMeasureCommand
        {
            get
            {
                if (_cmdGestUnitMeasureCommand == null)
                    _cmdGestUnitMeasureCommand = new RelayCommand<Product>(GestUnitMeasureExecute, CanGestUnitMeasureExecute);

                return _cmdGestUnitMeasureCommand;
            }
        }

        #endregion

        #region view category

        private ICommand _cmdGestCatCommand;

        //verifico se posso eseguire il comando
        private bool CanGestCatExecute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        //apertura della finestra
        private void GestCatExecute(object param)
        {
            // Requests the window that manages categories.
            App.Msn.NotifyColleagues("ViewOpenUnitCategoryWindowExecute");
        }

        public ICommand GestCatCommand
        {
            get
            {
                if (_cmdGestCatCommand == null)
                    _cmdGestCatCommand = new RelayCommand<Product>(GestCatExecute, CanGestCatExecute);

                return _cmdGestCatCommand;
            }
        }

        #endregion

        #region view sub category

        private ICommand _cmdGestSubCatCommand;

        //verifico se posso eseguire il comando
        private bool CanGestSubCatExecute(object param)
        {
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        //apertura della finestra
        private void GestSubCatExecute(object param)
        {
            // Requests the window that manages subcategories.
            App.Msn.NotifyColleagues("ViewOpenSubCategoryWindowExecute");
        }

        public ICommand GestSubCatCommand
        {
            get
            {
                if (_cmdGestSubCatCommand == null)
                    _cmdGestSubCatCommand = new RelayCommand<Product>(GestSubCatExecute, CanGestSubCatExecute);

                return _cmdGestSubCatCommand;
            }
        }

        #endregion

        #region  command UnSavedProductInfo

        private ICommand _cmdUnSaveProductInfoCommand;

        public bool CanUnSaveProductInfoCommand(object param)
        {
            // Undoing is offered only while the context holds pending changes, the same condition
            // as SaveCommand.
            if (App.Context.ChangeTracker.HasChanges())
            {
                return true;
            }

            return false;
        }

        //metodo per annullare le modifiche effettuate
        public void UnSaveProductInfoExecute(object param)
        {
            if (DXMessageBox.Show("Sei sicuro di voler annullare le modifiche effettuate?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // RollBack runs on the shared context before the switch to the product view. The
                // collections here are not rebuilt in this method.
                App.Context.RollBack();
                App.Msn.NotifyColleagues("ViewProductExecute");
            }
        }

        public ICommand CmdUnSaveProductInfoCommand
        {
            get
            {
                if (_cmdUnSaveProductInfoCommand == null)
                    _cmdUnSaveProductInfoCommand = new RelayCommand<VAT>(UnSaveProductInfoExecute, CanUnSaveProductInfoCommand);

                return _cmdUnSaveProductInfoCommand;
            }
        }

        #endregion

        #region command go back

        private ICommand _cmdGoBackCommand;

        public bool CanGoBackExecute(object param)
        {
            // Going back is always allowed. The save it attempts decides whether the view actually
            // changes.
            return true;
        }

        /// <summary>
        /// Going back always saves pending changes and reloads the lists before switching to the
        /// product view. A save failure is shown and the page stays open.
        /// </summary>
        public void GoBackExecute(object param)
        {
            try
            {
                App.Context.SaveChanges();
                UpdateList();
                // Sent only after both the save and the reload succeed. If either one throws, the
                // catch skips it.
                App.Msn.NotifyColleagues("ViewProductExecute");
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand CmdGoBackCommand
        {
            get
            {
                if (_cmdGoBackCommand == null)
                    _cmdGoBackCommand = new RelayCommand<Product>(GoBackExecute, CanGoBackExecute);

                return _cmdGoBackCommand;
            }
        }

        #endregion

        #region command duplicate product

        private ICommand _cmdDuplicateProductCommand;

        //verifica se posso eseguire il comando
        public bool CanDuplicateProductExecute(object param)
        {
            // Duplicating needs a selected product.
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        //medoto per duplicare un prodotto
        private void DuplicateProductExecute(object param)
        {
            // Only the message is sent. The copy of the selected product is not made in this
            // method.
            App.Msn.NotifyColleagues("ViewDuplicateProductExecute");
        }

        public ICommand CmdDuplicateCommand
        {
            get
            {
                if (_cmdDuplicateProductCommand == null)
                    _cmdDuplicateProductCommand = new RelayCommand<Product>(DuplicateProductExecute, CanDuplicateProductExecute);

                return _cmdDuplicateProductCommand;
            }
        }

        #endregion

        #region command edit product

        private ICommand _cmdEditProductCommand;

        //verifica se posso eseguire il comando
        public bool CanEditProductExecute(object param)
        {
            // Editing needs a selected product.
            if (Selection != null)
            {
                return true;
            }

            return false;
        }

        private void EditProductExecute(object param)
        {
            // Sends the same message as AddNewExecute. The detail view then shows whatever
            // Selection currently holds, whether it is new or already stored.
            App.Msn.NotifyColleagues("ViewInfoProductExecute");
        }

        public ICommand CmdEditProductCommand
        {
            get
            {
                if (_cmdEditProductCommand == null)
                    _cmdEditProductCommand = new RelayCommand<Product>(EditProductExecute, CanEditProductExecute);

                return _cmdEditProductCommand;
            }
        }

        #endregion
    }
}
