/*
 * Text box that offers an autocomplete popup of public administrations taken from
 * App.Amministrazioni and, once an entry is chosen, exposes its administration code, ZIP code,
 * province and common through dependency properties for binding. The whole feature is gated by
 * m_bShow: until ShowPopUp(true) is called, typing does not filter, focusing does not open the
 * popup and BuildPopUp does nothing. BuildPopUp runs on every render size change, so the flag has
 * to be set before layout or BuildPopUp has to be called afterwards. Typing narrows the list in
 * OnTextChanged, arrow keys move the list selection, and Enter or a mouse click commits the
 * selected entry through OnKeyUp.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TaxCodeLibrary.Classes;

namespace Fatturo.Classes
{
    /// <summary>
    /// Controllo per le amministrazioni pubbliche d'Italia
    /// </summary>
    public class CAmministrazioneTextBox : TextBox
    {
        /// <summary>
        /// Registered without metadata, so the default value is null until something assigns it;
        /// within this class only OnTextChanged sets it.
        /// </summary>
        public static DependencyProperty SelectedCommonProperty = DependencyProperty.Register("SelectedCommon", typeof(string), typeof(CAmministrazioneTextBox));

        /// <summary>
        /// Ottiene / Imposta il nome scelto in lista
        /// </summary>
        public string SelectedCommon
        {
            get { return (string)this.GetValue(CAmministrazioneTextBox.SelectedCommonProperty); }
            set { this.SetValue(CAmministrazioneTextBox.SelectedCommonProperty, value); }
        }

        /// <summary>
        /// Holds the ZIP code of the chosen entry; it is set to empty, not null, when Enter is
        /// pressed with nothing selected or when the text matches no single description.
        /// </summary>
        public static DependencyProperty SelectedCapProperty = DependencyProperty.Register("SelectedCap", typeof(string), typeof(CAmministrazioneTextBox));

        public string SelectedCap
        {
            get { return (string)this.GetValue(CAmministrazioneTextBox.SelectedCapProperty); }
            set { this.SetValue(CAmministrazioneTextBox.SelectedCapProperty, value); }
        }

        public static DependencyProperty SelectedProvinceProperty = DependencyProperty.Register("SelectedProvince", typeof(string), typeof(CAmministrazioneTextBox));

        public string SelectedProvince
        {
            get { return this.GetValue(CAmministrazioneTextBox.SelectedProvinceProperty) as string; }
            set { this.SetValue(CAmministrazioneTextBox.SelectedProvinceProperty, value); }
        }


        /// <summary>
        /// Administration code of the chosen entry, assigned together with the ZIP code and
        /// province in both OnKeyUp and OnTextChanged.
        /// </summary>
        public static DependencyProperty SelectedAdminCodeProperty = DependencyProperty.Register("SelectedAdminCode", typeof(string), typeof(CAmministrazioneTextBox));

        public string SelectedAdminCode
        {
            get { return this.GetValue(CAmministrazioneTextBox.SelectedAdminCodeProperty) as string; }
            set { this.SetValue(CAmministrazioneTextBox.SelectedAdminCodeProperty, value); }
        }

        public static DependencyProperty HasCapProperty = DependencyProperty.Register("HasCap", typeof(bool?), typeof(CAmministrazioneTextBox));

        public bool? HasCap
        {
            get { return this.GetValue(CAmministrazioneTextBox.HasCapProperty) as bool?; }
            set { this.SetValue(CAmministrazioneTextBox.HasCapProperty, value); }
        }

        public static DependencyProperty HasProvinceProperty = DependencyProperty.Register("HasProvince", typeof(bool?), typeof(CAmministrazioneTextBox));

        public bool? HasProvince
        {
            get { return this.GetValue(CAmministrazioneTextBox.HasProvinceProperty) as bool?; }
            set { this.SetValue(CAmministrazioneTextBox.HasProvinceProperty, value); }
        }

        public static DependencyProperty FieldCapNameProperty = DependencyProperty.Register("FieldCapName", typeof(string), typeof(CAmministrazioneTextBox));

        public string FieldCapName
        {
            get { return this.GetValue(CAmministrazioneTextBox.FieldCapNameProperty) as string; }
            set { this.SetValue(CAmministrazioneTextBox.FieldCapNameProperty, value); }
        }

        public static DependencyProperty FieldProvinceNameProperty = DependencyProperty.Register("FieldProvinceName", typeof(string), typeof(CAmministrazioneTextBox));

        public string FieldProvinceName
        {
            get { return this.GetValue(CAmministrazioneTextBox.FieldProvinceNameProperty) as string; }
            set { this.SetValue(CAmministrazioneTextBox.FieldProvinceNameProperty, value); }
        }
        /// <summary>
        /// Popup visualizzazione amministrazioni pubbliche d'italia
        /// </summary>
        private Popup CityPopUp = new Popup();
        /// <summary>
        /// Lista dove verranno visualizzati le amministrazioni pubbliche
        /// </summary>
        private ListView lstView = new ListView();
        /// <summary>
        /// Currently listed subset; it starts as a copy of App.Amministrazioni and is replaced with
        /// a fresh filtered collection on each text change while m_bShow is set.
        /// </summary>
        private ObservableCollection<CAmministrazione> m_cAmministrazioniPub;
        /// <summary>
        /// Set only through ShowPopUp and false by default; in that state the list is never bound,
        /// so Enter finds no selected item, clears the selected values and just moves focus.
        /// </summary>
        private bool m_bShow = false;

        public CAmministrazioneTextBox()
        {
            // Copies the shared list into a new collection, so later filtering replaces this copy
            // and leaves App.Amministrazioni itself unchanged.
            AmministrazioniPub = new ObservableCollection<CAmministrazione>(App.Amministrazioni);
        }

        /// <summary>
        /// Moves keyboard focus to the next element in tab order. Args built by
        /// LstView_MouseLeftButtonUp carry no RoutedEvent, so only real key events are marked
        /// handled once focus has moved.
        /// </summary>
        private void MoveToNextUIElement(KeyEventArgs e)
        {
            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
            if (keyboardFocus != null && keyboardFocus.MoveFocus(tRequest))
            {
                if (e.RoutedEvent == null)
                    return;
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Up from no selection selects the first row; otherwise it steps one row back, so Up
            // on row 0 sets the index to -1 and clears the selection.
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
            // Down steps one row forward from the current index; from no selection (-1) it lands
            // on row 0.
            if (e.Key == Key.Down)
            {
                if (this.lstView.SelectedIndex == AmministrazioniPub.Count)
                {
                    this.lstView.SelectedIndex = AmministrazioniPub.Count - 1;
                }
                else
                {
                    this.lstView.SelectedIndex = this.lstView.SelectedIndex + 1;
                }
            }
            // Enter commits the highlighted entry; with nothing highlighted it clears the code,
            // ZIP code and province and still moves focus on.
            if (e.Key == Key.Enter)
            {
                if (this.lstView.SelectedItem == null)
                {
                    this.SelectedCap = string.Empty;
                    this.SelectedProvince = string.Empty;
                    this.SelectedAdminCode = string.Empty;
                    MoveToNextUIElement(e);
                    return;
                }

                this.SelectedAdminCode = (this.lstView.SelectedItem as CAmministrazione).AdministrationCode;
                this.SelectedCap = (this.lstView.SelectedItem as CAmministrazione).ZipCode;
                this.SelectedProvince = (this.lstView.SelectedItem as CAmministrazione).Prov;
                // Assigning Text raises OnTextChanged when the text differs; with m_bShow set,
                // that pass also fills SelectedCommon if the description is unique, and it clears
                // all four values if the description is shared by several entries.
                this.Text = (this.lstView.SelectedItem as CAmministrazione).Description;

                // Puts the caret after the inserted description so further typing appends to it.
                this.CaretIndex = Text.Length;
                MoveToNextUIElement(e);
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (!m_bShow)
                return;

            // Case-insensitive substring filter over the full App list rather than the previous
            // subset, so deleting characters widens the list again; an empty Text matches every
            // entry.
            AmministrazioniPub = new ObservableCollection<CAmministrazione>(App.Amministrazioni.Where(c => c.Description.ToLower().Contains(Text.ToLower())));
            // The property setter does not touch the ListView, so the new collection has to be
            // bound here.
            lstView.ItemsSource = AmministrazioniPub;

            // Looks for an exact case-insensitive description match, e.g. input "abc" matches a
            // description "ABC". Only a single match counts; zero or several send control to the
            // else branch, which clears the values.
            var tList = new ObservableCollection<CAmministrazione>(AmministrazioniPub.Where(c => c.Description.ToLower().Equals(Text.ToLower())));
            if (tList.Count == 1)
            {
                this.SelectedAdminCode = tList.First().AdministrationCode;
                this.SelectedCap = tList.First().ZipCode;
                this.SelectedProvince = tList.First().Prov;
                this.SelectedCommon = tList.First().Common;
                // Replaces the typed text with the stored casing of the description and moves the
                // caret to its end.
                this.Text = tList.First().Description;
                this.CaretIndex = Text.Length;
            }
            else
            {
                // Cleared even when Text is empty, whereas CityTextBox returns early in that case
                // and keeps its values.
                this.SelectedCap = string.Empty;
                this.SelectedProvince = string.Empty;
                this.SelectedAdminCode = string.Empty;
                this.SelectedCommon = string.Empty;
            }
        }

        /// <summary>
        /// Every layout size change rebuilds the popup's columns and closes it, because BuildPopUp
        /// resets IsOpen to false.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            BuildPopUp();
        }

        /// <summary>
        /// Closes the popup when focus leaves and resets the StaysOpen that OnGotFocus raised.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            this.CityPopUp.IsOpen = false;
            this.CityPopUp.StaysOpen = false;
        }

        /// <summary>
        /// Only records the flag; it neither builds nor opens the popup, which BuildPopUp and
        /// OnGotFocus do later when the flag is set.
        /// </summary>
        public void ShowPopUp(bool bShow)
        {
            m_bShow = bShow;
        }

        /// <summary>
        /// StaysOpen true keeps the popup open while the user clicks into the list; SelectAll lets
        /// typing replace the previous choice.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (m_bShow)
            {
                this.CityPopUp.IsOpen = true;
                this.CityPopUp.StaysOpen = true;
                this.SelectAll();
            }
        }

        /// <summary>
        /// Configures a fade-in popup 420 units high placed under the text box, with description,
        /// province and ZIP columns bound to the CAmministrazione properties.
        /// </summary>
        public void BuildPopUp()
        {
            if (!m_bShow)
                return;

            this.CityPopUp.PopupAnimation = PopupAnimation.Fade;
            this.CityPopUp.Placement = PlacementMode.Bottom;
            this.CityPopUp.PlacementTarget = this;
            this.CityPopUp.Height = 420;
            this.CityPopUp.StaysOpen = false;
            this.CityPopUp.IsOpen = false;
            this.CityPopUp.AllowsTransparency = true;

            this.lstView.SelectionMode = SelectionMode.Single;

            GridView view = new GridView();
            view.Columns.Add(new GridViewColumn() { Header = "Descrizione", DisplayMemberBinding = new System.Windows.Data.Binding("Description"), Width = 220 });
            view.Columns.Add(new GridViewColumn() { Header = "Provincia", DisplayMemberBinding = new System.Windows.Data.Binding("Prov") });
            view.Columns.Add(new GridViewColumn() { Header = "C.A.P.", DisplayMemberBinding = new System.Windows.Data.Binding("ZipCode") });

            view.AllowsColumnReorder = false;
            view.ColumnHeaderToolTip = "Lista amministrazioni pubbliche d'Italia";
            this.lstView.View = view;
            this.lstView.ItemsSource = AmministrazioniPub;
            // Unsubscribing first keeps exactly one click handler, since this method runs again on
            // every size change.
            this.lstView.MouseLeftButtonUp -= this.LstView_MouseLeftButtonUp;
            this.lstView.MouseLeftButtonUp += this.LstView_MouseLeftButtonUp;

            this.CityPopUp.Child = lstView;
        }

        /// <summary>
        /// Treats a click on a row as Enter by synthesizing a key event, so mouse and keyboard
        /// commit through the same OnKeyUp path, including the focus move.
        /// </summary>
        private void LstView_MouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Enter);
            this.OnKeyUp(args);
        }

        /// <summary>
        /// The setter only stores a different reference and raises no change notification; the list
        /// sees new collections only through the explicit ItemsSource assignments.
        /// </summary>
        private ObservableCollection<CAmministrazione> AmministrazioniPub
        {
            get { return m_cAmministrazioniPub; }
            set
            {
                if (m_cAmministrazioniPub != value)
                {
                    m_cAmministrazioniPub = value;
                }
            }
        }
    }
}
