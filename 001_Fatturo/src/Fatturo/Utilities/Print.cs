using Fatturo.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;

namespace Fatturo.Utilities
{

    /// <summary>
    /// Classe che gestisce la funzionalità di stampa.
    /// </summary>
    public class Print
    {
        private static Assembly gAssembly; // Assembly del documento
        private static Novacode.DocX gDocument; //Documento Word con all'interno i dati relativi alla fattura

        //Campi privati
        private InvoiceViewModel _InvoiceViewModel;
        private UserViewModel _UserViewModel;


        #region PrintInvoice
        /// <summary>
        /// Metodo che gestisce l'esportazione della fattura
        /// </summary>
        /// <param name="invoiceViewModel">ViewModel che implementa la thread-safe fattura</param>
        /// <param name="userViewModel">ViewModel che implementa la thread-safe autonomo</param>
        public string PrintInvoice(InvoiceViewModel invoiceViewModel, UserViewModel userViewModel)
        {
            // These fields are read by all the table builders and data helpers. They must be set
            // before CreateInvoiceFromTemplate2 runs.
            _InvoiceViewModel = invoiceViewModel;
            _UserViewModel = userViewModel;

            try
            {
                // Static fields are shared by every Print instance, so concurrent exports would
                // overwrite each other's document.
                gAssembly = Assembly.GetExecutingAssembly();

                //Carica il template della fattura, inserisce il testo all'interno e infine lo salva con un nuovo nome.

                try
                {
                    // The template is looked up beside the program. If it is not found, nothing
                    // happens and the method falls through to return null.
                    string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplateBaseFattura2.docx");
                    if (File.Exists(templatePath))
                    {
                        // CreateInvoiceFromTemplate2 is the layout actually used for export.
                        // CreateInvoiceFromTemplate is not called from here.
                        gDocument = CreateInvoiceFromTemplate2(Novacode.DocX.Load(templatePath));
                        SaveFileDialog dlg = new SaveFileDialog();
                        // The d/M/yyyy format has no leading zeros. For example, 5 March 2024
                        // becomes 5/3/2024 and then 5_3_2024 in the file name.
                        string invoiceDate = string.Format("{0:d/M/yyyy}", _InvoiceViewModel.Selection.Date);

                        dlg.Filter = "docx files (*.docx)|*.docx|All files (*.*)|*.*";

                        //Sostituisco i caratteri non ammessi nel nome del file.
                        string invoiceSerial = _InvoiceViewModel.Selection.InvoiceSerial.Replace("*", "_").Replace("|", "_").Replace(":", "_").Replace("<", "_").Replace(">", "_").Replace("?", "_");
                        // Together with the line above, this replaces every character that Windows
                        // forbids in file names with an underscore. Serials such as 12/2024 would
                        // otherwise create folders or fail.
                        invoiceSerial = invoiceSerial.Replace("/", "_").Replace("\\", "_").Replace('"', '_');
                        // The default file name is made from the document type, "_n", the
                        // sanitized serial and the date. For example: Fattura_n12_2024_5_3_2024.
                        dlg.FileName = _InvoiceViewModel.Selection.DocumentType + "_n" + invoiceSerial + "_" + invoiceDate.Replace("/", "_");

                        // Cancelling the dialog returns null, the same result as a missing
                        // template or an error. Callers cannot tell these cases apart.
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            String docDir = dlg.FileName;

                            // SaveAs writes to the path the user chose. The loaded template file
                            // itself is not changed.
                            gDocument.SaveAs(docDir);

                            // On success the method returns the full path of the saved document.
                            return docDir;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                catch (Exception ex)
                {
                    // Errors are reported to the user in a message box and are not rethrown. The
                    // method then returns null.
                    DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema." + "\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema." + "\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }
        #endregion

        #region CreateInvoiceFromTemplate
        /// <summary>
        /// Metodo che gestisce la creazione della fattura.
        /// </summary>
        /// <param name="template">Istanza della classe DocX</param>
        public Novacode.DocX CreateInvoiceFromTemplate(Novacode.DocX template)
        {
            /****************************** Prima tabella - Logo e indirizzo ***********************************/
            #region Prima tabella
            //Dichiaro un nuovo allineamento.
            template.Paragraphs.First().Alignment = Novacode.Alignment.left;

            //Dichiaro una nuova tabella a una riga e due colonne.
            Novacode.Table firstTable = template.AddTable(1, 2);
            firstTable.Design = Novacode.TableDesign.TableGrid;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(firstTable);

            //Dichiaro una nuova variabile per i bordi e setto a "nessuno" i bordi per la prima tabella.
            Novacode.Border blackBorderFirstTable = new Novacode.Border();
            blackBorderFirstTable.Tcbs = Novacode.BorderStyle.Tcbs_none;
            firstTable.SetBorder(Novacode.TableBorderType.Bottom, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.Left, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.Right, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.Top, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.InsideH, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.InsideV, blackBorderFirstTable);

            // A logo is added only when a path is set and the file exists. Otherwise the left cell
            // stays empty.
            if (_UserViewModel.MainUser.LogoName != null && System.IO.File.Exists(_UserViewModel.MainUser.LogoName))
            {
                Image logo = Image.FromFile(_UserViewModel.MainUser.LogoName);

                //Ridimensiono il logo in modo che l'altezza non superi 100.
                int logoWidth = logo.Width;
                int logoHeight = logo.Height;

                if (logoHeight > 100)
                {
                    // The height is capped at 100 and the width scaled to keep the aspect ratio.
                    // For example, a 400x200 logo becomes 200x100. The integer division truncates,
                    // so 333x150 becomes 222x100.
                    logoHeight = 100;
                    logoWidth = (logo.Width * logoHeight) / logo.Height;
                }

                Novacode.Picture logoPicture = template.AddImage(_UserViewModel.MainUser.LogoName).CreatePicture(logoHeight, logoWidth);

                firstTable.Rows[0].Cells[0].Paragraphs.First().InsertPicture(logoPicture, 0);
                firstTable.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;
            }

            Novacode.Paragraph userAddress = firstTable.Rows[0].Cells[1].Paragraphs.First();
            // The two leading line breaks push the address down, next to the logo.
            userAddress.InsertText("\n");
            userAddress.InsertText("\n");
            userAddress.InsertText(_UserViewModel.MainUser.CompanyName);
            userAddress.InsertText(" - ");
            userAddress.InsertText(_UserViewModel.MainUser.Address);
            userAddress.InsertText("\n" + _UserViewModel.MainUser.ZipCode);
            userAddress.InsertText(" - ");
            userAddress.InsertText(_UserViewModel.MainUser.City);
            userAddress.InsertText(" - ");
            userAddress.InsertText(_UserViewModel.MainUser.Province);
            userAddress.InsertText("\nPartita IVA: ");
            userAddress.InsertText(_UserViewModel.MainUser.VAT);
            firstTable.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.left;

            firstTable.AutoFit = Novacode.AutoFit.Contents;
            firstTable.Alignment = Novacode.Alignment.both;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(firstTable);
            #endregion
            /****************************** END Prima tabella - Logo e indirizzo ***********************************/

            /****************************** Seconda tabella - Spazio bianco **************************************/
            #region Seconda tabella
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table secondTable = template.AddTable(1, 1);
            // These one-cell TableNormal tables hold no data. They only make vertical gaps between
            // sections.
            secondTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(secondTable);
            template.InsertTable(secondTable);
            #endregion
            /****************************** END Seconda tabella **************************************/

            /****************************** Terza Tabella - Tipo documento N.doc del data documento*/

            #region Tabella terza
            //Recupero i dati del documento (Fattura, n°x, del dd/mm/yyyy)
            DataTable dtDati = GetDataForDocument();

            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table thirdTable = template.AddTable(1, 1);
            thirdTable.Design = Novacode.TableDesign.TableGrid;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(thirdTable);

            //Dichiaro una nuova variabile per i bordi e setto a "nessuno" i bordi per la terza tabella.
            Novacode.Border blackBorderdati = new Novacode.Border();
            blackBorderdati.Tcbs = Novacode.BorderStyle.Tcbs_none;
            thirdTable.SetBorder(Novacode.TableBorderType.Bottom, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.Left, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.Right, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.Top, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.InsideH, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.InsideV, blackBorderdati);

            //Dati "Fattura n° x del dd/mm/yyyy"
            Novacode.Paragraph docInfo = thirdTable.Rows[0].Cells[0].Paragraphs.First();
            // Indexes 0..2 are the type, the number and the formatted date from
            // GetDataForDocument.
            docInfo.InsertText(dtDati.Rows[0].ItemArray[0].ToString());
            docInfo.InsertText(" ");
            docInfo.InsertText("n°");
            docInfo.InsertText(" ");
            docInfo.InsertText(dtDati.Rows[0].ItemArray[1].ToString());
            docInfo.InsertText(" ");
            docInfo.InsertText("del");
            docInfo.InsertText(" ");
            docInfo.InsertText(dtDati.Rows[0].ItemArray[2].ToString());
            docInfo.Alignment = Novacode.Alignment.right;

            thirdTable.AutoFit = Novacode.AutoFit.Window;
            thirdTable.Alignment = Novacode.Alignment.right;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(thirdTable);
            #endregion

            /****************************** END terza tabella */

            /****************************** Quarta Tabella - spazio bianco **************************************/
            #region Quarta tabella
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table forthTable = template.AddTable(1, 1);
            forthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(forthTable);
            template.InsertTable(forthTable);
            #endregion
            /****************************** END tabella quarta - spazio bianco **************************************/

            //dati cliente
            /****************************** 5° tabella **************************************/

            #region Tabella dati cliente
            //Recupero i dati del cliente.
            DataTable dtClient = this.GetClientData();

            //Dichiaro una nuova tabella a 6 righe e quattro colonne.
            Novacode.Table fiveTable = template.AddTable(6, 4);
            fiveTable.Design = Novacode.TableDesign.TableGrid;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(fiveTable);

            //Dichiaro una nuova variabile per i bordi e setto a "nessuno" i bordi interni della tabella.
            Novacode.Border blackBorderClient = new Novacode.Border();
            blackBorderClient.Tcbs = Novacode.BorderStyle.Tcbs_none;
            // Only the inner lines are removed, so the client block keeps its outer frame.
            fiveTable.SetBorder(Novacode.TableBorderType.InsideH, blackBorderClient);
            fiveTable.SetBorder(Novacode.TableBorderType.InsideV, blackBorderClient);

            Novacode.Formatting titlesFormat = new Novacode.Formatting();
            titlesFormat.Bold = true;
            fiveTable.Rows[0].Cells[0].Paragraphs.First().InsertText("Dati cliente", false, titlesFormat);
            fiveTable.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;

            // Row 1 holds a single space, which makes a blank line under the title.
            fiveTable.Rows[1].Cells[0].Paragraphs.First().InsertText(" ", false, titlesFormat);
            fiveTable.Rows[1].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;

            //Ragione sociale
            fiveTable.Rows[2].Cells[0].Paragraphs.First().InsertText("Ragione sociale: ", false, titlesFormat);
            fiveTable.Rows[2].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[0].ToString());

            //Indirizzo
            fiveTable.Rows[3].Cells[0].Paragraphs.First().InsertText("Indirizzo: ", false, titlesFormat);
            fiveTable.Rows[3].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[1].ToString());
            fiveTable.Rows[3].Cells[2].Paragraphs.First().InsertText("CAP: ", false, titlesFormat);
            fiveTable.Rows[3].Cells[3].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[2].ToString());

            //Città
            fiveTable.Rows[4].Cells[0].Paragraphs.First().InsertText("Città: ", false, titlesFormat);
            fiveTable.Rows[4].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[3].ToString());
            fiveTable.Rows[4].Cells[2].Paragraphs.First().InsertText("Prov.: ", false, titlesFormat);
            fiveTable.Rows[4].Cells[3].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[4].ToString());

            fiveTable.Rows[5].Cells[0].Paragraphs.First().InsertText("Cod. Fiscale: ", false, titlesFormat);
            fiveTable.Rows[5].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[5].ToString());
            fiveTable.Rows[5].Cells[2].Paragraphs.First().InsertText("Partita Iva: ", false, titlesFormat);
            fiveTable.Rows[5].Cells[3].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[6].ToString());


            fiveTable.AutoFit = Novacode.AutoFit.Window;
            fiveTable.Alignment = Novacode.Alignment.both;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(fiveTable);
            #endregion
            /****************************** END 5° tabella **************************************/

            /****************************** 6° tabella  - spazio bianco*/
            #region Tabella 6
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table sixthTable = template.AddTable(1, 1);
            sixthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(sixthTable);
            template.InsertTable(sixthTable);
            #endregion
            /****************************** END 6° tabella **************************************/

            /****************************** 7° tabella - INSERIMENTO PERSONALIZZATO DATI  **************************************/
            #region Tabella dati pagamento
            //Recupero i dati riguardanti la fattura.
            DataTable dtFromDb = GetDataFromDatabase();


            //Dichiaro una nuova tabella a n+2 righe e 5 colonne (n = righe della fattura).
            Novacode.Table sevenTable = template.AddTable(dtFromDb.Rows.Count + 2, dtFromDb.Columns.Count);
            sevenTable.Design = Novacode.TableDesign.TableGrid;

            Novacode.Formatting titoloDati = new Novacode.Formatting();
            titoloDati.Bold = true;
            //Inserisco testo
            sevenTable.Rows[0].Cells[0].Paragraphs.First().InsertText("Descrizione", false, titoloDati);
            sevenTable.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.both;
            sevenTable.Rows[0].Cells[1].Paragraphs.First().InsertText("IVA %", false, titoloDati);
            sevenTable.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.center;
            sevenTable.Rows[0].Cells[2].Paragraphs.First().InsertText("Quantità", false, titoloDati);
            sevenTable.Rows[0].Cells[2].Paragraphs.First().Alignment = Novacode.Alignment.center;
            sevenTable.Rows[0].Cells[3].Paragraphs.First().InsertText("Importo unitario €", false, titoloDati);
            sevenTable.Rows[0].Cells[3].Paragraphs.First().Alignment = Novacode.Alignment.center;
            sevenTable.Rows[0].Cells[4].Paragraphs.First().InsertText("Importo €", false, titoloDati);
            sevenTable.Rows[0].Cells[4].Paragraphs.First().Alignment = Novacode.Alignment.center;

            //Inserisco i dati nelle rispettive caselle.
            for (int i = 0; i < dtFromDb.Rows.Count; i++)
            {
                // The loop counts the cells of Rows[i], but every row has the same number of cells
                // as the data has columns.
                for (int j = 0; j < sevenTable.Rows[i].Cells.Count; j++)
                {
                    var rowReference = sevenTable.Rows[i + 1].Cells[j].Paragraphs.First();
                    rowReference.InsertText(dtFromDb.Rows[i].ItemArray[j].ToString());
                    rowReference.Alignment = Novacode.Alignment.center;
                }

            }

            //La variabile totalePagamento = n+1 (ultima riga della tabella)
            int totalePagamento = dtFromDb.Rows.Count + 1;
            // The total goes into the last two columns, next to the unit price column.
            sevenTable.Rows[totalePagamento].Cells[3].Paragraphs.First().InsertText("Totale ivato €", false, titoloDati);

            var totalTable = sevenTable.Rows[totalePagamento].Cells[4].Paragraphs.First();
            // When the withholding label is visible, the shown total is Total, the amount after
            // withholding. Otherwise it is TotalDocument.
            if (_InvoiceViewModel.HoldingLabelVisibility == Visibility.Visible)
            {
                //Il totale è arrotondato a due cifre.
                decimal total = Math.Round(Convert.ToDecimal(string.Format("{0:N2}", this._InvoiceViewModel.Selection.Total)), 2);
                totalTable.InsertText(total.ToString("N2"), false, titoloDati);
            }
            else
            {
                decimal docTotal = Math.Round(Convert.ToDecimal(string.Format("{0:N2}", this._InvoiceViewModel.Selection.TotalDocument)), 2);
                totalTable.InsertText(docTotal.ToString("N2"), false, titoloDati);
            }

            sevenTable.Rows[totalePagamento].Cells[4].Paragraphs.First().Alignment = Novacode.Alignment.center;
            sevenTable.Rows[totalePagamento].Cells[4].FillColor = System.Drawing.Color.LightGoldenrodYellow;
            sevenTable.AutoFit = Novacode.AutoFit.Window;
            sevenTable.Alignment = Novacode.Alignment.both;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(sevenTable);
            #endregion
            /****************************** END 7° tabella **************************************/

            /****************************** 8° tabella  - spazio bianco **************************************/
            #region Tabella 8
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table eighthTable = template.AddTable(1, 1);
            eighthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(eighthTable);
            template.InsertTable(eighthTable);
            #endregion
            /****************************** END 8° tabella **************************************/

            /****************************** 9° tabella - IVA PERSONALIZZATA **************************************/
            #region Tabella Iva
            //Recupero i dati riguardanti l'IVA.
            DataTable dtIva = GetDataForIva();

            //Dichiaro una nuova tabella a n+1 righe e 3 colonne (n = righe della fattura).
            Novacode.Table ninthTable = template.AddTable(dtIva.Rows.Count + 1, dtIva.Columns.Count);
            ninthTable.Design = Novacode.TableDesign.TableGrid;

            Novacode.Formatting titoloIva = new Novacode.Formatting();
            titoloIva.Bold = true;
            //Inserisco testo
            ninthTable.Rows[0].Cells[0].Paragraphs.First().InsertText("IVA %", false, titoloIva);
            ninthTable.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.center;
            ninthTable.Rows[0].Cells[1].Paragraphs.First().InsertText("Imposta IVA €", false, titoloIva);
            ninthTable.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.center;
            ninthTable.Rows[0].Cells[2].Paragraphs.First().InsertText("Imponibile €", false, titoloIva);
            ninthTable.Rows[0].Cells[2].Paragraphs.First().Alignment = Novacode.Alignment.center;

            //Inserisco i dati nelle rispettive caselle.
            for (int i = 1; i < ninthTable.RowCount; i++)
            {
                for (int j = 0; j < ninthTable.Rows[i].Cells.Count; j++)
                {
                    var rowReference = ninthTable.Rows[i].Cells[j].Paragraphs.First();
                    // Table row i takes data row i-1, because row 0 is the header.
                    rowReference.InsertText(dtIva.Rows[i - 1].ItemArray[j].ToString());
                    rowReference.Alignment = Novacode.Alignment.center;
                }
            }
            ninthTable.AutoFit = Novacode.AutoFit.Window;
            ninthTable.Alignment = Novacode.Alignment.both;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(ninthTable);
            #endregion
            /****************************** END 9° tabella **************************************/

            /****************************** 10° tabella - spazio bianco **************************************/
            #region Tabella 10
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table tenthTable = template.AddTable(1, 1);
            tenthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(tenthTable);
            template.InsertTable(tenthTable);
            #endregion
            /****************************** END 10° tabella **************************************/

            /****************************** 11° tabella - Se ci sono spese, le mostra **************************************/
            #region tabella spese

            if (_InvoiceViewModel.Selection.ExpensesAmount != 0)
            {
                //Recupero i dati riguardanti le spese.
                DataTable spese = GetDataForExpenses();

                //Dichiaro una nuova tabella a 2 righe (intestazione e spese).
                Novacode.Table tableExpenses = template.AddTable(spese.Rows.Count + 1, spese.Columns.Count);

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(tableExpenses);
                Novacode.Formatting titoloSpese = new Novacode.Formatting();
                titoloSpese.Bold = true;
                //Inserisco testo
                tableExpenses.Rows[0].Cells[0].Paragraphs.First().InsertText("Spese", false, titoloSpese);
                tableExpenses.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.center;
                if (_InvoiceViewModel.Selection.VATOnExpenses != null && _InvoiceViewModel.Selection.VATOnExpenses.Code != "Nessuna")
                {
                    tableExpenses.Rows[0].Cells[1].Paragraphs.First().InsertText("IVA %", false, titoloSpese);
                    tableExpenses.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.center;
                    tableExpenses.Rows[0].Cells[2].Paragraphs.First().InsertText("Importo €", false, titoloSpese);
                    tableExpenses.Rows[0].Cells[2].Paragraphs.First().Alignment = Novacode.Alignment.center;
                }
                else
                {
                    tableExpenses.Rows[0].Cells[1].Paragraphs.First().InsertText("Importo €", false, titoloSpese);
                    tableExpenses.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.center;
                }

                //Inserisco i dati nelle rispettive caselle.
                for (int i = 0; i < tableExpenses.Rows[1].Cells.Count; i++)
                {
                    var rowReference = tableExpenses.Rows[1].Cells[i].Paragraphs.First();
                    rowReference.InsertText(spese.Rows[0].ItemArray[i].ToString());
                    rowReference.Alignment = Novacode.Alignment.center;
                }

                tableExpenses.AutoFit = Novacode.AutoFit.Window;
                tableExpenses.Alignment = Novacode.Alignment.both;

                //Inserisco la tabella all'interno del documento
                template.InsertTable(tableExpenses);

                //Dichiaro una nuova tabella a una riga e una colonna.
                Novacode.Table tableExpenses2 = template.AddTable(1, 1);
                tableExpenses2.Design = Novacode.TableDesign.TableNormal;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(tableExpenses2);
                template.InsertTable(tableExpenses2);
            }
            #endregion

            /****************************** END 11° tabella **************************************/

            /****************************** 12° tabella - Cassa previdenziale **************************************/

            //Controlla se è stato checkato, quindi se la cassa previdenziale andrà inserita.
            #region Tabella cassa prev.
            if (_InvoiceViewModel.Selection.Insurance)
            {
                //Recupero i dati riguardanti la cassa previdenziale.
                DataTable tipoCassa = GetInsuranceData();


                //Dichiaro una nuova tabella a 2 righe (intestazione e cassa) e 3 colonne.
                Novacode.Table table5 = template.AddTable(tipoCassa.Rows.Count + 1, tipoCassa.Columns.Count);
                table5.Design = Novacode.TableDesign.TableGrid;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(table5);
                Novacode.Formatting titoloCassa = new Novacode.Formatting();
                titoloCassa.Bold = true;
                //Inserisco testo
                table5.Rows[0].Cells[0].Paragraphs.First().InsertText("Tipo Cassa", false, titoloCassa);
                table5.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.center;
                table5.Rows[0].Cells[1].Paragraphs.First().InsertText("Aliquota %", false, titoloCassa);
                table5.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.center;
                table5.Rows[0].Cells[2].Paragraphs.First().InsertText("Importo €", false, titoloCassa);
                table5.Rows[0].Cells[2].Paragraphs.First().Alignment = Novacode.Alignment.center;

                //Inserisco i dati nelle rispettive caselle.
                for (int i = 0; i < table5.Rows[1].Cells.Count; i++)
                {
                    var rowReference = table5.Rows[1].Cells[i].Paragraphs.First();
                    rowReference.InsertText(tipoCassa.Rows[0].ItemArray[i].ToString());
                    rowReference.Alignment = Novacode.Alignment.center;
                }

                table5.AutoFit = Novacode.AutoFit.Window;
                table5.Alignment = Novacode.Alignment.both;

                //Inserisco la tabella all'interno del documento
                template.InsertTable(table5);

                //Dichiaro una nuova tabella a una riga e una colonna.
                Novacode.Table table51 = template.AddTable(1, 1);
                table51.Design = Novacode.TableDesign.TableNormal;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(table51);
                template.InsertTable(table51);
            }
            #endregion
            /****************************** END 12° tabella **************************************/

            /****************************** 13° tabella - Ritenuta **************************************/

            //Controlla se è stato checkato, quindi se la ritenuta d'acconto andrà inserita.
            #region Tabella ritenuta
            if (_InvoiceViewModel.Selection.Holding)
            {
                //Recupero i dati riguardanti la ritenuta d'acconto.
                DataTable ritenuta = GetHoldingData();

                //Dichiaro una nuova tabella a 2 righe (intestazione e ritenuta) e 3 colonne.
                Novacode.Table table6 = template.AddTable(ritenuta.Rows.Count + 1, ritenuta.Columns.Count);
                table6.Design = Novacode.TableDesign.TableGrid;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(table6);
                Novacode.Formatting titoloRitenuta = new Novacode.Formatting();
                titoloRitenuta.Bold = true;
                //Inserisco testo
                table6.Rows[0].Cells[0].Paragraphs.First().InsertText("Ritenuta", false, titoloRitenuta);
                table6.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.center;
                table6.Rows[0].Cells[1].Paragraphs.First().InsertText("Aliquota %", false, titoloRitenuta);
                table6.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.center;
                table6.Rows[0].Cells[2].Paragraphs.First().InsertText("Importo €", false, titoloRitenuta);
                table6.Rows[0].Cells[2].Paragraphs.First().Alignment = Novacode.Alignment.center;

                //Inserisco i dati nelle rispettive caselle.
                for (int i = 0; i < table6.Rows[1].Cells.Count; i++)
                {
                    var rowReference = table6.Rows[1].Cells[i].Paragraphs.First();
                    rowReference.InsertText(ritenuta.Rows[0].ItemArray[i].ToString());
                    rowReference.Alignment = Novacode.Alignment.center;
                }

                table6.AutoFit = Novacode.AutoFit.Window;
                table6.Alignment = Novacode.Alignment.both;

                //Inserisco la tabella all'interno del documento
                template.InsertTable(table6);

                //Dichiaro una nuova tabella a una riga e una colonna.
                Novacode.Table table61 = template.AddTable(1, 1);
                table61.Design = Novacode.TableDesign.TableNormal;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(table61);
                template.InsertTable(table61);

            }
            #endregion
            /****************************** END 13° tabella **************************************/

            return template;
        }
        #endregion

        public Novacode.DocX CreateInvoiceFromTemplate2(Novacode.DocX template)
        {
            /****************************** Prima tabella - Logo e indirizzo ***********************************/
            #region Prima tabella
            //Dichiaro una nuova tabella a una riga e due colonne.
            Novacode.Table firstTable = template.AddTable(1, 2);
            firstTable.Design = Novacode.TableDesign.TableGrid;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(firstTable);

            //Dichiaro una nuova variabile per i bordi e setto a "nessuno" i bordi per la prima tabella.
            Novacode.Border blackBorderFirstTable = new Novacode.Border();
            blackBorderFirstTable.Tcbs = Novacode.BorderStyle.Tcbs_none;
            firstTable.SetBorder(Novacode.TableBorderType.Bottom, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.Left, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.Right, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.Top, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.InsideH, blackBorderFirstTable);
            firstTable.SetBorder(Novacode.TableBorderType.InsideV, blackBorderFirstTable);

            if (_UserViewModel.MainUser.LogoName != null && System.IO.File.Exists(_UserViewModel.MainUser.LogoName))
            {
                Image img = Image.FromFile(_UserViewModel.MainUser.LogoName);

                //Dichiaro 2 variabili che verranno inserite all'interno del costruttore della CreatePicture. Questo servirà per ridimensionare in 
                //modo dinamico qualsiasi logo caricato dall'utente.
                int widthnew = img.Width;
                int heightnew = img.Height;

                //Se l'altezza è superiore a 100, restringo le dimensioni.
                if (heightnew > 100)
                {
                    heightnew = 100;
                    widthnew = (img.Width * heightnew) / img.Height;
                }
                img.Dispose();

                Novacode.Picture p = template.AddImage(_UserViewModel.MainUser.LogoName).CreatePicture(heightnew, widthnew);

                firstTable.Rows[0].Cells[0].Paragraphs.First().InsertPicture(p, 0);
                firstTable.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;
            }

            Novacode.Paragraph insertAddress = firstTable.Rows[0].Cells[1].Paragraphs.First();
            insertAddress.InsertText(_UserViewModel.MainUser.CompanyName);
            insertAddress.InsertText(" \n");
            insertAddress.InsertText(_UserViewModel.MainUser.Address);
            insertAddress.InsertText(" - " + _UserViewModel.MainUser.ZipCode);
            insertAddress.InsertText(" - ");
            insertAddress.InsertText(_UserViewModel.MainUser.City);
            insertAddress.InsertText(" - ");
            insertAddress.InsertText(_UserViewModel.MainUser.Province);

            // The contact line is added only if at least one of phone, mobile or email is present.
            // This avoids an empty line.
            if (!string.IsNullOrEmpty(_UserViewModel.MainUser.Phone) || !string.IsNullOrEmpty(_UserViewModel.MainUser.Mobile) || !string.IsNullOrEmpty(_UserViewModel.MainUser.E_mail))
            {
                insertAddress.InsertText("\n");

                // The phone takes priority over the mobile, so at most one number is printed under
                // the "Telefono" label.
                if (!string.IsNullOrEmpty(_UserViewModel.MainUser.Phone))
                {
                    insertAddress.InsertText("Telefono: ");
                    insertAddress.InsertText(_UserViewModel.MainUser.Phone);
                    insertAddress.InsertText(" - ");
                }
                else if (!string.IsNullOrEmpty(_UserViewModel.MainUser.Mobile))
                {
                    insertAddress.InsertText("Telefono: ");
                    insertAddress.InsertText(_UserViewModel.MainUser.Mobile);
                    insertAddress.InsertText(" - ");
                }

                if (!string.IsNullOrEmpty(_UserViewModel.MainUser.E_mail))
                {
                    insertAddress.InsertText("Email: ");
                    insertAddress.InsertText(_UserViewModel.MainUser.E_mail);
                }
            }

            // When there is no VAT number, the tax code is printed in its place. Exactly one of
            // the two always appears.
            if (!string.IsNullOrEmpty(_UserViewModel.MainUser.VAT))
            {
                insertAddress.InsertText("\nPartita IVA: ");
                insertAddress.InsertText(_UserViewModel.MainUser.VAT);
            }
            else
            {
                insertAddress.InsertText("\nCodice fiscale: ");
                insertAddress.InsertText(_UserViewModel.MainUser.TaxCode);
            }


            // The IBAN label is always printed, even when the IBAN is empty.
            insertAddress.InsertText("\nCodice IBAN: ");
            insertAddress.InsertText(_UserViewModel.MainUser.IBAN);
            firstTable.Rows[0].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.left;

            firstTable.AutoFit = Novacode.AutoFit.Contents;
            firstTable.Alignment = Novacode.Alignment.both;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(firstTable);
            #endregion
            /****************************** END Prima tabella - Logo e indirizzo ***********************************/

            /****************************** Seconda tabella - Spazio bianco **************************************/
            #region Seconda tabella
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table secondTable = template.AddTable(1, 1);
            secondTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(secondTable);
            template.InsertTable(secondTable);
            #endregion
            /****************************** END Seconda tabella **************************************/

            /****************************** Terza Tabella - Tipo documento N.doc del data documento*/

            #region Tabella terza
            //Recupero i dati del documento (Fattura, n°x, del dd/mm/yyyy)
            DataTable dtDati = GetDataForDocument();

            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table thirdTable = template.AddTable(1, 1);
            thirdTable.Design = Novacode.TableDesign.TableGrid;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(thirdTable);

            //Dichiaro una nuova variabile per i bordi e setto a "nessuno" i bordi per la terza tabella.
            Novacode.Border blackBorderdati = new Novacode.Border();
            blackBorderdati.Tcbs = Novacode.BorderStyle.Tcbs_none;
            thirdTable.SetBorder(Novacode.TableBorderType.Bottom, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.Left, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.Right, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.Top, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.InsideH, blackBorderdati);
            thirdTable.SetBorder(Novacode.TableBorderType.InsideV, blackBorderdati);

            //Dati "Fattura n° x del dd/mm/yyyy"
            Novacode.Paragraph docInfo = thirdTable.Rows[0].Cells[0].Paragraphs.First();
            docInfo.InsertText(dtDati.Rows[0].ItemArray[0].ToString());
            docInfo.InsertText(" ");
            docInfo.InsertText("n°");
            docInfo.InsertText(" ");
            docInfo.InsertText(dtDati.Rows[0].ItemArray[1].ToString());
            docInfo.InsertText(" ");
            docInfo.InsertText("del");
            docInfo.InsertText(" ");
            docInfo.InsertText(dtDati.Rows[0].ItemArray[2].ToString());
            docInfo.Alignment = Novacode.Alignment.right;

            thirdTable.AutoFit = Novacode.AutoFit.Window;
            thirdTable.Alignment = Novacode.Alignment.right;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(thirdTable);
            #endregion

            /****************************** END terza tabella */

            /****************************** Quarta Tabella - spazio bianco **************************************/
            #region Quarta tabella
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table forthTable = template.AddTable(1, 1);
            forthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(forthTable);
            template.InsertTable(forthTable);
            #endregion
            /****************************** END tabella quarta - spazio bianco **************************************/

            /****************************** 5° tabella **************************************/

            #region Tabella dati cliente
            //Recupero i dati del cliente.
            DataTable dtClient = this.GetClientData();

            //Dichiaro una nuova tabella a 8 righe e quattro colonne.
            Novacode.Table fiveTable = template.AddTable(8, 4);
            fiveTable.Design = Novacode.TableDesign.TableGrid;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(fiveTable);

            //Dichiaro una nuova variabile per i bordi e setto a "nessuno" i bordi interni della tabella.
            Novacode.Border blackBorderClient = new Novacode.Border();
            blackBorderClient.Tcbs = Novacode.BorderStyle.Tcbs_none;
            fiveTable.SetBorder(Novacode.TableBorderType.InsideH, blackBorderClient);
            fiveTable.SetBorder(Novacode.TableBorderType.InsideV, blackBorderClient);

            // Every row gets the same widths so the columns line up. The 400-wide column holds the
            // client values.
            int rows = fiveTable.RowCount;
            for (int Row = 0; Row < rows; Row++)
            {
                fiveTable.Rows[Row].Cells[0].Width = 150;
                fiveTable.Rows[Row].Cells[1].Width = 400;
                fiveTable.Rows[Row].Cells[2].Width = 50;
                fiveTable.Rows[Row].Cells[3].Width = 50;
            }
                Novacode.Formatting titlesFormat = new Novacode.Formatting();
            titlesFormat.Bold = true;
            fiveTable.Rows[0].Cells[0].Paragraphs.First().InsertText("Dati cliente", false, titlesFormat);
            fiveTable.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;

            fiveTable.Rows[1].Cells[0].Paragraphs.First().InsertText(" ", false, titlesFormat);
            fiveTable.Rows[1].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;

            //Ragione sociale
            fiveTable.Rows[2].Cells[0].Paragraphs.First().InsertText("Ragione sociale: ", false, titlesFormat);
            fiveTable.Rows[2].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[0].ToString());

            //Indirizzo
            fiveTable.Rows[3].Cells[0].Paragraphs.First().InsertText("Indirizzo: ", false, titlesFormat);
            fiveTable.Rows[3].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[1].ToString());
            fiveTable.Rows[3].Cells[2].Paragraphs.First().InsertText("CAP: ", false, titlesFormat);
            fiveTable.Rows[3].Cells[3].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[2].ToString());

            //Città
            fiveTable.Rows[4].Cells[0].Paragraphs.First().InsertText("Città: ", false, titlesFormat);
            fiveTable.Rows[4].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[3].ToString());
            fiveTable.Rows[4].Cells[2].Paragraphs.First().InsertText("Prov.: ", false, titlesFormat);
            fiveTable.Rows[4].Cells[3].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[4].ToString());

            fiveTable.Rows[5].Cells[0].Paragraphs.First().InsertText("Cod. Fiscale: ", false, titlesFormat);
            fiveTable.Rows[5].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[5].ToString());

            fiveTable.Rows[6].Cells[0].Paragraphs.First().InsertText("Partita Iva: ", false, titlesFormat);
            fiveTable.Rows[6].Cells[1].Paragraphs.First().InsertText(dtClient.Rows[0].ItemArray[6].ToString());
            // Row 7 is left as blank padding under the client data.
            fiveTable.Rows[7].Cells[0].Paragraphs.First().InsertText("");
            fiveTable.Rows[7].Cells[1].Paragraphs.First().InsertText("");


            fiveTable.Alignment = Novacode.Alignment.left;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(fiveTable);
            #endregion
            /****************************** END 5° tabella **************************************/
            /****************************** 6° tabella  - spazio bianco*/
            #region Tabella 6
            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table sixthTable = template.AddTable(1, 1);
            sixthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(sixthTable);
            template.InsertTable(sixthTable);
            #endregion
            /****************************** END 6° tabella **************************************/

            #region Tabella dati pagamento
            //Recupero i dati riguardanti la fattura.
            DataTable dtFromDb = GetDataFromDatabase();


            //Dichiaro una nuova tabella di intestazione a 3 righe e 5 colonne.

            Novacode.Table sevenTable = template.AddTable(3, dtFromDb.Columns.Count);
            sevenTable.Design = Novacode.TableDesign.TableGrid;        


            //-----Dimensioni colonne-----
            for (int i = 0; i < 3; i++)
            {
                sevenTable.Rows[i].Cells[0].Width = 235;
                sevenTable.Rows[i].Cells[1].Width = 70;
                sevenTable.Rows[i].Cells[2].Width = 75;
                sevenTable.Rows[i].Cells[3].Width = 115;
                sevenTable.Rows[i].Cells[4].Width = 145;
            }

            // Rows 0 and 2 are thin spacers, so the header text sits in row 1.
            sevenTable.Rows[0].Height = 5;
            sevenTable.Rows[2].Height = 5;

            Novacode.Border blackBorderData = new Novacode.Border();
            blackBorderData.Tcbs = Novacode.BorderStyle.Tcbs_none;
            // Only the inner horizontal lines are removed. The outer frame and the vertical lines
            // are kept, so the header looks like a boxed row.
            sevenTable.SetBorder(Novacode.TableBorderType.InsideH, blackBorderData);

            Novacode.Formatting titoloDati = new Novacode.Formatting();
            
            titoloDati.Bold = true;
            titoloDati.Size = 10;
            //Inserisco testo
            sevenTable.Rows[1].Cells[0].Paragraphs.First().InsertText("Descrizione", false, titoloDati);
            sevenTable.Rows[1].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;
            sevenTable.Rows[1].Cells[1].Paragraphs.First().InsertText("IVA %", false, titoloDati);
            sevenTable.Rows[1].Cells[1].Paragraphs.First().Alignment = Novacode.Alignment.center;
            sevenTable.Rows[1].Cells[2].Paragraphs.First().InsertText("Quantità", false, titoloDati);
            sevenTable.Rows[1].Cells[2].Paragraphs.First().Alignment = Novacode.Alignment.right;
            sevenTable.Rows[1].Cells[3].Paragraphs.First().InsertText("Importo unit. €", false, titoloDati);
            sevenTable.Rows[1].Cells[3].Paragraphs.First().Alignment = Novacode.Alignment.right;
            sevenTable.Rows[1].Cells[4].Paragraphs.First().InsertText("Importo €", false, titoloDati);
            sevenTable.Rows[1].Cells[4].Paragraphs.First().Alignment = Novacode.Alignment.right;
            sevenTable.Alignment = Novacode.Alignment.center;

            template.InsertTable(sevenTable);

            #endregion

            #region 7°tabella - INSERIMENTO PERSONALIZZATO DATI

            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table eighthTable = template.AddTable(1, 1);
            eighthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(eighthTable);
            // This 1-high table separates the header from the line rows. Without it, the two
            // tables would merge into one table in the document.
            eighthTable.Rows[0].Height = 1;
            template.InsertTable(eighthTable);            

            int Id;
            // The row count of the lines table depends on the code of the first invoice line only.
            // Code "MIN" gives 9 rows and any other code gives 10. Row 0 is a blank spacer, so the
            // table grows when the invoice has more than 8 or 9 lines, as the fill loop below
            // indexes Rows[i] up to the line count.
            if (_InvoiceViewModel.Selection.InvoiceLines.FirstOrDefault()?.VAT?.Code == "MIN")
            {
                Id = 9;
            }
            else
            {
                Id = 10;
            }
            Id = Math.Max(Id, dtFromDb.Rows.Count + 1);

            Novacode.Table nineTable = template.AddTable(Id, dtFromDb.Columns.Count);
            nineTable.Design = Novacode.TableDesign.TableGrid;

            //Dichiaro una nuova variabile per i bordi e setto a "nessuno" il bordo superiore e i bordi interni orizzontali.
            Novacode.Border noDataBorder = new Novacode.Border();
            noDataBorder.Tcbs = Novacode.BorderStyle.Tcbs_none;
            // The top border is removed so the lines table joins the header table above without a
            // double line.
            nineTable.SetBorder(Novacode.TableBorderType.Top, noDataBorder);
            nineTable.SetBorder(Novacode.TableBorderType.InsideH, noDataBorder);

            Novacode.Formatting noData = new Novacode.Formatting();
            noData.Size = 10;

            for (int i = 0; i < Id ; i++)
            {
                nineTable.Rows[i].Cells[0].Width = 235;
                nineTable.Rows[i].Cells[1].Width = 70;
                nineTable.Rows[i].Cells[2].Width = 75;
                nineTable.Rows[i].Cells[3].Width = 115;
                nineTable.Rows[i].Cells[4].Width = 145;
            }
            
            // Row 0 is a blank spacer. The invoice lines start at row 1.
            nineTable.Rows[0].Height = 10;
            //Inserisco i dati nelle rispettive caselle.
            for (int i = 0; i < nineTable.Rows[0].Cells.Count; i++)
            {
                nineTable.Rows[0].Cells[i].Paragraphs.First().InsertText(" ", false, noData);
            }

            // Line i-1 of the data goes into table row i, because of the spacer in row 0.
            for (int i = 1; i <= dtFromDb.Rows.Count; i++)
            {
                for (int j = 0; j < nineTable.Rows[i].Cells.Count; j++)
                {
                    var rowReference = nineTable.Rows[i].Cells[j].Paragraphs.First();
                    rowReference.InsertText(dtFromDb.Rows[i - 1].ItemArray[j].ToString(), false, noData);

                    // The description is left-aligned, the VAT rate centred, and the numeric
                    // columns right-aligned.
                    if (j == 0)
                    {
                        rowReference.Alignment = Novacode.Alignment.left;
                    }
                    else
                    {
                        if (j == 1)
                        {
                            rowReference.Alignment = Novacode.Alignment.center;
                        }
                        else
                        {
                            rowReference.Alignment = Novacode.Alignment.right;
                        }                        
                    }
                }
            }

            nineTable.Alignment = Novacode.Alignment.center;
            
            //Inserisco la tabella all'interno del documento
            template.InsertTable(nineTable);

            //Dichiaro una nuova tabella a una riga e una colonna.
            Novacode.Table tenthTable = template.AddTable(1, 1);
            tenthTable.Design = Novacode.TableDesign.TableNormal;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(tenthTable);
            template.InsertTable(tenthTable);
            #endregion
            /****************************** END 7° tabella **************************************/

            #region Tabella riepilogo

            //Recupero i dati riguardanti la fattura.
            DataTable dtSummary = GetSummaryData();

            //Dichiaro una nuova tabella.
            Novacode.Table summaryTable = template.AddTable(dtSummary.Rows.Count, 3);
            summaryTable.Design = Novacode.TableDesign.TableGrid;

            //Inserisco la tabella all'interno del documento
            template.Tables.Add(summaryTable);

            Novacode.Formatting testo = new Novacode.Formatting();
            testo.Size = 11;
            Novacode.Formatting testo1 = new Novacode.Formatting();
            testo1.Bold = true;
            //Inserisco i dati nelle rispettive caselle.
            
            for (int i = 0; i < dtSummary.Rows.Count; i++)
            {
                for (int j = 0; j < summaryTable.Rows[0].Cells.Count; j++)
                {
                    var rowReference = summaryTable.Rows[i].Cells[j].Paragraphs.First();
                    // Bold is chosen by matching the exact label text produced in GetSummaryData.
                    // If those labels are renamed there, the totals lose their bold without any
                    // error.
                    if (dtSummary.Rows[i].ItemArray[0].ToString() == "Totale:" || dtSummary.Rows[i].ItemArray[0].ToString() == "Totale dovuto:")
                    {
                        rowReference.InsertText(dtSummary.Rows[i].ItemArray[j].ToString(), false, testo1);
                    }
                    else
                    {
                        rowReference.InsertText(dtSummary.Rows[i].ItemArray[j].ToString(), false, testo);
                    }

                    if (j == 0)
                    {
                        rowReference.Alignment = Novacode.Alignment.left;
                    }
                    else
                    {
                        rowReference.Alignment = Novacode.Alignment.right;
                    }
                }
            }
            

            for (int i = 0; i < dtSummary.Rows.Count; i++)
            {
                summaryTable.Rows[i].Cells[0].Width = 250;
                // The narrow middle column holds only the euro sign.
                summaryTable.Rows[i].Cells[1].Width = 10;
                summaryTable.Rows[i].Cells[2].Width = 125;
                // Rows with an empty label are the spacers added in GetSummaryData. The first
                // spacer is 12 high and later spacers are 8, so the gap above the summary is
                // slightly larger than the gaps between groups.
                if (dtSummary.Rows[i].ItemArray[0].ToString() != "")
                {
                    summaryTable.Rows[i].Height = 20;
                }
                else
                {
                    if (i != 0)
                    {
                        summaryTable.Rows[i].Height = 8;
                    }
                    else
                    {
                        summaryTable.Rows[i].Height = 12;
                    }
                }
            }

            Novacode.Border borderSummary = new Novacode.Border();
            borderSummary.Tcbs = Novacode.BorderStyle.Tcbs_none;
            // Only the inner lines are removed, so the summary keeps its outer frame.
            summaryTable.SetBorder(Novacode.TableBorderType.InsideH, borderSummary);
            summaryTable.SetBorder(Novacode.TableBorderType.InsideV, borderSummary);
            summaryTable.Alignment = Novacode.Alignment.right;

            //Inserisco la tabella all'interno del documento
            template.InsertTable(summaryTable);

            #endregion

            // The check is case-insensitive here, while the "MIN" check above matches exactly and
            // case-sensitively. Only the first line's VAT code decides which legal note is added.
            // A code that matches neither "minimi" nor "forfettario2015" gets no note at all.
            if (_InvoiceViewModel.Selection.InvoiceLines.FirstOrDefault()?.VAT?.Code.ToLower() == "minimi")
            {
                //Dichiaro una nuova tabella a una riga e una colonna.
                Novacode.Table nineTableZero = template.AddTable(1, 1);
                nineTableZero.Design = Novacode.TableDesign.TableNormal;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(nineTableZero);
                template.InsertTable(nineTableZero);

                Novacode.Table nineTableMinimi;
                // The stamp-duty note needs a second row only when the document total is at least
                // 77.47. For example, 77.47 gets the second row and 77.46 does not. The same
                // comparison is repeated below to fill that row, so both checks must stay
                // identical or Rows[1] will not exist.
                if (_InvoiceViewModel.Selection.TotalDocument >= Convert.ToDecimal(77.47))
                {
                    nineTableMinimi = template.AddTable(2, 1);
                }
                else
                {
                    nineTableMinimi = template.AddTable(1, 1);
                }

                nineTableMinimi.Design = Novacode.TableDesign.TableGrid;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(nineTableMinimi);

                //Setto a "nessuno" i bordi della tabella, escluso quello superiore.
                nineTableMinimi.Rows[0].Cells[0].Width = 650;
                // This reuses the no-border object built for the header table. The top border is
                // left out on purpose, so a line still separates the note from the summary.
                nineTableMinimi.SetBorder(Novacode.TableBorderType.Bottom, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.Left, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.Right, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.InsideH, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.InsideV, blackBorderFirstTable);

                // This is the legal note for the "minimi" regime.
                nineTableMinimi.Rows[0].Cells[0].Paragraphs.First().InsertText("Operazione effettuata ai sensi dell’articolo 1, commi da 54 a 89, della Legge n. 190/2014 così come modificato dalla Legge numero 208/2015. Si richiede la non applicazione della ritenuta alla fonte a titolo d’acconto ai sensi dell’articolo 1 comma 67 della Legge numero 190/2014.", false, testo);
                nineTableMinimi.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;
                nineTableMinimi.Alignment = Novacode.Alignment.left;

                if (_InvoiceViewModel.Selection.TotalDocument >= Convert.ToDecimal(77.47))
                {
                    nineTableMinimi.Rows[1].Cells[0].Width = 650;
                    // This row is filled only when the two-row table was created by the same check
                    // above.
                    nineTableMinimi.Rows[1].Cells[0].Paragraphs.First().InsertText("Imposta di bollo da 2 euro assolta sull’originale per importi maggiori di 77,47 euro.", false, testo);
                    nineTableMinimi.Rows[1].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;
                }

                template.InsertTable(nineTableMinimi);
            }

            if (_InvoiceViewModel.Selection.InvoiceLines.FirstOrDefault()?.VAT?.Code.ToLower() == "forfettario2015")
            {
                //Dichiaro una nuova tabella a una riga e una colonna.
                Novacode.Table nineTableZero = template.AddTable(1, 1);
                nineTableZero.Design = Novacode.TableDesign.TableNormal;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(nineTableZero);
                template.InsertTable(nineTableZero);

                Novacode.Table nineTableMinimi;
                if (_InvoiceViewModel.Selection.TotalDocument >= Convert.ToDecimal(77.47))
                {
                    nineTableMinimi = template.AddTable(2, 1);
                }
                else
                {
                    nineTableMinimi = template.AddTable(1, 1);
                }

                nineTableMinimi.Design = Novacode.TableDesign.TableGrid;

                //Inserisco la tabella all'interno del documento
                template.Tables.Add(nineTableMinimi);

                //Setto a "nessuno" i bordi della tabella, escluso quello superiore.
                nineTableMinimi.Rows[0].Cells[0].Width = 650;
                nineTableMinimi.SetBorder(Novacode.TableBorderType.Bottom, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.Left, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.Right, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.InsideH, blackBorderFirstTable);
                nineTableMinimi.SetBorder(Novacode.TableBorderType.InsideV, blackBorderFirstTable);

                // This is the legal note for the "forfettario2015" regime.
                nineTableMinimi.Rows[0].Cells[0].Paragraphs.First().InsertText("Operazione effettuata ai sensi dell’art. 1, commi da 54 a 89 della Legge n. 190/2014 – Regime forfetario. Il compenso non è soggetto a ritenute d’acconto ai sensi della legge 190 del 23 Dicembre 2014 art. 1 comma 67.", false, testo);
                nineTableMinimi.Rows[0].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;

                if (_InvoiceViewModel.Selection.TotalDocument >= Convert.ToDecimal(77.47))
                {
                    nineTableMinimi.Rows[1].Cells[0].Width = 650;
                    nineTableMinimi.Rows[1].Cells[0].Paragraphs.First().InsertText("Imposta di bollo da 2 euro assolta sull’originale per importi maggiori di 77,47 euro.", false, testo);
                    nineTableMinimi.Rows[1].Cells[0].Paragraphs.First().Alignment = Novacode.Alignment.left;
                }

                nineTableMinimi.Alignment = Novacode.Alignment.left;
                template.InsertTable(nineTableMinimi);
            }

            return template;        
        }

        #region Metodi vari per recupero dati DataTables

        #region GetClientData
        /// <summary>
        /// Recupero i dati dei campi di testo del cliente e li inserisco nel DataTable per la stampa all'interno del template.
        /// </summary>
        /// <returns></returns>
        private DataTable GetClientData()
        {
            DataTable t = new DataTable();
            // The column order fixes the ItemArray indexes used by the client table: 0 name, 1
            // address, 2 ZIP, 3 city, 4 province, 5 tax code, 6 VAT.
            t.Columns.AddRange(new DataColumn[] { new DataColumn("RagioneSociale"), new DataColumn("Indirizzo"), new DataColumn("CAP"), new DataColumn("Città"), new DataColumn("Provincia"), new DataColumn("CodiceFiscale"), new DataColumn("P_IVA") });

            if (!string.IsNullOrEmpty(_InvoiceViewModel.Selection.Client.OtherAddress))
            {

                // Gathering the client data can open a modal question. When the client has a
                // different destination address, the user chooses which address goes on the
                // invoice.
                if (DevExpress.Xpf.Core.DXMessageBox.Show("Questo cliente ha un indirizzo di destinazione diverso dall'indirizzo di fatturazione. Preferisci usare l'indirizzo di destinazione?", "Attenzione...", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Choosing the destination address keeps the name, tax code and VAT of the
                    // branches below: personal ones for a physical person, company ones otherwise.
                    t.Rows.Add(_InvoiceViewModel.Selection.Client.IsPhysicalPerson ? _InvoiceViewModel.Selection.Client.Title + " " + _InvoiceViewModel.Selection.Client.Surname + " " + _InvoiceViewModel.Selection.Client.Name : _InvoiceViewModel.Selection.Client.CompanyName, _InvoiceViewModel.Selection.Client.OtherAddress, _InvoiceViewModel.Selection.Client.OtherZipCode, _InvoiceViewModel.Selection.Client.OtherCity, _InvoiceViewModel.Selection.Client.OtherProvince,
                        _InvoiceViewModel.Selection.Client.IsPhysicalPerson ? _InvoiceViewModel.Selection.Client.TaxCode : _InvoiceViewModel.Selection.Client.CompanyTaxCode, _InvoiceViewModel.Selection.Client.IsPhysicalPerson ? _InvoiceViewModel.Selection.Client.VAT : _InvoiceViewModel.Selection.Client.CompanyVATNumber);
                }
                else if (_InvoiceViewModel.Selection.Client.IsPhysicalPerson)
                {
                    // For a physical person, the name is built as "Title Surname Name". A missing
                    // title leaves a leading space.
                    t.Rows.Add(_InvoiceViewModel.Selection.Client.Title + " " + _InvoiceViewModel.Selection.Client.Surname + " " + _InvoiceViewModel.Selection.Client.Name, _InvoiceViewModel.Selection.Client.Address, _InvoiceViewModel.Selection.Client.ZipCode, _InvoiceViewModel.Selection.Client.City, _InvoiceViewModel.Selection.Client.Province, _InvoiceViewModel.Selection.Client.TaxCode, _InvoiceViewModel.Selection.Client.VAT);
                }
                else
                {
                    t.Rows.Add(_InvoiceViewModel.Selection.Client.CompanyName, _InvoiceViewModel.Selection.Client.Address, _InvoiceViewModel.Selection.Client.ZipCode, _InvoiceViewModel.Selection.Client.City, _InvoiceViewModel.Selection.Client.Province, _InvoiceViewModel.Selection.Client.CompanyTaxCode, _InvoiceViewModel.Selection.Client.CompanyVATNumber);
                }
            }
            else if (_InvoiceViewModel.Selection.Client.IsPhysicalPerson)
            {
                t.Rows.Add(_InvoiceViewModel.Selection.Client.Title + " " + _InvoiceViewModel.Selection.Client.Surname + " " + _InvoiceViewModel.Selection.Client.Name, _InvoiceViewModel.Selection.Client.Address, _InvoiceViewModel.Selection.Client.ZipCode, _InvoiceViewModel.Selection.Client.City, _InvoiceViewModel.Selection.Client.Province, _InvoiceViewModel.Selection.Client.TaxCode, _InvoiceViewModel.Selection.Client.VAT);
            }
            else
            {
                t.Rows.Add(_InvoiceViewModel.Selection.Client.CompanyName, _InvoiceViewModel.Selection.Client.Address, _InvoiceViewModel.Selection.Client.ZipCode, _InvoiceViewModel.Selection.Client.City, _InvoiceViewModel.Selection.Client.Province, _InvoiceViewModel.Selection.Client.CompanyTaxCode, _InvoiceViewModel.Selection.Client.CompanyVATNumber);
            }

            return t;
        }
        #endregion

        #region GetDataForDocument
        /// <summary>
        /// Recupero alcuni dati riguardanti la fattura, come ad esempio il tipo documento, il numero fattura e la data
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataForDocument()
        {
            DataTable t = new DataTable();
            // The column order matches the ItemArray indexes 0..2 used for the "type n° number del
            // date" line.
            t.Columns.AddRange(new DataColumn[] { new DataColumn("Tipo"), new DataColumn("Numero"), new DataColumn("Data") });

            string invoiceDate = string.Format("{0:d/M/yyyy}", _InvoiceViewModel.Selection.Date);

            t.Rows.Add(_InvoiceViewModel.Selection.DocumentType, _InvoiceViewModel.Selection.InvoiceSerial, invoiceDate);
            return t;
        }
        #endregion

        #region GetDataForIva
        /// <summary>
        /// Recupero i dati riguardanti l'IVA delle righe della fattura e li inserisco in formato Table.
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataForIva()
        {
            DataTable t = new DataTable();
            t.Columns.AddRange(new DataColumn[] { new DataColumn("IVA %"), new DataColumn("Imposta IVA €"), new DataColumn("Importo €") });

            for (int i = 0; i < _InvoiceViewModel.Selection.InvoiceLines.Count; i++)
            {
                // The tax on each line is TotalPrice / 100 * rate, left unrounded until it is
                // formatted. For example, 150.00 at 22 gives 33.00. Each invoice line gets its own
                // row, even when two lines share the same rate.
                decimal impostaVat = (_InvoiceViewModel.Selection.InvoiceLines[i].TotalPrice / 100 * Convert.ToDecimal(_InvoiceViewModel.Selection.InvoiceLines[i].VAT.Value));
                decimal imponibile = Math.Round(Convert.ToDecimal(_InvoiceViewModel.Selection.InvoiceLines[i].TotalPrice), 2);

                t.Rows.Add(_InvoiceViewModel.Selection.InvoiceLines[i].VAT.Value, impostaVat.ToString("N2"), imponibile.ToString("N2"));
            }

            return t;
        }
        #endregion

        #region GetDataFromDatabase
        /// <summary>
        /// Recupero i dati riguardanti le singole righe della fattura e li inserisco in formato DataTable.
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataFromDatabase()
        {
            DataTable t = new DataTable();
            // There are five columns, and their order matches the header cells 0..4. The width
            // loops also assume exactly five cells.
            t.Columns.AddRange(new DataColumn[] { new DataColumn("Descrizione"), new DataColumn("IVA %"), new DataColumn("Quantità"), new DataColumn("Importo Unitario"), new DataColumn("Importo") });

            for (int i = 0; i < _InvoiceViewModel.Selection.InvoiceLines.Count; i++)
            {
                decimal quantita = Math.Round(Convert.ToDecimal(_InvoiceViewModel.Selection.InvoiceLines[i].Quantity), 2);
                decimal importounitario = Math.Round(Convert.ToDecimal(_InvoiceViewModel.Selection.InvoiceLines[i].ElementPrice), 2);
                decimal importo = Math.Round(Convert.ToDecimal(_InvoiceViewModel.Selection.InvoiceLines[i].TotalPrice), 2);

                // Quantity and prices are rounded to two decimals and then formatted with N2,
                // which includes group separators in the current culture.
                t.Rows.Add(_InvoiceViewModel.Selection.InvoiceLines[i].Description, _InvoiceViewModel.Selection.InvoiceLines[i].VAT.Value, quantita.ToString("N2"), importounitario.ToString("N2"), importo.ToString("N2"));
            }
            return t;
        }
        #endregion

        #region GetDataForExpenses
        /// <summary>
        /// Recupero i dati riguardanti le spese e li inserisco nel formato DataTable.
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataForExpenses()
        {
            DataTable t = new DataTable();

            // The expense table has three columns when expenses carry a VAT code other than
            // "Nessuna", and two columns otherwise. The header in CreateInvoiceFromTemplate uses
            // the same condition to label the columns, so the two must stay in step.
            if (_InvoiceViewModel.Selection.VATOnExpenses != null && _InvoiceViewModel.Selection.VATOnExpenses.Code != "Nessuna")
            {
                t.Columns.AddRange(new DataColumn[] { new DataColumn("Spese"), new DataColumn("IVA %"), new DataColumn("Importo €") });

                // The amount is rounded to two decimals. The description is printed as entered.
                decimal spese = Math.Round(_InvoiceViewModel.Selection.ExpensesAmount, 2);
                t.Rows.Add(_InvoiceViewModel.Selection.ExpensesDescription, _InvoiceViewModel.Selection.VATOnExpenses.Value, spese.ToString("N2"));
            }
            else
            {
                t.Columns.AddRange(new DataColumn[] { new DataColumn("Spese"), new DataColumn("Importo €") });

                decimal spese = Math.Round(_InvoiceViewModel.Selection.ExpensesAmount, 2);
                t.Rows.Add(_InvoiceViewModel.Selection.ExpensesDescription, spese.ToString("N2"));
            }


            return t;
        }
        #endregion

        #region GetInsuranceData
        /// <summary>
        /// Recupero i dati riguardanti l'iscrizione alla Cassa previdenziale e li inserisco i formato Table.
        /// </summary>
        /// <returns></returns>
        private DataTable GetInsuranceData()
        {
            DataTable t = new DataTable();
            t.Columns.AddRange(new DataColumn[] { new DataColumn("Contributo previdenziale"), new DataColumn("Aliquota %"), new DataColumn("Importo €") });

            // The amount is rounded to two decimals before formatting. The rate is printed as
            // stored.
            decimal cassaPre = Math.Round(_InvoiceViewModel.Selection.InsuranceAmount, 2);
            t.Rows.Add(_UserViewModel.MainUser.InsuranceFund.Name, _UserViewModel.MainUser.InsuranceRatio, cassaPre.ToString("N2"));

            return t;
        }
        #endregion

        #region GetHoldingData
        /// <summary>
        /// Recupero i dati riguardanti la Ritenuta d'acconto e li inserisco i formato Table.
        /// </summary>
        /// <returns></returns>
        private DataTable GetHoldingData()
        {
            DataTable t = new DataTable();
            // The first column name is empty and the label goes into the row data instead. The
            // amount gets a leading "- " because it is subtracted.
            t.Columns.AddRange(new DataColumn[] { new DataColumn(""), new DataColumn("Aliquota %"), new DataColumn("Importo €") });

            decimal ritenuta = Math.Round(_InvoiceViewModel.Selection.HoldingAmount, 2);
            // For example, a HoldingAmount of 200 is shown as "- 200.00".
            t.Rows.Add("Ritenuta d'acconto", _UserViewModel.MainUser.HoldingRatio, "- " + ritenuta.ToString("N2"));

            return t;
        }
        #endregion

        #region GetSummaryData
        /// <summary>
        /// Recupero i dati del riepilogo (imponibile, cassa, spese, IVA, totali) e li inserisco in formato Table.
        /// </summary>
        /// <returns></returns>
        private DataTable GetSummaryData()
        {
            DataTable t = new DataTable();
            t.Columns.AddRange(new DataColumn[] { new DataColumn("Intest"), new DataColumn("€"), new DataColumn("") });
            // This leading empty row becomes the top spacer in the summary table. Its height is
            // set by index 0 in CreateInvoiceFromTemplate2.
            t.Rows.Add("", "", "");
            //Imponibile
            decimal imponibile = Math.Round(_InvoiceViewModel.Selection.NetTotal, 2) - Math.Round(_InvoiceViewModel.Selection.ExpensesAmount, 2);
            t.Rows.Add("Imponibile:", "€", imponibile.ToString("N2"));

            //Se è stata checkata la cassa previdenziale
            if (_InvoiceViewModel.Selection.Insurance && _InvoiceViewModel.Selection.InsuranceAmount > 0)
            {
                decimal cassaPrev = Math.Round(_InvoiceViewModel.Selection.InsuranceAmount, 2);
                t.Rows.Add("Cassa previdenziale: ( " + _UserViewModel.MainUser.InsuranceRatio + " %)", "€", cassaPrev.ToString("N2"));
            }

            //Se ci sono spese
            if (_InvoiceViewModel.Selection.ExpensesAmount > 0)
            {
                decimal spese = Math.Round(_InvoiceViewModel.Selection.ExpensesAmount, 2);
                // Expenses with no VAT code or a rate of 0 are labelled as not subject to VAT.
                // Note that the value "Nessuna" is not checked here, unlike in GetDataForExpenses.
                if (_InvoiceViewModel.Selection.VATOnExpenses == null || _InvoiceViewModel.Selection.VATOnExpenses.Value == 0)
                {
                    t.Rows.Add("Spese non soggette ad IVA:", "€", spese.ToString("N2"));
                }
                else
                {
                    t.Rows.Add("Spese: (IVA " + _InvoiceViewModel.Selection.VATOnExpenses.Value.ToString() + " %)", "€", spese.ToString("N2"));
                }
            }

            //IVA
            decimal iva = Math.Round(_InvoiceViewModel.Selection.VATTotal, 2);
            t.Rows.Add("IVA:", "€", iva.ToString("N2"));

            //Totale
            decimal totale = Math.Round(_InvoiceViewModel.Selection.TotalDocument, 2);
            t.Rows.Add("Totale:", "€", totale.ToString("N2"));

            // This spacer separates the totals from the withholding block. It is drawn 8 high
            // because it is not at index 0.
            t.Rows.Add("", "", "");

            //Se è stata checkata la ritenuta d'acconto
            if (_InvoiceViewModel.Selection.Holding && _InvoiceViewModel.Selection.HoldingAmount > 0)
            {
                decimal ritenAcc = Math.Round(_InvoiceViewModel.Selection.HoldingAmount, 2);
                t.Rows.Add("Ritenuta d'acconto: ( " + _UserViewModel.MainUser.HoldingRatio + " %)", "€", "- " + ritenAcc.ToString("N2"));
                // These spacers surround the amount due. Like every row with an empty label, they
                // get the short spacer height.
                t.Rows.Add("", "", "");

                //Totale documento
                decimal totaleDoc = Math.Round(_InvoiceViewModel.Selection.Total, 2);
                t.Rows.Add("Totale dovuto:", "€", totaleDoc.ToString("N2"));
                t.Rows.Add("", "", "");
            }

            return t;
        }
        #endregion

        #endregion

    }
}
