/*
 * Handles keyboard and mouse input for the quote page's line grid, dgQuoteLines, so a user can
 * move through a line's cells with Tab, open pickers with Space and add lines from the keyboard.
 * The preview key handler checks the key and the current cell's display index in a fixed order of
 * regions and returns from the first region that matches. Most moves set the grid's CurrentCell
 * and then focus that cell's editor in a Loaded-priority dispatcher callback. The handlers share
 * the QuoteViewModel taken from DataContext: they set its SelectedQuoteLine, add or remove
 * QuoteLine items in Selection.QuoteLines and save through App.Context.SaveChanges(). Dialogs and
 * refreshes are requested by message names sent with App.Msn.NotifyColleagues, and the payment
 * combo hands focus to the grid's first cell, creating a first line when the grid is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Fatturo.Models;
using Fatturo.ViewModel;

namespace Fatturo.View.Pages.QuotePage
{
    /// <summary>
    /// Logica di interazione per QuotePage.xaml
    /// </summary>
    public partial class QuotePage : Page
    {
        public QuotePage()
        {
            InitializeComponent();
            // usato per dare il focus al tab di creazione preventivo, altrimenti non va il down/up del numpad
            m_cDescription.Focus();
            // The grid starts without its new-item placeholder row; dgQuoteLines_LoadingRow turns
            // the placeholder back on once a real row past index 0 has loaded.
            dgQuoteLines.CanUserAddRows = false;
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
                
        }

        /// <summary>
        /// Routes keys pressed anywhere inside the line grid before the grid itself handles them.
        /// Each region tests one key and one current-cell display index and returns when it acts,
        /// so a region is reached only when no earlier region matched. Tab on display indices 5 and
        /// 8, Enter on the columns left to the control, and every other key reach the end of the
        /// method and keep the grid's default behaviour.
        /// </summary>
        private void dgQuoteLines_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            #region Invio = rows.Add

            // This is the element that actually received the key, such as the editor inside a
            // cell; a key whose source is not a UIElement skips the Enter branch.
            var originalSource = e.OriginalSource as UIElement;

            if (e.Key == Key.Return && originalSource != null)
            {
                // Enter is left to the control on the unit (4), VAT (6) and discount (9) columns,
                // so the combos and the discount cell get it. Display indices follow the XAML
                // column order: 0 image, 1 code, 2 description, 3 quantity, 4 unit, 5 price, 6
                // VAT, 7 with-invoice, 8 withholding, 9 discount, 10 subtotal. With no current cell
                // (after a line is deleted) Column is null and no index matches.
                if ((dgQuoteLines.CurrentCell.Column?.DisplayIndex == 4)
                    || (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 6)
                    || (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 9))
                {
                    // serve per andare alla cella successiva
                }
                else
                {
                    // Enter is consumed and turned into a move to the next focusable element, so
                    // the grid's own Enter handling does not run on these columns.
                    e.Handled = true;
                    originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                    // e.OriginalSource is still the element that had focus before the move, so the
                    // line of the cell being left becomes SelectedQuoteLine. Only an Image, Border
                    // or TextBox whose DataContext is a QuoteLine counts; any other element leaves
                    // the selection unchanged.
                    if (e.OriginalSource is Image)
                    {
                        var vm = DataContext as QuoteViewModel;

                        if (((Image)e.OriginalSource).DataContext is QuoteLine)
                        {
                            vm.SelectedQuoteLine = (QuoteLine)((Image)e.OriginalSource).DataContext;
                        }
                    }

                    if (e.OriginalSource is Border)
                    {
                        var vm = DataContext as QuoteViewModel;

                        if (((Border)e.OriginalSource).DataContext is QuoteLine)
                        {
                            vm.SelectedQuoteLine = (QuoteLine)((Border)e.OriginalSource).DataContext;
                        }
                    }


                    if (e.OriginalSource is TextBox)
                    {
                        var vm = DataContext as QuoteViewModel;

                        if (((TextBox)e.OriginalSource).DataContext is QuoteLine)
                        {
                            vm.SelectedQuoteLine = (QuoteLine)((TextBox)e.OriginalSource).DataContext;
                        }
                    }

                    return;
                }

            }

            #endregion

            // ------------------

            #region Click per aprire ModalImportProd ====> Tab Codice

            if (e.Key == Key.Tab)
            {
                // Tab from the first column (display index 0) goes to the code column: CurrentCell
                // is moved to column 1 of the same row, then the TextEdit inside that row's cCode
                // cell is looked up.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 0)
                {
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(GetSelectedRow(dgQuoteLines).Item, dgQuoteLines.ColumnFromDisplayIndex(1));

                    var cText = FindVisualChild<TextEdit>(cCode.GetCellContent(GetSelectedRow(dgQuoteLines)));
                    // Focus and select-all are deferred at Loaded priority, so they run after this
                    // key event has finished routing and the grid has done its own focus changes;
                    // selecting the whole text lets typing replace the old code.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        cText.Focus();
                        cText.SelectAll();
                    }));
                    
                    // Only this Tab branch and the subtotal one mark the key handled; the other
                    // Tab branches leave e.Handled as it came, and their deferred focus call lands
                    // after the grid has processed the key.
                    e.Handled = true;
                    return;
                }

            }

            // Space on the first column opens the product import for the current row.
            if (e.Key == Key.Space)
            {
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 0)
                {
                    var vm = DataContext as QuoteViewModel;
                    var addRow = false;

                    // A real line's item is a QuoteLine and becomes the selection; any other item,
                    // such as the new-item placeholder, clears SelectedQuoteLine and marks this
                    // press as adding a line.
                    if (GetSelectedRow(dgQuoteLines).Item is QuoteLine)
                    {
                        vm.SelectedQuoteLine = (QuoteLine)GetSelectedRow(dgQuoteLines).Item;
                    }
                    else
                    {
                        addRow = true;
                        vm.SelectedQuoteLine = null;
                    }

                    // Two messages go out in this order, the product import request and then the
                    // line update request; both carry only a name, so receivers rely on
                    // SelectedQuoteLine set just above.
                    App.Msn.NotifyColleagues("ViewImportProductExecute");
                    App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");

                    // CurrentCell moves to the code column of whatever row is current after the
                    // two messages have been sent.
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(GetSelectedRow(dgQuoteLines).Item, dgQuoteLines.ColumnFromDisplayIndex(1));

                    if (!addRow)
                    {
                        var cText = FindVisualChild<TextEdit>(cCode.GetCellContent(GetSelectedRow(dgQuoteLines)));
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                        {
                            cText.Focus();
                            cText.SelectAll();
                        }));
                    }
                    else
                    {
                        dgQuoteLines.UpdateLayout();
                        // With the new-item placeholder as the grid's last item, Count - 2 is the
                        // last real line: with 4 items the row at index 2 is scrolled to, selected
                        // and focused. UpdateLayout comes first so ContainerFromIndex can return a
                        // generated row.
                        dgQuoteLines.ScrollIntoView(dgQuoteLines.Items[dgQuoteLines.Items.Count - 2]);
                        dgQuoteLines.SelectedIndex = dgQuoteLines.Items.Count - 2;
                        var cRow = (DataGridRow)dgQuoteLines.ItemContainerGenerator.ContainerFromIndex(dgQuoteLines.Items.Count - 2);
                        var cFocus = dgQuoteLines.Columns[1].GetCellContent(cRow);
                        dgQuoteLines.SelectedItem = cFocus;
                        dgQuoteLines.ScrollIntoView(cFocus);
                        cRow.Focus();
                        cRow.IsSelected = true;

                        // The deferred callback looks the row up again from CurrentCell, focuses
                        // and selects its code editor, then moves focus up from cRow.
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                        {
                            var tBox = FindVisualChild<TextEdit>(cCode.GetCellContent(GetSelectedRow(dgQuoteLines)));
                            tBox.Focus();
                            tBox.SelectAll();
                            cRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                        }));
                    }

                    // The placeholder is switched on before returning on both paths, so the grid
                    // again shows a row for adding a line.
                    dgQuoteLines.CanUserAddRows = true;
                    return;
               }
            }

            #endregion

            // ------------------

            #region Click per aprire ModalImportProd ====> Tab Descrizione

            if (e.Key == Key.Tab)
            {
                // Tab from the code column (1) moves to the description column (2) and focuses its
                // cDescr editor.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 1)
                {
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(GetSelectedRow(dgQuoteLines).Item, dgQuoteLines.ColumnFromDisplayIndex(2));

                    var cText = FindVisualChild<TextEdit>(cDescr.GetCellContent(GetSelectedRow(dgQuoteLines)));
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        cText.Focus();
                        cText.SelectAll();
                    }));
                    return;
                }
            }

            #endregion

            // ------------------

            #region  Tab ====> Tab Quantità

            if (e.Key == Key.Tab)
            {
                // Tab from the description column (2) moves to the quantity column (3) and focuses
                // its cQta editor.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 2)
                {
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(GetSelectedRow(dgQuoteLines).Item, dgQuoteLines.ColumnFromDisplayIndex(3));

                    var cText = FindVisualChild<TextEdit>(cQta.GetCellContent(GetSelectedRow(dgQuoteLines)));
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        cText.Focus();
                        cText.SelectAll();
                    }));

                    return;
                }
            }

            #endregion

            // -------------------

            #region Tab ===> Tab Unità

            if (e.Key == Key.Tab)
            {
                // Tab from quantity (3) only makes the unit column (4) current; no editor is
                // focused there, since that cell holds a combo that Space opens.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 3)
                {
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(GetSelectedRow(dgQuoteLines).Item, dgQuoteLines.ColumnFromDisplayIndex(4));
                    return;
                }
            }

            #endregion

            // -------------------

            #region Space per la combobox

            if (e.Key == Key.Space)
            {
                // Space on the unit column (4) opens the drop-down of the ComboBox in that row's
                // unitySelectComboBox cell.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 4)
                {
                    var cCombo = FindVisualChild<ComboBox>(unitySelectComboBox.GetCellContent(GetSelectedRow(dgQuoteLines)));
                    cCombo.IsDropDownOpen = true;

                    return;
                }  
            }

            #endregion

            // ------------------

            #region  Tab ====> Tab Prezzo

            if (e.Key == Key.Tab)
            {
                // Tab from the unit column (4) moves to the price column (5) and focuses its
                // cPrezzoNetto editor.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 4)
                {
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(GetSelectedRow(dgQuoteLines).Item, dgQuoteLines.ColumnFromDisplayIndex(5));

                    var cText = FindVisualChild<TextEdit>(cPrezzoNetto.GetCellContent(GetSelectedRow(dgQuoteLines)));
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        cText.Focus();
                        cText.SelectAll();
                    }));

                    return;
                }
            }

            #endregion

            // -------------------

            #region Tab ===> Tab IVA

            if (e.Key == Key.Space)
            {
                // Space on the VAT column (6) opens the drop-down of the ComboBox in the row's
                // vatSelectComboBox cell, as the unit combo does.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 6)
                {
                    var cCombo = FindVisualChild<ComboBox>(vatSelectComboBox.GetCellContent(GetSelectedRow(dgQuoteLines)));
                    cCombo.IsDropDownOpen = true;

                    return;
                }
            }

            #endregion

            // --------------------

            #region Tab ===> Tab Assieme a Fattura

            if (e.Key == Key.Tab)
            {
                // Tab from VAT (6) focuses the check box in the cInsInlCheck cell without moving
                // CurrentCell; when that cell has no generated content the method returns without
                // focusing anything.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 6)
                {
                    var cQuesto = cInsInlCheck.GetCellContent(GetSelectedRow(dgQuoteLines));
                    if (cQuesto == null) return;
                    var cCheck = FindVisualChild<CheckBox>(cQuesto);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        cCheck.Focus();
                    }));
                    return;
                }
            }

            #endregion

            // --------------------

            #region Tab ===> Tab Ritenuta

            if (e.Key == Key.Tab)
            {
                // Tab from the with-invoice column (7) focuses the check box in the
                // holdingCheckBox cell, with the same guard on missing cell content.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 7)
                {
                    var cQuesto = holdingCheckBox.GetCellContent(GetSelectedRow(dgQuoteLines));
                    if (cQuesto == null) return;
                    var cCheck = FindVisualChild<CheckBox>(cQuesto);
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        cCheck.Focus();
                    }));
                    return;
                }
            }

            #endregion

            // -------------------

            #region Space per la finestra dello sconto

            if (e.Key == Key.Space)
            {
                // Space on the discount column (9) selects the row's line when its item is a
                // QuoteLine, then requests the discount view and a line update; a non-QuoteLine
                // item keeps the previous SelectedQuoteLine.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 9)
                {
                    var vm = DataContext as QuoteViewModel;

                    if (GetSelectedRow(dgQuoteLines).Item is QuoteLine)
                    {
                        vm.SelectedQuoteLine = (QuoteLine)GetSelectedRow(dgQuoteLines).Item;
                    }

                    App.Msn.NotifyColleagues("ViewDiscountExecute");
                    App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
                    
                    return;
                }
            }

            #endregion

            // ------------------

            #region Tab ===>  Tab SubTotale

            if (e.Key == Key.Tab)
            {
                // Tab from discount (9) moves to the subtotal column (10) and focuses its
                // cTotalPrice editor.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 9)
                {
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(GetSelectedRow(dgQuoteLines).Item, dgQuoteLines.ColumnFromDisplayIndex(10));

                    var cText = FindVisualChild<TextEdit>(cTotalPrice.GetCellContent(GetSelectedRow(dgQuoteLines)));
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        cText.Focus();
                        cText.SelectAll();
                    }));

                    return;
                }
            }

            #endregion

            // ------------------

            #region Tab ===> Aggiungi riga

            if (e.Key == Key.Tab)
            {
                // Tab from the subtotal column (10) takes the user to the code cell of the grid's
                // last line, adding that line first when needed.
                if (dgQuoteLines.CurrentCell.Column?.DisplayIndex == 10)
                {
                    var vm = DataContext as QuoteViewModel;

                    e.Handled = true;
                    originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                    var vmQuote = DataContext as QuoteViewModel;
                    // A new line is added and saved only when the current last line has a
                    // description, so repeated Tab on a blank last line reuses it instead of
                    // stacking empty lines.
                    if (!string.IsNullOrEmpty(vmQuote.Selection.QuoteLines[vmQuote.Selection.QuoteLines.Count - 1].Description))
                    {
                        var newQuoteLine = new QuoteLine();
                        vm.Selection.QuoteLines.Add(newQuoteLine);
                        vm.SelectedQuoteLine = newQuoteLine;
                        App.Context.SaveChanges();
                    }
                    
                    dgQuoteLines.UpdateLayout();
                    // Count - 1 is the grid's last item; UpdateLayout runs first so the grid
                    // generates the row of a line just added and ContainerFromIndex can find it.
                    dgQuoteLines.ScrollIntoView(dgQuoteLines.Items[dgQuoteLines.Items.Count - 1]);
                    dgQuoteLines.SelectedIndex = dgQuoteLines.Items.Count - 1;
                    var cRow = (DataGridRow)dgQuoteLines.ItemContainerGenerator.ContainerFromIndex(dgQuoteLines.Items.Count - 1);
                    var cFocus = dgQuoteLines.Columns[1].GetCellContent(cRow);
                    dgQuoteLines.SelectedItem = cFocus;
                    dgQuoteLines.ScrollIntoView(cFocus);
                    cRow.Focus();
                    cRow.IsSelected = true;

                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                    {
                        // When the current cell has no item, its Item prints as the unset-value
                        // text and the code editor is not looked up; focus still moves up from
                        // cRow.
                        if (dgQuoteLines.CurrentCell.Item.ToString() != "{DependencyProperty.UnsetValue}")
                        {
                            var tBox = FindVisualChild<TextEdit>(cCode.GetCellContent(GetSelectedRow(dgQuoteLines)));
                            tBox.Focus();
                            tBox.SelectAll();
                        }
                        cRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    }));
                    return;
                }
            }

            #endregion

            // -----------------

            #region Insert per il new row


            if (e.Key == Key.Insert)
            {
                // Insert adds a line only when the last line's TotalPrice is above zero, so a last
                // line at 0 adds nothing. Unlike the other regions it does not return, so it ends
                // at the line that clears e.Handled.
                var vm = DataContext as QuoteViewModel;
                if (vm.Selection.QuoteLines[vm.Selection.QuoteLines.Count - 1].TotalPrice > 0)
                {
                    var newQuoteLine = new QuoteLine();
                    vm.Selection.QuoteLines.Add(newQuoteLine);
                    vm.SelectedQuoteLine = newQuoteLine;
                    App.Context.SaveChanges();
                }
            }

            #endregion

            // Reached only when no branch returned, which includes Insert. The handled flag is
            // cleared on this path; the subtotal-column Tab branch returns with it set.
            e.Handled = false;
        }

        /// <summary>
        /// Returns the row container for the current cell's item, or null when the generator has no
        /// container for it, such as when no current cell is set or that row is not generated;
        /// callers read its Item and its cell content.
        /// </summary>
        public static DataGridRow GetSelectedRow(DataGrid grid)
        {
            return (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(grid.CurrentCell.Item);
        }

        /// <summary>
        /// Depth-first search of the visual tree below obj: each child is tested, then its own
        /// subtree is searched before the next sibling, and the first element of type T found is
        /// returned, or null when there is none. obj itself is never tested.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                    return (T)child;
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        private void dgQuoteLines_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs before the grid handles the press, so clicking the Image, a Border or a TextBlock
        /// of a row makes that row's QuoteLine the SelectedQuoteLine; any other element type leaves
        /// the selection unchanged.
        /// </summary>
        private void dgQuoteLines_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is Image)
            {
                var vm = DataContext as QuoteViewModel;

                if (((Image)e.OriginalSource).DataContext is QuoteLine)
                {
                    vm.SelectedQuoteLine = (QuoteLine)((Image)e.OriginalSource).DataContext;
                }
            }

            if (e.OriginalSource is Border)
            {
                var vm = DataContext as QuoteViewModel;

                if (((Border)e.OriginalSource).DataContext is QuoteLine)
                {
                    vm.SelectedQuoteLine = (QuoteLine)((Border)e.OriginalSource).DataContext;
                }
            }

            if (e.OriginalSource is TextBlock)
            {
                var vm = DataContext as QuoteViewModel;

                if (((TextBlock)e.OriginalSource).DataContext is QuoteLine)
                {
                    vm.SelectedQuoteLine = (QuoteLine)((TextBlock)e.OriginalSource).DataContext;
                }
            }
        }

        // ------
        // clienti
        // ------

        private void m_cCustomer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The Tag must hold an InvClient. Proceeds only when exactly one Client has its ID;
            // zero or duplicate matches show the message instead. With no client the click chooses one.
            if (m_cCustomer.Tag == null)
            {
                App.Msn.NotifyColleagues("ViewRapidAddClientForQuoteWindowExecute");
                return;
            }
            // Client.FromInvClient converts the tag; matches by ID are counted in
            // App.Context.Clients, and the same query is run again to fetch the single match.
            var cCliLink = Client.FromInvClient(m_cCustomer.Tag as InvClient);
            if (App.Context.Clients.Where(c => c.ID == cCliLink.ID).Count() == 1)
            {
                // The client view model receives the matched client and refreshes its list before
                // the customer information view is requested.
                App.m_cMainWnd.clientViewModel.Selection = App.Context.Clients.Where(c => c.ID == cCliLink.ID).First();
                App.m_cMainWnd.clientViewModel.UpdateList();
                App.Msn.NotifyColleagues("ViewCustomerInformation");
            }
            else
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Impossibile identificare univocamente il cliente");
            }
        }

        /// <summary>
        /// Commits the row being edited and ends edit mode when the grid unloads, so a value typed
        /// into a cell reaches its QuoteLine before the page goes away.
        /// </summary>
        private void DgQuoteLines_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((DataGrid)sender).CommitEdit(DataGridEditingUnit.Row, true);
        }
        /// <summary>
        /// Sceglie il cliente del preventivo.
        /// </summary>
        private void cmdClient_Click(object sender, RoutedEventArgs e)
        {
            // Sends the same message as a click on the customer field when no client is set.
            App.Msn.NotifyColleagues("ViewRapidAddClientForQuoteWindowExecute");
        }

        private void m_cMainInfoQuote_PreviewKeyDown(object sender, KeyEventArgs e)
        {
           
        }

        private void m_cmbPayments_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Picking a payment ends the header entry and moves the user into the lines: the drop-down
        /// is closed, a first QuoteLine is added and saved when the grid is empty, and the first
        /// row's first cell becomes current.
        /// </summary>
        private void m_cmbPayments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_cmbPayments.IsDropDownOpen = false;

            if (dgQuoteLines.Items.Count == 0)
            {
                var vm = DataContext as QuoteViewModel;
                var newQuoteLine = new QuoteLine();
                vm.Selection.QuoteLines.Add(newQuoteLine);
                vm.SelectedQuoteLine = newQuoteLine;

                App.Context.SaveChanges();
            }

            // Count is read again after the add; the deferred focus waits until the grid has
            // generated the row for the line just added.
            if (dgQuoteLines.Items.Count > 0)
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                {
                    dgQuoteLines.Focus();
                    dgQuoteLines.SelectedIndex = 0;
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(dgQuoteLines.Items[0], dgQuoteLines.Columns[0]);
                }));
            }
        }

        /// <summary>
        /// Every cell edit that ends, whether committed or cancelled, asks for the line information
        /// to be updated.
        /// </summary>
        private void dgQuoteLines_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
        }

        /// <summary>
        /// Each value change in an editor wired to this handler asks for a line update, and the
        /// change event is marked handled.
        /// </summary>
        private void BaseEdit_OnEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
            e.Handled = true;
        }

        /// <summary>
        /// Enter or Tab in the payment combo does what a selection change does, but always queues
        /// the focus move and marks the key handled; Space only opens the drop-down.
        /// </summary>
        private void m_cmbPayments_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {

                m_cmbPayments.IsDropDownOpen = false;

                if (dgQuoteLines.Items.Count == 0)
                {
                    var vm = DataContext as QuoteViewModel;
                    var newQuoteLine = new QuoteLine();
                    vm.Selection.QuoteLines.Add(newQuoteLine);
                    vm.SelectedQuoteLine = newQuoteLine;

                    App.Context.SaveChanges();
                }

                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, (ThreadStart)(() =>
                {
                    dgQuoteLines.Focus();
                    dgQuoteLines.SelectedIndex = 0;
                    dgQuoteLines.CurrentCell = new DataGridCellInfo(dgQuoteLines.Items[0], dgQuoteLines.Columns[0]);
                }));

                e.Handled = true;
            }

            
            if (e.Key == Key.Space)
            {
                m_cmbPayments.IsDropDownOpen = true;
            }
            
        }
        private void dgQuoteLines_CurrentCellChanged(object sender, EventArgs e)
        {
            
        }

        private void dgQuoteLines_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Turning CanUserAddRows off removes the placeholder. A placeholder that is loading is
            // swapped for a real, saved QuoteLine, so the placeholder itself is never edited. As
            // with Tab, the line is added only when the last line has a description, so the new
            // blank line's own load adds no further line.
            dgQuoteLines.CanUserAddRows = false;

            // The row index is read before the placeholder check; a placeholder row returns early
            // and never reaches the save below.
            var index = e.Row.GetIndex();
            var vm = DataContext as QuoteViewModel;

            if (e.Row.DataContext == CollectionView.NewItemPlaceholder)
            {
                if (vm.Selection.QuoteLines.Count == 0 || !string.IsNullOrEmpty(vm.Selection.QuoteLines.Last().Description))
                {
                    var newQuoteLine = new QuoteLine();
                    vm.Selection.QuoteLines.Add(newQuoteLine);
                    vm.SelectedQuoteLine = newQuoteLine;
                    App.Context.SaveChanges();
                }
                return;
            }

            // A real row past the first saves the context and switches the placeholder back on, so
            // loading rows 0, 1 and 2 of a three-line quote turns it on at row 1, while a one-line
            // quote loads only row 0 and leaves it off.
            if (index > 0)
            {
                App.Context.SaveChanges();
                dgQuoteLines.CanUserAddRows = true;
            }
        }

        /// <summary>
        /// A single click on the first column (display index 0) of a generated row finds the image
        /// in its m_cSelProd cell, selects that line and requests the product import, as Space does
        /// in the key handler; double clicks and other columns do nothing here.
        /// </summary>
        private void DgQuoteLines_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (dgQuoteLines.CurrentCell.Column != null && e.ClickCount == 1)
            {
                if (dgQuoteLines.CurrentCell.Column.DisplayIndex == 0)
                {
                    var row = GetSelectedRow(dgQuoteLines);

                    if (row != null)
                    {
                        var imageButton = FindVisualChild<Image>(m_cSelProd.GetCellContent(row));

                        if (imageButton != null)
                        {
                            var vm = DataContext as QuoteViewModel;

                            if (imageButton.DataContext is QuoteLine)
                            {
                                vm.SelectedQuoteLine = (QuoteLine)imageButton.DataContext;
                            }

                            App.Msn.NotifyColleagues("ViewImportProductExecute");

                            e.Handled = true;
                            imageButton.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The line to delete comes from the m_cSelProd cell of the current row when that cell's
        /// DataContext is a QuoteLine; otherwise the SelectedQuoteLine already set is used, and
        /// when neither gives a line the user is asked to select a row first.
        /// </summary>
        private void m_btnDeleteQuoteLine_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as QuoteViewModel;

            var selRow = GetSelectedRow(dgQuoteLines);

            if (selRow != null && m_cSelProd.GetCellContent(selRow).DataContext is QuoteLine)
            {
                vm.SelectedQuoteLine = (QuoteLine)m_cSelProd.GetCellContent(selRow).DataContext;
            }
            
            if (vm.SelectedQuoteLine == null)
            {
                DXMessageBox.Show("Seleziona prima la riga da eliminare");
                return;
            }

            var mResult = DXMessageBox.Show("Sei sicuro di voler eliminare la riga selezionata?", "Fatturo", MessageBoxButton.YesNo);

            if (mResult == MessageBoxResult.Yes)
            {
                // After a Yes the line is removed from the quote, the selection cleared and the
                // context saved, then the list and line information are refreshed; any other
                // answer changes nothing.
                vm.Selection.QuoteLines.Remove(vm.SelectedQuoteLine);
                vm.SelectedQuoteLine = null;
                App.Context.SaveChanges();
                vm.UpdateList();
                App.Msn.NotifyColleagues("UpdateQuoteLineInformationExecute");
            }
        }
    }
}
