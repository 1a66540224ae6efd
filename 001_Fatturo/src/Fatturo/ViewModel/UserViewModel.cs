/*
 * Loads users and insurance funds from the shared App.Context on construction and guarantees a
 * main user by creating and saving a blank one when the Users table is empty. Properties hold view
 * state and raise OnPropertyChanged, inherited from BaseClass, on each set so bindings refresh.
 * Commands are RelayCommand instances created lazily on first read, each routing a button to a
 * private Can/Execute pair. Saving validates MainUser, saves every pending change in App.Context
 * and then asks for the window to close. Other actions and closing are signalled as plain strings
 * through App.Msn rather than by touching views directly.
 */
using Fatturo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Data.Entity;
using System.Windows;
using System.Data;
using DevExpress.Xpf.Core;
using Microsoft.Win32;

namespace Fatturo.ViewModel
{
    public class UserViewModel : BaseClass
    {
        /// <summary>
        /// Backing fields for the bindable properties below; each setter writes its field and
        /// raises OnPropertyChanged with the property name as a string, which must match the
        /// property name exactly for bindings to refresh.
        /// </summary>
        List<InsuranceFund> _InsuranceFunds;
        bool _HoldingIsEnabled;
            bool _InsuranceIsEnabled;
            User _MainUser;
            User _selectedUser;
            User _User;
            ObservableCollection<User> _Users;

            bool _IsCheckedCheckBox;

            Dictionary<string, string> _TaxSystemDic;
        public UserViewModel()
        {
            // An exception while loading or reading the first user is treated as "no profile
            // yet" only when no user was loaded. First() throws on an empty Users table, which
            // sends control to the catch block; other errors with users present are not caught.
            try
            {
                // LOADING USERS DETA AND INSURANCE FUNDS
                App.Context.Users.Load();
                // Loading the funds here fills InsuranceFunds.Local, which is read after the try
                // block; if this call throws while users are already loaded, the filter is false
                // and the exception leaves the constructor.
                App.Context.InsuranceFunds.Load();

                // GET MAIN USER INFORMATIONS FROM DATABASE
                MainUser = App.Context.Users.Local.First();
            }
            catch (Exception) when (App.Context.Users.Local.Count == 0)
            {
                // Both flags start false so InsuranceIsEnabled and HoldingIsEnabled below begin
                // disabled; SaveChanges stores the blank user at once, so the next start finds it
                // through First() instead of creating another.
                User newUser = new User();
                newUser.Holding = false;
                newUser.Insurance = false;
                App.Context.Users.Local.Add(newUser);
                App.Context.SaveChanges();
                MainUser = newUser;
            }
            // ToList copies the funds ordered by ID into a separate list, so funds added to Local
            // later do not appear in this list until it is reassigned.
            InsuranceFunds = App.Context.InsuranceFunds.Local.OrderBy(f => f.ID).ToList();
            // The flags are copied from MainUser once; the toggle commands below change only these
            // view-model flags and do not write MainUser.Insurance or MainUser.Holding.
            InsuranceIsEnabled = MainUser.Insurance;
            HoldingIsEnabled = MainUser.Holding;
            // Maps each code, the key, to the label shown for it; Dictionary.Add throws on a
            // repeated key, so each code can be added only once in this list.
            TaxSystemDic = new Dictionary<string, string>();
            TaxSystemDic.Add("RF01", "Ordinario");
            TaxSystemDic.Add("RF02", "Contribuenti minimi (art. 1, c.96-117, L. 244/2007)");
            TaxSystemDic.Add("RF03", "Nuove iniziative produttive (art.13, L. 388/2000)");
            TaxSystemDic.Add("RF04", "Agricoltura e attività connesse e pesca (artt. 34 e 34-bis, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF05", "Vendita sali e tabacchi (art. 74, c.1, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF06", "Commercio dei fiammiferi (art. 74, c.1, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF07", "Editoria (art. 74, c.1, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF08", "Gestione di servizi di telefonia pubblica (art. 74, c.1,D.P.R. 633/1972)");
            TaxSystemDic.Add("RF09", "Rivendita di documenti di trasporto pubblico e di sosta (art. 74, c.1, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF10", "Intrattenimenti, giochi e altre attività di cui alla tariffa allegata al D.P.R. n. 640/72 (art. 74, c.6, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF11", "Agenzie di viaggi e turismo (art. 74-ter, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF12", "Agriturismo (art. 5, c.2, L. 413/1991)");
            TaxSystemDic.Add("RF13", "Vendite a domicilio (art. 25-bis, c.6, D.P.R. 600/1973)");
            TaxSystemDic.Add("RF14", "Rivendita di beni usati, di oggetti d’arte, d’antiquariato o da collezione (art. 36, D.L. 41/1995)");
            TaxSystemDic.Add("RF15", "Agenzie di vendite all’asta di oggetti d’arte, antiquariato o da collezione (art. 40-bis, D.L. 41/1995)");
            TaxSystemDic.Add("RF16", "IVA per cassa P.A. (art. 6, c.5, D.P.R. 633/1972)");
            TaxSystemDic.Add("RF17", "IVA per cassa soggetti con volume d’affari inferiore a € 200.000 (art. 7, D.L. 185/2008)");
            TaxSystemDic.Add("RF18", "Altro");


        }
        /// <summary>
        /// Unlike Selection, these setters have no equality check, so assigning the same value
        /// again still raises a change notification.
        /// </summary>
        public Dictionary<string, string> TaxSystemDic
        {
            get { return _TaxSystemDic; }
            set
            {
                _TaxSystemDic = value;
                OnPropertyChanged("TaxSystemDic");
            }
        }
        /// <summary>
        /// This is object of user who is showning in the UserPanel on MainWindow
        /// </summary>
        public User MainUser
        {
            get { return _MainUser; }
            set
            {
                _MainUser = value;
                OnPropertyChanged("MainUser");
            }
        }
        /// <summary>
        /// This is object used in edit mode for int the DataGrid wheb the user is updating user informations
        /// </summary>
        public User Selection
        {
            get { return _selectedUser; }
            set
            {
                // Reference comparison: re-selecting the same row returns early and raises no
                // Selection notification.
                if (value == _selectedUser)
                    return;

                _selectedUser = value;
                OnPropertyChanged("Selection");
            }
        }
        /// <summary>
        /// This is object used inwh en creating new user
        /// </summary>
        public User NewUser
        {
            get { return _User; }
            set
            {
                _User = value;
                OnPropertyChanged("NewUser");
            }
        }
        /// <summary>
        /// This is Collection with all users in database
        /// </summary>
        public ObservableCollection<User> Users
        {
            get { return _Users; }
            set
            {
                _Users = value;
                OnPropertyChanged("Users");
            }
        }
        /// <summary>
        /// this is collection of insurance funds from Italy used for showing it in Combobox
        /// </summary>
        public List<InsuranceFund> InsuranceFunds
        {
            get { return _InsuranceFunds; }
            set
            {
                _InsuranceFunds = value;
                OnPropertyChanged("InsuranceFunds");
            }
        }

        /// <summary>
        /// This enabled or disable combobox for InsuranceFund depending if MainUser works with insurance invoices
        /// </summary>
        public bool InsuranceIsEnabled
        {
            get { return _InsuranceIsEnabled; }
            set
            {
                _InsuranceIsEnabled = value;
                OnPropertyChanged("InsuranceIsEnabled");
            }
        }
        /// <summary>
        /// This enebled or disable combobox for holdings depending if the user works for holidings
        /// </summary>
        public bool HoldingIsEnabled
        {
            get { return _HoldingIsEnabled; }
            set
            {
                _HoldingIsEnabled = value;
                OnPropertyChanged("HoldingIsEnabled");
            }
        }

        public bool IsCheckedCheckBox
        {
            get { return _IsCheckedCheckBox; }
            set
            {
                _IsCheckedCheckBox = value;
                OnPropertyChanged("IsCheckedCheckBox");
            }
        }

        #region Commands

        /// <summary>
        /// Each command field is filled on the first read of its property and reused afterwards, so
        /// every binding gets the same command instance.
        /// </summary>
        ICommand _cmdSaveCommand;
        /// <summary>
        /// Control if inside EF are some changes
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool CanSaveExecute(object param)
        {
            // Check the changes in DB before run SAVE command
            if (App.Context.ChangeTracker.HasChanges())
            {
                return true;
            }
            // Reached when the context tracks no pending change; because CanExecuteChanged hooks
            // CommandManager.RequerySuggested, WPF re-runs this check on input and the Save button
            // turns on as soon as an edit is tracked.
            return false;

        }
        /// <summary>
        /// This save the changes of the user who is working with that instance of the application
        /// </summary>
        /// <param name="param"></param>
        void SaveExecute(object param)
        {
            // Validation runs only when MainUser is set; with a null MainUser the code goes
            // straight to SaveChanges.
            try
            {
                if(MainUser != null)
                {
                    // Example: an empty ZipCode shows the message and returns without saving or
                    // closing, so the edits stay pending and Save stays enabled.
                    if(string.IsNullOrEmpty(MainUser.ZipCode) || string.IsNullOrEmpty(MainUser.Address) || string.IsNullOrEmpty(MainUser.Province) || string.IsNullOrEmpty(MainUser.City))
                    {
                        DXMessageBox.Show("Inserire indirizzo, comune, provincia e CAP", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    // Either identifier is enough; the save is blocked only when VAT and TaxCode
                    // are both null or empty.
                    if(string.IsNullOrEmpty(MainUser.VAT) && string.IsNullOrEmpty(MainUser.TaxCode))
                    {
                        DXMessageBox.Show("Inserire codice fiscale o partita IVA", "Fatturo", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }
                // SaveChanges writes every pending change in App.Context, not only MainUser; the
                // window closes only if it succeeds, since an exception jumps to the catch and
                // skips CloseExecute.
                App.Context.SaveChanges();
                CloseExecute(null);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("Si è verificato un problema e non è stato possibile effettuare il salvataggio dei dati.\nMessaggio dell'errore: " + ex.Message,
                        "Attenzione", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }
        public ICommand SaveCommand
        {
            get
            {
                if (_cmdSaveCommand == null)
                {
                    // RelayCommand casts the command parameter to User before calling these
                    // methods, so a bound CommandParameter must be null or a User or the cast
                    // throws.
                    _cmdSaveCommand = new RelayCommand<User>(new Action<User>(SaveExecute), new Predicate<User>(CanSaveExecute));
                }
                return _cmdSaveCommand;
            }
        }

        ICommand _cmdAddNewCommand;
        /// <summary>
        /// Always true
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool CanAddNewExecute(object param)
        {
            return true;
        }
        void AddNewExecute(object param)
        {
        }
        public ICommand AddNewCommand
        {
            get
            {
                if (_cmdAddNewCommand == null)
                {
                    _cmdAddNewCommand = new RelayCommand<User>(new Action<User>(AddNewExecute), new Predicate<User>(CanAddNewExecute));
                }
                return _cmdAddNewCommand;
            }
        }

        ICommand _cmdSaveNewCommand;
        /// <summary>
        /// Always true
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool CanSaveNewExecute(object param)
        {
            return true;
        }
        void SaveNewExecute(object param)
        {
            try
            {
                // Each failure path throws an Exception carrying its message so the single catch
                // below shows it in the same dialog.
                if (Selection != null)
                {
                    // A null or empty CompanyName is rejected, and the four fields the message names
                    // are checked.
                    if (!string.IsNullOrEmpty(Selection.CompanyName))
                    {
                        if (string.IsNullOrEmpty(Selection.ZipCode) || string.IsNullOrEmpty(Selection.Address) || string.IsNullOrEmpty(Selection.City) || string.IsNullOrEmpty(Selection.Province))
                        {
                            DXMessageBox.Show("Inserire indirizzo, comune, provincia e CAP", "Compilazione incompleta", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                        //New User Added in the list with all the user in DB
                        App.Context.Users.Local.Add(Selection);
                        // Users is assigned the Local collection itself, not a copy, so later
                        // additions or removals in the context's Local set show in Users.
                        Users = App.Context.Users.Local;
                        // If SaveChanges throws here, Selection has already been added to Local
                        // and stays tracked as added; the error is shown by the catch below.
                        App.Context.SaveChanges();
                        return;
                    }
                    else
                    {
                        //Show Message error
                        throw new Exception("Impossibile salvare.\nMessaggio di errore, si è verificato un errore durante il salvataggio.");
                    }
                }
                else
                {
                    //Show Message error
                    throw new Exception("Non puoi salvare un utente senza prima crearlo.");
                }


            }
            catch (Exception ex)
            {
                // Validation messages thrown above and errors from SaveChanges reach the user
                // through this same dialog.
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }
        public ICommand SaveNewCommand
        {
            get
            {
                if (_cmdSaveNewCommand == null)
                {
                    _cmdSaveNewCommand = new RelayCommand<User>(new Action<User>(SaveNewExecute), new Predicate<User>(CanSaveNewExecute));
                }
                return _cmdSaveNewCommand;
            }
        }


        ICommand _cmdCloseCommand;
        /// <summary>
        /// Alwey true, user can close the window without saving changes
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        bool CanCloseExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Execute command for closing the window.
        /// </summary>
        /// <param name="parameter"></param>
        void CloseExecute(object parameter)
        {
            //close the window
            App.Msn.NotifyColleagues("ViewCloseUpdateUserWindowExecute");
        }
        /// <summary>
        /// CloseExecute only sends a notification string through App.Msn; closing relies on
        /// whatever listens for that exact text, so it has to be renamed on both sides together.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_cmdCloseCommand == null)
                {
                    _cmdCloseCommand = new RelayCommand<User>(new Action<User>(CloseExecute), new Predicate<User>(CanCloseExecute));
                }
                return _cmdCloseCommand;
            }
        }

        ICommand _cmdCheckInsuranceCommand;
        bool CanCheckInsuranceExecute(object parameter)
        {
            return true;
        }
        void CheckInsuranceExecute(object parameter)
        {
            // Flips the flag: false becomes true and enables the insurance fund combobox, true
            // becomes false and disables it.
            if(!InsuranceIsEnabled)
            {
                InsuranceIsEnabled = true;
            }
            else
            {
                InsuranceIsEnabled = false;
            }
        }
        public ICommand CheckInsuranceCommand
        {
            get
            {
                if (_cmdCheckInsuranceCommand == null)
                {
                    _cmdCheckInsuranceCommand = new RelayCommand<User>(new Action<User>(CheckInsuranceExecute), new Predicate<User>(CanCheckInsuranceExecute));
                }
                return _cmdCheckInsuranceCommand;
            }
        }

        ICommand _cmdCheckHoldingCommand;
        bool CanCheckHoldingExecute(object parameter)
        {
            return true;
        }
        void CheckHoldingExecute(object parameter)
        {
            // Same flip as the insurance toggle, applied to the holding flag.
            if (!HoldingIsEnabled)
            {
                HoldingIsEnabled = true;
            }
            else
            {
                HoldingIsEnabled = false;
            }
        }
        public ICommand CheckHoldingCommand
        {
            get
            {
                if (_cmdCheckHoldingCommand == null)
                {
                    _cmdCheckHoldingCommand = new RelayCommand<User>(new Action<User>(CheckHoldingExecute), new Predicate<User>(CanCheckHoldingExecute));
                }
                return _cmdCheckHoldingCommand;
            }
        }
        ICommand _cmdBrowseImageCommand;
        bool CanBrowseImages(object parameter)
        {
            return true;
        }
        void BrowseImageExecute(object parameter)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog ();

                openFileDialog.DefaultExt = ".png";
                // The all-files filter is listed first, so it is the initial choice; the extension
                // check after the dialog still rejects types outside the four listed.
                openFileDialog.Filter = "All files (*.*)|*.*|JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";

                // ShowDialog returns a nullable bool; only true means a file was chosen, while
                // cancelling gives false and nothing changes.
                System.Nullable<bool> result = openFileDialog.ShowDialog();

                // Process open file dialog box results 
                if (result == true)
                {
                    // Example: for "C:\img\Logo.PNG" the index after the last dot starts "PNG",
                    // which is lowercased to "png" and accepted; with no dot, LastIndexOf gives
                    // -1, the start is 0, and the whole path is compared and rejected.
                    int dotIndex = openFileDialog.FileName.LastIndexOf(".") + 1;
                    string fileformat = openFileDialog.FileName.Substring(dotIndex).ToLowerInvariant();
                    if (fileformat == "jpeg" || fileformat == "png" || fileformat == "jpg" || fileformat == "gif")
                    {
                        // Only the full path is stored, not the image data; MainUser comes from
                        // Users.Local and is tracked, so the new value is written to the database
                        // only when Save runs.
                        MainUser.LogoName = openFileDialog.FileName;
                    }
                    else
                    {
                        DXMessageBox.Show("formati supportati jpeg, png, jpg e gif ", "Formato immagine selezionato non compatibile", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }

                }

            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        public ICommand BrowseImageCommand
        {
            get
            {
                if (_cmdBrowseImageCommand == null)
                {
                    _cmdBrowseImageCommand = new RelayCommand<User>(new Action<User>(BrowseImageExecute), new Predicate<User>(CanBrowseImages));
                }
                return _cmdBrowseImageCommand;
            }
        }

        ICommand _cmdYesUpdateDbCommand;
        bool CanYesUpdateDbExecute(object parameter)
        {
            return true;
        }
        void YesUpdateDbExecute(object parameter)
        {
            // Sends the Yes answer as a notification string through App.Msn and changes no state
            // of this view model.
            App.Msn.NotifyColleagues("UpDateDataBaseExecute");
        }
        public ICommand CmdYesUpdateDbCommand
        {
            get
            {
                if (_cmdYesUpdateDbCommand == null)
                {
                    _cmdYesUpdateDbCommand = new RelayCommand<User>(new Action<User>(YesUpdateDbExecute), new Predicate<User>(CanYesUpdateDbExecute));
                }
                return _cmdYesUpdateDbCommand;
            }
        }
        
        ICommand _cmdNoUpdateDbCommand;
        bool CanNoUpdateDbExecute(object parameter)
        {
            return true;
        }
        void NoUpdateDbExecute(object parameter)
        {
            // The checkbox state picks which of two notification strings is sent, so the receiver
            // learns it without reading this view model.
            if(IsCheckedCheckBox)
            {
                App.Msn.NotifyColleagues("NoUpDateDataBaseWithIsCheckedExecute");
            }
            else
            {
                App.Msn.NotifyColleagues("NoUpDateDataBaseNoCheckedExecute");
            }
            
        }
        public ICommand CmdNoUpdateDbCommand
        {
            get
            {
                if (_cmdNoUpdateDbCommand == null)
                {
                    _cmdNoUpdateDbCommand = new RelayCommand<User>(new Action<User>(NoUpdateDbExecute), new Predicate<User>(CanNoUpdateDbExecute));
                }
                return _cmdNoUpdateDbCommand;
            }
        }

        #endregion
    }
}
