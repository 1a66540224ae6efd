/*
 * Text box with an autocomplete popup of Italian municipalities from App.txCode.GetListCities(),
 * exposing the chosen city's ISTAT code, ZIP code and province through dependency properties.
 * Unlike the administration box it has no enabling flag: the popup is rebuilt on each render size
 * change and opened on every focus. OnTextChanged either resolves an exact ISTAT code or filters
 * by name, filling the selected values when one entry matches. Arrow keys move the list selection,
 * and Enter or a row click commits it through OnKeyUp, then moves focus to the next control.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using TaxCodeLibrary.Classes;
using System.Windows.Input;

namespace Fatturo.Classes
{
    public class CityTextBox : TextBox
    {
        /// <summary>
        /// Popup visualizzazione comuni d'italia
        /// </summary>
        private Popup CityPopUp = new Popup();
        /// <summary>
        /// Lista dove verranno visualizzati i comuni italiani
        /// </summary>
        private ListView lstView = new ListView();
        /// <summary>
        /// Currently listed subset; it starts with every city and is replaced on each text change.
        /// </summary>
        private ObservableCollection<TaxCodeLibrary.Classes.City> _cities;


        /// <summary>
        /// No metadata, so null by default; set to empty rather than null when a commit or a text
        /// change finds no single match.
        /// </summary>
        public static DependencyProperty SelectedCapProperty = DependencyProperty.Register("SelectedCap", typeof(string), typeof(CityTextBox));

        public string SelectedCap
        {
            get { return (string)this.GetValue(CityTextBox.SelectedCapProperty); }
            set { this.SetValue(CityTextBox.SelectedCapProperty, value); }
        }

        public static DependencyProperty SelectedProvinceProperty = DependencyProperty.Register("SelectedProvince", typeof(string), typeof(CityTextBox));

        public string SelectedProvince
        {
            get { return this.GetValue(CityTextBox.SelectedProvinceProperty) as string; }
            set { this.SetValue(CityTextBox.SelectedProvinceProperty, value); }
        }


        /// <summary>
        /// ISTAT code of the chosen city; each commit path assigns it first, alongside ZIP code and
        /// province.
        /// </summary>
        public static DependencyProperty SelectedISTATCodeProperty = DependencyProperty.Register("SelectedISTATCode", typeof(string), typeof(CityTextBox));

        public string SelectedISTATCode
        {
            get { return this.GetValue(CityTextBox.SelectedISTATCodeProperty) as string; }
            set { this.SetValue(CityTextBox.SelectedISTATCodeProperty, value); }
        }

        public static DependencyProperty HasCapProperty = DependencyProperty.Register("HasCap", typeof(bool?), typeof(CityTextBox));

        public bool? HasCap
        {
            get { return this.GetValue(CityTextBox.HasCapProperty) as bool?; }
            set { this.SetValue(CityTextBox.HasCapProperty, value); }
        }

        public static DependencyProperty HasProvinceProperty = DependencyProperty.Register("HasProvince", typeof(bool?), typeof(CityTextBox));

        public bool? HasProvince
        {
            get { return this.GetValue(CityTextBox.HasProvinceProperty) as bool?; }
            set { this.SetValue(CityTextBox.HasProvinceProperty, value); }
        }

        public static DependencyProperty FieldCapNameProperty = DependencyProperty.Register("FieldCapName", typeof(string), typeof(CityTextBox));

        public string FieldCapName
        {
            get { return this.GetValue(CityTextBox.FieldCapNameProperty) as string; }
            set { this.SetValue(CityTextBox.FieldCapNameProperty, value); }
        }

        public static DependencyProperty FieldProvinceNameProperty = DependencyProperty.Register("FieldProvinceName", typeof(string), typeof(CityTextBox));

        public string FieldProvinceName
        {
            get { return this.GetValue(CityTextBox.FieldProvinceNameProperty) as string; }
            set { this.SetValue(CityTextBox.FieldProvinceNameProperty, value); }
        }

        public CityTextBox()
        {
            // Copies the library's list into a new collection, so filtering never alters the
            // source list.
            Cities = new ObservableCollection<City>(App.txCode.GetListCities());
        }

        private void MoveToNextUIElement(KeyEventArgs e)
        {
            // Creating the traversal request
            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);

            // Gets the element with keyboard focus
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;

            // Change keyboard focus
            if (keyboardFocus != null && keyboardFocus.MoveFocus(tRequest))
            {
                // Key events synthesized by the row-click handler have no RoutedEvent and stay
                // unhandled; real key events are marked handled once focus moves.
                if (e.RoutedEvent == null)
                    return;
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Up from no selection selects row 0, otherwise it steps one row back; Up on row 0
            // sets -1 and clears the selection.
            if (e.Key == Key.Up)
            {
                if (this.lstView.SelectedIndex == -1)
                {
                    this.lstView.SelectedIndex = 0;
                }
                else
                {
                    this.lstView.SelectedIndex = this.lstView.SelectedIndex - 1;
                }
            }
            // Down advances one row; from no selection (-1) it selects row 0.
            if (e.Key == Key.Down)
            {
                if (this.lstView.SelectedIndex == Cities.Count)
                {
                    this.lstView.SelectedIndex = Cities.Count - 1;
                }
                else
                {
                    this.lstView.SelectedIndex = this.lstView.SelectedIndex + 1;
                }
            }
            if (e.Key == Key.Enter)
            {
                // With no row highlighted, Enter clears the ISTAT code, ZIP code and province,
                // then still moves focus.
                if (this.lstView.SelectedItem == null)
                {
                    this.SelectedCap = string.Empty;
                    this.SelectedProvince = string.Empty;
                    this.SelectedISTATCode = string.Empty;
                    MoveToNextUIElement(e);
                    return;

                }

                this.SelectedISTATCode = (this.lstView.SelectedItem as City).IstatCode;
                this.SelectedCap = (this.lstView.SelectedItem as City).CAP;
                this.SelectedProvince = (this.lstView.SelectedItem as City).Province;
                // Assigning Text runs OnTextChanged again when the text differs, so the lookup
                // there is repeated on the city name and can overwrite the values just set.
                this.Text = (this.lstView.SelectedItem as City).Name;

                this.CaretIndex = Text.Length;
                MoveToNextUIElement(e);
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // First treats the input as an ISTAT code: the uppercased text must equal exactly one
            // city's code, so a code typed in lowercase still matches a code stored in uppercase.
            int iCodeCount = App.txCode.GetListCities().Count(c => c.IstatCode == Text.ToUpper());
            if (iCodeCount == 1)
            {
                // An exact code narrows the list to that city and replaces the typed code with the
                // city name.
                Cities = new ObservableCollection<City>(App.txCode.GetListCities().Where(c => c.IstatCode == Text.ToUpper()));
                lstView.ItemsSource = Cities;
                this.SelectedISTATCode = Cities.First().IstatCode;
                this.SelectedCap = Cities.First().CAP;
                this.SelectedProvince = Cities.First().Province;
                this.Text = Cities.First().Name;
                this.CaretIndex = Text.Length;
            }
            else
            {
                // Otherwise filters by name with a case-sensitive Contains against the uppercased
                // input, so only names whose matching part is uppercase are found; the filter
                // always starts from the full list.
                Cities = new ObservableCollection<City>(App.txCode.GetListCities().Where(c => c.Name.Contains(Text.ToUpper())));
                lstView.ItemsSource = Cities;

                // A single exact name match fills the selected values; several cities with the
                // same name leave nothing selected.
                var sCity = new ObservableCollection<City>(Cities.Where(c => c.Name.Equals(Text.ToUpper())));
                if (sCity.Count == 1)
                {
                    this.SelectedISTATCode = sCity.First().IstatCode;
                    this.SelectedCap = sCity.First().CAP;
                    this.SelectedProvince = sCity.First().Province;
                    this.Text = sCity.First().Name;
                    this.CaretIndex = Text.Length;
                }
                else
                {
                    // Empty text keeps the last selected values instead of clearing them, so
                    // emptying the box does not reset the bound ZIP code, province or ISTAT code.
                    if (string.IsNullOrEmpty(Text))
                        return;

                    this.SelectedCap = string.Empty;
                    this.SelectedProvince = string.Empty;
                    this.SelectedISTATCode = string.Empty;
                }
            }
        }

        /// <summary>
        /// Each size change rebuilds the columns and closes the popup, since BuildPopUp sets IsOpen
        /// to false.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            BuildPopUp();
        }

        /// <summary>
        /// Closes the popup when focus leaves and drops the StaysOpen set on focus.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            this.CityPopUp.IsOpen = false;
            this.CityPopUp.StaysOpen = false;
        }

        /// <summary>
        /// Opens the popup on every focus, with no flag to turn it off; SelectAll lets typing
        /// replace the current city.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            this.CityPopUp.IsOpen = true;
            this.CityPopUp.StaysOpen = true;

            this.SelectAll();
        }

        /// <summary>
        /// Fade-in popup of fixed 420 height under the text box, showing name, province and ZIP
        /// columns bound to the City properties.
        /// </summary>
        private void BuildPopUp()
        {
            this.CityPopUp.PopupAnimation = PopupAnimation.Fade;
            this.CityPopUp.Placement = PlacementMode.Bottom;
            this.CityPopUp.PlacementTarget = this;
            this.CityPopUp.Height = 420;
            this.CityPopUp.StaysOpen = false;
            this.CityPopUp.IsOpen = false;
            this.CityPopUp.AllowsTransparency = true;

            this.lstView.SelectionMode = SelectionMode.Single;

            GridView view = new GridView();
            view.Columns.Add(new GridViewColumn() { Header = "Comune", DisplayMemberBinding = new System.Windows.Data.Binding("Name"), Width = 220 });
            view.Columns.Add(new GridViewColumn() { Header = "Provincia", DisplayMemberBinding = new System.Windows.Data.Binding("Province") });
            view.Columns.Add(new GridViewColumn() { Header = "C.A.P.", DisplayMemberBinding = new System.Windows.Data.Binding("CAP") });
            
            view.AllowsColumnReorder = false;
            view.ColumnHeaderToolTip = "Lista comuni d'Italia";
            this.lstView.View = view;
            this.lstView.ItemsSource = Cities;
            // Remove-then-add keeps a single click handler even though this runs on every size
            // change.
            this.lstView.MouseLeftButtonUp -= this.LstView_MouseLeftButtonUp;
            this.lstView.MouseLeftButtonUp += this.LstView_MouseLeftButtonUp;

            this.CityPopUp.Child = lstView;
        }

        /// <summary>
        /// A row click replays Enter through OnKeyUp, committing the clicked row and moving focus
        /// just as the keyboard path does.
        /// </summary>
        private void LstView_MouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter);
            this.OnKeyUp(args);
        }

        /// <summary>
        /// Stores a new reference only; ItemsSource is reassigned explicitly wherever the list
        /// changes.
        /// </summary>
        private ObservableCollection<City> Cities
        {
            get { return _cities; }
            set
            {
                if (_cities != value)
                {
                    _cities = value;
                }
            }
        }
    }
}
