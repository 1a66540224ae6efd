/*
 * Turns the selected quote and the main user's profile into a Word document. PrintQuote stores
 * both view models in instance fields, loads a .docx template from the application base directory,
 * has CreateQuoteFromTemplate append a sequence of tables to it, and saves the result under the
 * roaming application-data folder, returning that path or null. CreateQuoteFromTemplate fills each
 * section from a small DataTable built by a private Get* helper, and those helpers read the same
 * two fields, so the fields must be set before any builder runs. Empty one-cell tables act as
 * spacers between sections, and the flat-rate notice, payment method and insurance sections are
 * added only when their data is present. Errors inside PrintQuote are shown in a DevExpress
 * message box and turn into a null result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.Xpf.Core;
using Fatturo.ViewModel;
using Novacode;
using System.Data;
using System.Windows;

namespace Fatturo.Utilities
{
    /// <summary>
    /// Builds and saves a quote document for one quote at a time; a single instance carries the
    /// quote and user of its latest PrintQuote call in its fields.
    /// </summary>
    public class PrintQuotes
    {
        /// <summary>
        /// Quote being printed; set by PrintQuote and read by CreateQuoteFromTemplate and every
        /// data helper, which dereference its Selection without null checks.
        /// </summary>
        QuoteViewModel m_cQuoteVM;
        /// <summary>
        /// Owner of the document; its MainUser supplies the header, the logo path and the insurance
        /// and withholding ratios.
        /// </summary>
        UserViewModel m_cUserViewModel;
        /// <summary>
        /// Static, so it is shared by every instance of the class.
        /// </summary>
        static Assembly gAssembly;
        /// <summary>
        /// Static holder of the most recently built document, shared by every instance; a second
        /// concurrent print would overwrite it before SaveAs runs.
        /// </summary>
        static DocX gDocument;

        /// <summary>
        /// Returns the full path of the saved .docx, or null when the assembly lookup fails, the
        /// template file does not exist, or any step of building or saving throws. The two view
        /// models are stored first because CreateQuoteFromTemplate and its helpers read them from
        /// the fields, not from parameters.
        /// </summary>
        public string PrintQuote(QuoteViewModel quoteViewModel, UserViewModel userViewModel)
        {
            m_cQuoteVM = quoteViewModel;
            m_cUserViewModel = userViewModel;

            try
            {
                gAssembly = Assembly.GetExecutingAssembly();
            }
            catch (Exception ex)
            {
                // The message is shown to the user and null is returned, so callers must check for
                // null before opening the file.
                DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

            try
            {
                // The template is looked up in the executable's folder, whatever the process's
                // current working directory.
                string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplateBaseFattura2.docx");
                // A missing template is not reported: execution skips to the final return null
                // with no message.
                if (File.Exists(templatePath))
                {
                    // The loaded template is modified in place by the builder and the same object
                    // comes back.
                    gDocument = CreateQuoteFromTemplate(DocX.Load(templatePath));

                    // Day and month are formatted without leading zeros, e.g. the 5th of March
                    // becomes 5/3 followed by the four-digit year.
                    string strData = string.Format("{0:d/M/yyyy}", m_cQuoteVM.Selection.Date);

                    // Each character that Windows forbids in file names is swapped for an
                    // underscore, e.g. a serial "A/12" becomes "A_12".
                    string nomeFile = (m_cQuoteVM.Selection.QuoteSerial).Replace("*", "_")
                        .Replace("|", "_")
                        .Replace(":", "_")
                        .Replace("<", "_")
                        .Replace(">", "_")
                        .Replace("?", "_")
                        .Replace(@"/", "_")
                        .Replace(@"\", "_")
                        .Replace('"', '_');

                    // Roaming application data of the current Windows user, e.g. under
                    // C:\Users\<name>\AppData\Roaming.
                    string percorsoDocumenti = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    // The output name is fixed, so each call overwrites the quote saved by the
                    // previous one.
                    percorsoDocumenti = Path.Combine(percorsoDocumenti, "Applicazioni RENNOLOR Software", "Fatturo", "Preventivo.docx");

                    // The folder may not exist on first use, and SaveAs would fail without it.
                    if (!Directory.Exists(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Applicazioni RENNOLOR Software", "Fatturo")))
                    {
                        Directory.CreateDirectory(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Applicazioni RENNOLOR Software", "Fatturo"));
                    }

                    // Saving after the folder check; any IO error here reaches the catch below and
                    // yields null.
                    gDocument.SaveAs(percorsoDocumenti);

                    return percorsoDocumenti;
                }
            }
            catch (Exception ex)
            {
                // Same user-facing report as the first catch; execution then falls through to
                // return null.
                DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Fatturo", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        #region Composizione Documento

        /// <summary>
        /// Appends the sections of the quote, in page order, to the end of the template and returns
        /// the same DocX. Requires m_cQuoteVM and m_cUserViewModel to be set, as PrintQuote does.
        /// Each section follows the same pattern: AddTable creates a table, Tables.Add and
        /// InsertTable place it after everything inserted so far, and a one-cell TableNormal table
        /// is inserted after most sections as vertical spacing.
        /// </summary>
        public DocX CreateQuoteFromTemplate(DocX template)
        {
            // Header
            Table t0 = template.AddTable(1, 2);
            // TableGrid draws every border; the loop of SetBorder calls below removes all six so
            // the header shows no lines.
            t0.Design = TableDesign.TableGrid;
            template.Tables.Add(t0);

            // A single none-style border object is reused for every side of this table.
            Border b = new Border();
            b.Tcbs = BorderStyle.Tcbs_none;
            t0.SetBorder(TableBorderType.InsideH, b);
            t0.SetBorder(TableBorderType.InsideV, b);
            t0.SetBorder(TableBorderType.Bottom, b);
            t0.SetBorder(TableBorderType.Top, b);
            t0.SetBorder(TableBorderType.Left, b);
            t0.SetBorder(TableBorderType.Right, b);

            #region Logo

            // The logo is optional: a null path or a file that no longer exists leaves the left
            // cell empty.
            if (m_cUserViewModel.MainUser.LogoName != null && File.Exists(m_cUserViewModel.MainUser.LogoName))
            {
                // The image is opened only to read its pixel size for scaling.
                System.Drawing.Image img = System.Drawing.Image.FromFile(m_cUserViewModel.MainUser.LogoName);

                int imgWidth = img.Width;
                int imgHeight = img.Height;

                // Logos taller than 100 are scaled to height 100 keeping the aspect ratio with
                // integer division, e.g. 400x200 becomes 200x100 and 333x150 becomes 222x100.
                // Smaller logos keep their size.
                if (imgHeight > 100)
                {
                    imgHeight = 100;
                    imgWidth = img.Width * imgHeight / img.Height;
                }
                // Disposing releases the file handle that Image.FromFile holds, before DocX reads
                // the same path again.
                img.Dispose();

                // CreatePicture takes height before width.
                Picture pic = template.AddImage(m_cUserViewModel.MainUser.LogoName).CreatePicture(imgHeight, imgWidth);

                // Picture goes at position 0 of the first paragraph of the left cell.
                t0.Rows[0].Cells[0].Paragraphs.First().InsertPicture(pic, 0);
                t0.Rows[0].Cells[0].Paragraphs.First().Alignment = Alignment.left;
            }

            #endregion

            #region Intestazione

            // Every InsertText call with false appends at the end of this paragraph, and the
            // embedded \n characters split the company block into lines.
            Paragraph p = t0.Rows[0].Cells[1].Paragraphs.First();
            p.InsertText(m_cUserViewModel.MainUser.CompanyName, false);

            p.InsertText(" \n", false);
            p.InsertText(m_cUserViewModel.MainUser.Address, false);
            p.InsertText(" - " + m_cUserViewModel.MainUser.ZipCode, false);
            p.InsertText(" - ", false);
            p.InsertText(m_cUserViewModel.MainUser.City, false);
            p.InsertText(" - ", false);
            p.InsertText(m_cUserViewModel.MainUser.Province, false);

            // The contact line is written only when at least one of phone, mobile or e-mail is
            // present.
            if (!string.IsNullOrEmpty(m_cUserViewModel.MainUser.Phone) || !string.IsNullOrEmpty(m_cUserViewModel.MainUser.Mobile) || !string.IsNullOrEmpty(m_cUserViewModel.MainUser.E_mail))
            {
                p.InsertText("\n", false);

                // Phone wins over mobile; only one of the two is ever printed.
                if (!string.IsNullOrEmpty(m_cUserViewModel.MainUser.Phone))
                {
                    p.InsertText("Telefono: ", false);
                    p.InsertText(m_cUserViewModel.MainUser.Phone, false);
                    p.InsertText(" - ", false);
                }
                else if (!string.IsNullOrEmpty(m_cUserViewModel.MainUser.Mobile))
                {
                    p.InsertText("Telefono: ", false);
                    p.InsertText(m_cUserViewModel.MainUser.Mobile, false);
                    p.InsertText(" - ", false);
                }

                if (!string.IsNullOrEmpty(m_cUserViewModel.MainUser.E_mail))
                {
                    p.InsertText("Email: ", false);
                    p.InsertText(m_cUserViewModel.MainUser.E_mail, false);
                }
            }

            // The VAT number is printed when present, otherwise the tax code; exactly one of the
            // two labels always appears.
            if (!string.IsNullOrEmpty(m_cUserViewModel.MainUser.VAT))
            {
                p.InsertText("\nPartita IVA: ", false);
                p.InsertText(m_cUserViewModel.MainUser.VAT, false);
            }
            else
            {
                p.InsertText("\nCodice fiscale: ", false);
                p.InsertText(m_cUserViewModel.MainUser.TaxCode, false);
            }

            // The IBAN line is always written, even when the value is empty.
            p.InsertText("\nCodice IBAN: ", false);
            p.InsertText(m_cUserViewModel.MainUser.IBAN, false);

            t0.Rows[0].Cells[1].Paragraphs.First().Alignment = Alignment.left;

            // The header table sizes its columns to their content.
            t0.AutoFit = AutoFit.Contents;
            t0.Alignment = Alignment.both;
            template.InsertTable(t0);

            // Empty one-cell spacer between the header and the document title line.
            Table t1 = template.AddTable(1, 1);
            t1.Design = TableDesign.TableNormal;
            template.Tables.Add(t1);
            template.InsertTable(t1);

            #endregion

            #region Dati missiva

            // Single row: document type, quote serial and formatted date, read by column index
            // below.
            DataTable dtMissiva = GetDataForDocument();

            Table t2 = template.AddTable(1, 1);
            t2.Design = TableDesign.TableGrid;
            template.Tables.Add(t2);

            // All borders removed, so the document title line shows as plain right-aligned text.
            Border c = new Border();
            c.Tcbs = BorderStyle.Tcbs_none;
            t2.SetBorder(TableBorderType.InsideH, c);
            t2.SetBorder(TableBorderType.InsideV, c);
            t2.SetBorder(TableBorderType.Bottom, c);
            t2.SetBorder(TableBorderType.Top, c);
            t2.SetBorder(TableBorderType.Left, c);
            t2.SetBorder(TableBorderType.Right, c);

            // Produces text like "<type> n° <serial> del <date>", read from columns 0, 1 and 2 of
            // the single row.
            Paragraph p1 = t2.Rows[0].Cells[0].Paragraphs.First();
            p1.InsertText(dtMissiva.Rows[0].ItemArray[0].ToString(), false);
            p1.InsertText(" ", false);
            p1.InsertText("n°", false);
            p1.InsertText(" ", false);
            p1.InsertText(dtMissiva.Rows[0].ItemArray[1].ToString(), false);
            p1.InsertText(" ", false);
            p1.InsertText("del", false);
            p1.InsertText(" ", false);
            p1.InsertText(dtMissiva.Rows[0].ItemArray[2].ToString(), false);
            p1.Alignment = Alignment.right;

            // Stretches the table to the page width so the right alignment reaches the right
            // margin.
            t2.AutoFit = AutoFit.Window;
            t2.Alignment = Alignment.right;
            template.InsertTable(t2);

            Table t3 = template.AddTable(1, 1);
            t3.Design = TableDesign.TableNormal;
            template.Tables.Add(t3);
            template.InsertTable(t3);

            #endregion

            #region Cliente

            // Always a single row whose seven columns are mapped by index to rows 2 to 6 of the
            // client table.
            DataTable dtCliente = GetClientData();

            // Eight rows by four columns: title, blank row, five data rows and a closing empty
            // row.
            Table t4 = template.AddTable(8, 4);
            t4.Design = TableDesign.TableGrid;
            template.Tables.Add(t4);

            Border d = new Border();
            d.Tcbs = BorderStyle.Tcbs_none;
            // Only the inside borders are removed, so the client block keeps its outer frame.
            t4.SetBorder(TableBorderType.InsideH, d);
            t4.SetBorder(TableBorderType.InsideV, d);

            int rows = t4.RowCount;

            // Widths are set on every row; columns 2 and 3 hold the ZIP and province labels and
            // values next to address and city.
            for (int i = 0; i < rows; i++)
            {
                t4.Rows[i].Cells[0].Width = 150;
                t4.Rows[i].Cells[1].Width = 400;
                t4.Rows[i].Cells[2].Width = 50;
                t4.Rows[i].Cells[3].Width = 50;
            }

            Formatting f3 = new Formatting();
            f3.Bold = true;
            // One bold formatting object is shared by every label in the block.
            t4.Rows[0].Cells[0].Paragraphs.First().InsertText("Dati cliente", false, f3);
            t4.Rows[0].Cells[0].Paragraphs.First().Alignment = Alignment.left;
            t4.Rows[1].Cells[0].Paragraphs.First().InsertText(" ", false, f3);
            t4.Rows[1].Cells[0].Paragraphs.First().Alignment = Alignment.left;
            t4.Rows[2].Cells[0].Paragraphs.First().InsertText("Ragione sociale: ", false, f3);
            // Column indices follow GetClientData: 0 name, 1 address, 2 ZIP, 3 city, 4 province, 5
            // tax code, 6 VAT.
            t4.Rows[2].Cells[1].Paragraphs.First().InsertText(dtCliente.Rows[0].ItemArray[0].ToString(), false);
            t4.Rows[3].Cells[0].Paragraphs.First().InsertText("Indirizzo: ", false, f3);
            t4.Rows[3].Cells[1].Paragraphs.First().InsertText(dtCliente.Rows[0].ItemArray[1].ToString(), false);
            t4.Rows[3].Cells[2].Paragraphs.First().InsertText("CAP: ", false, f3);
            t4.Rows[3].Cells[3].Paragraphs.First().InsertText(dtCliente.Rows[0].ItemArray[2].ToString(), false);
            t4.Rows[4].Cells[0].Paragraphs.First().InsertText("Città: ", false, f3);
            t4.Rows[4].Cells[1].Paragraphs.First().InsertText(dtCliente.Rows[0].ItemArray[3].ToString(), false);
            t4.Rows[4].Cells[2].Paragraphs.First().InsertText("Prov.: ", false, f3);
            t4.Rows[4].Cells[3].Paragraphs.First().InsertText(dtCliente.Rows[0].ItemArray[4].ToString(), false);
            t4.Rows[5].Cells[0].Paragraphs.First().InsertText("Cod. Fiscale: ", false, f3);
            t4.Rows[5].Cells[1].Paragraphs.First().InsertText(dtCliente.Rows[0].ItemArray[5].ToString(), false);
            t4.Rows[6].Cells[0].Paragraphs.First().InsertText("Partita Iva: ", false, f3);
            t4.Rows[6].Cells[1].Paragraphs.First().InsertText(dtCliente.Rows[0].ItemArray[6].ToString(), false);
            // The last row stays empty and works as padding inside the frame.
            t4.Rows[7].Cells[0].Paragraphs.First().InsertText("", false);
            t4.Rows[7].Cells[1].Paragraphs.First().InsertText("", false);
            t4.Alignment = Alignment.left;

            template.InsertTable(t4);

            Table t5 = template.AddTable(1, 1);
            t5.Design = TableDesign.TableNormal;
            template.Tables.Add(t5);
            template.InsertTable(t5);

            #endregion

            #region Dati

            // One row per printable quote line, already formatted as strings, with seven columns.
            DataTable dtDataFromDatabase = GetDataFromDatabase();
            // The header below writes cells 0 to 6 and the widths below list seven values, so this
            // count must stay seven.
            int numberOfColumns = dtDataFromDatabase.Columns.Count;

            // Starts with three rows: row 0 is the header and rows 1 and 2 receive the first data
            // lines.
            Table t6 = template.AddTable(3, numberOfColumns);
            t6.Design = TableDesign.TableGrid;
            // Header row height set explicitly before the header text is written.
            t6.Rows[0].Height = 20;

            Border e = new Border();
            e.Tcbs = BorderStyle.Tcbs_none;
            // Only the horizontal inside borders are removed; the vertical separators and the
            // outer frame stay.
            t6.SetBorder(TableBorderType.InsideH, e);

            Formatting f4 = new Formatting();
            f4.Bold = true;
            f4.Size = 10;
            // Header labels in bold size 10, aligned like the data cells they head: description
            // left, VAT centred, the rest right.
            t6.Rows[0].Cells[0].Paragraphs.First().InsertText("Descrizione", false, f4);
            t6.Rows[0].Cells[0].Paragraphs.First().Alignment = Alignment.left;
            t6.Rows[0].Cells[1].Paragraphs.First().InsertText("IVA", false, f4);
            t6.Rows[0].Cells[1].Paragraphs.First().Alignment = Alignment.center;
            t6.Rows[0].Cells[2].Paragraphs.First().InsertText("Quantità", false, f4);
            t6.Rows[0].Cells[2].Paragraphs.First().Alignment = Alignment.right;
            t6.Rows[0].Cells[3].Paragraphs.First().InsertText("U.M.", false, f4);
            t6.Rows[0].Cells[3].Paragraphs.First().Alignment = Alignment.right;
            t6.Rows[0].Cells[4].Paragraphs.First().InsertText("Imp. Unitario", false, f4);
            t6.Rows[0].Cells[4].Paragraphs.First().Alignment = Alignment.right;
            t6.Rows[0].Cells[5].Paragraphs.First().InsertText("Sconto", false, f4);
            t6.Rows[0].Cells[5].Paragraphs.First().Alignment = Alignment.right;
            t6.Rows[0].Cells[6].Paragraphs.First().InsertText("Importo", false, f4);
            t6.Rows[0].Cells[6].Paragraphs.First().Alignment = Alignment.right;
            t6.Alignment = Alignment.center;

            // The VAT code of the first quote line alone decides whether the flat-rate notice is
            // added below; a quote without lines, or a first line without VAT, gets no notice.
            string key = m_cQuoteVM.Selection.QuoteLines.FirstOrDefault()?.VAT?.Code;

            // Size 10 for data cells; the bordered bottom edge of each header cell separates the
            // header from the lines.
            Formatting f5 = new Formatting();
            f5.Size = 10;
            Border g = new Border();
            g.Tcbs = BorderStyle.Tcbs_single;
            t6.Rows[0].Cells[0].SetBorder(TableCellBorderType.Bottom, g);
            t6.Rows[0].Cells[1].SetBorder(TableCellBorderType.Bottom, g);
            t6.Rows[0].Cells[2].SetBorder(TableCellBorderType.Bottom, g);
            t6.Rows[0].Cells[3].SetBorder(TableCellBorderType.Bottom, g);
            t6.Rows[0].Cells[4].SetBorder(TableCellBorderType.Bottom, g);
            t6.Rows[0].Cells[5].SetBorder(TableCellBorderType.Bottom, g);
            t6.Rows[0].Cells[6].SetBorder(TableCellBorderType.Bottom, g);

            // Each pass appends a row at the end and fills row i, so the table always keeps two
            // more rows than it fills: with 2 lines there are 5 rows, lines in rows 1 and 2, rows
            // 3 and 4 empty. With no lines the two starting rows stay empty.
            for (int i = 1; i <= dtDataFromDatabase.Rows.Count; i++)
            {
                t6.InsertRow();
                string text = dtDataFromDatabase.Rows[i - 1].ItemArray[0].ToString();

                for (int j = 0; j < t6.Rows[i].Cells.Count; j++)
                {
                    Paragraph p2 = t6.Rows[i].Cells[j].Paragraphs.First();
                    // Cell j takes column j of the same DataTable row, so the cell count and
                    // column count must match.
                    text = dtDataFromDatabase.Rows[i - 1].ItemArray[j].ToString();
                    p2.InsertText(text, false, f5);

                    // Alignment per column mirrors the header: description left, VAT centred,
                    // numbers right.
                    if (j == 0)
                    {
                        p2.Alignment = Alignment.left;
                    }
                    else if (j == 1)
                    {
                        p2.Alignment = Alignment.center;
                    }
                    else
                    {
                        p2.Alignment = Alignment.right;
                    }
                }
            }

            // Widths sum to 685; they are set on the header cells and again for all columns
            // through SetWidths.
            t6.Rows[0].Cells[0].Width = 265;
            t6.Rows[0].Cells[1].Width = 60;
            t6.Rows[0].Cells[2].Width = 55;
            t6.Rows[0].Cells[3].Width = 25;
            t6.Rows[0].Cells[4].Width = 115;
            t6.Rows[0].Cells[5].Width = 85;
            t6.Rows[0].Cells[6].Width = 80;
            t6.Alignment = Alignment.center;
            t6.SetWidths(new float[] { 265, 60, 55, 25, 115, 85, 80 });

            template.InsertTable(t6);

            // Spacer between the lines table and the totals.
            Table t7 = template.AddTable(1, 1);
            t7.Design = TableDesign.TableNormal;
            template.Tables.Add(t7);
            template.InsertTable(t7);

            #endregion

            #region Riepilogo

            // Rows alternate between labelled amounts and blank separators; blank rows control
            // spacing through their height.
            DataTable dtSummary = GetSummaryData();

            // Three columns: label, currency sign and amount.
            Table t8 = template.AddTable(dtSummary.Rows.Count, 3);
            t8.Design = TableDesign.TableGrid;
            template.Tables.Add(t8);

            Formatting f6 = new Formatting();
            f6.Size = 11;

            // Bold is used only for the total rows; every other row gets size 11.
            Formatting f7 = new Formatting();
            f7.Bold = true;

            for (int i = 0; i < dtSummary.Rows.Count; i++)
            {
                for (int j = 0; j < t8.Rows[0].Cells.Count; j++)
                {
                    Paragraph p3 = t8.Rows[i].Cells[j].Paragraphs.First();

                    // These literals must match the labels written in GetSummaryData, otherwise
                    // the totals lose their bold formatting.
                    if (dtSummary.Rows[i].ItemArray[0].ToString() == "Totale:" || dtSummary.Rows[i].ItemArray[0].ToString() == "Totale dovuto:")
                    {
                        p3.InsertText(dtSummary.Rows[i].ItemArray[j].ToString(), false, f7);
                    }
                    else
                    {
                        p3.InsertText(dtSummary.Rows[i].ItemArray[j].ToString(), false, f6);
                    }

                    // Label column left, currency and amount columns right.
                    if (j == 0)
                    {
                        p3.Alignment = Alignment.left;
                    }
                    else
                    {
                        p3.Alignment = Alignment.right;
                    }
                }
            }

            for (int i = 0; i < dtSummary.Rows.Count; i++)
            {
                // Total width 385; the 10-wide middle column holds only the euro sign.
                t8.Rows[i].Cells[0].Width = 250;
                t8.Rows[i].Cells[1].Width = 10;
                t8.Rows[i].Cells[2].Width = 125;

                // Rows with a label get height 20; blank rows become small gaps, 12 for the first
                // row and 8 for later ones. GetSummaryData always starts with a blank row, so the
                // first gap is the 12 one.
                if (dtSummary.Rows[i].ItemArray[0].ToString() != "")
                {
                    t8.Rows[i].Height = 20;
                }
                else
                {
                    if (i != 0)
                    {
                        t8.Rows[i].Height = 8;
                    }
                    else
                    {
                        t8.Rows[i].Height = 12;
                    }
                }
            }

            // Inside borders removed but the outer frame kept, so the totals read as one boxed
            // block.
            Border h = new Border();
            h.Tcbs = BorderStyle.Tcbs_none;
            t8.SetBorder(TableBorderType.InsideH, h);
            t8.SetBorder(TableBorderType.InsideV, h);
            t8.Alignment = Alignment.right;

            template.InsertTable(t8);

            #endregion

            #region Conformità contabile

            // Compares the code taken from the first quote line; any other code, or null, skips
            // the notice.
            if (key == "Minimi")
            {
                Table t9 = template.AddTable(1, 1);
                t9.Design = TableDesign.TableNormal;
                template.Tables.Add(t9);
                template.InsertTable(t9);

                // The notice box reuses the border object from the totals; Top is not set, so only
                // its upper edge keeps the grid line.
                Table t9b = template.AddTable(1, 1);
                t9b.Design = TableDesign.TableGrid;
                template.Tables.Add(t9b);
                t9b.Rows[0].Cells[0].Width = 650;
                t9b.SetBorder(TableBorderType.InsideH, h);
                t9b.SetBorder(TableBorderType.InsideV, h);
                t9b.SetBorder(TableBorderType.Bottom, h);
                t9b.SetBorder(TableBorderType.Right, h);
                t9b.SetBorder(TableBorderType.Left, h);

                // Fixed legal text inserted in size 11 with the summary formatting.
                t9b.Rows[0].Cells[0].Paragraphs.First().InsertText("Operazione effettuata ai sensi dell’articolo 1, commi da 54 a 89, della Legge n. 190/2014 così come modificato dalla Legge numero 208/2015."
                                                                + " Si richiede la non applicazione della ritenuta alla fonte a titolo d’acconto ai sensi dell’articolo 1 comma 67 della Legge numero 190/2014."
                                                                + " Imposta di bollo da 2 euro assolta sull’originale per importi maggiori di 77,47 euro.", false, f6);
                t9b.Rows[0].Cells[0].Paragraphs.First().Alignment = Alignment.left;

                t9b.Alignment = Alignment.left;

                template.InsertTable(t9b);
            }

            #endregion

            #region Modalità di pagamento

            // The payment section is built only when a payment method is selected; GetPaymentData
            // dereferences Payment without its own check.
            if (m_cQuoteVM.Selection.Payment != null)
            {
                Table t10 = template.AddTable(1, 1);
                t10.Design = TableDesign.TableNormal;
                template.Tables.Add(t10);
                template.InsertTable(t10);

                // Two-column row: fixed label on the left, payment description on the right, with
                // the same border treatment as the notice box.
                Table t11 = template.AddTable(1, 2);
                t11.Design = TableDesign.TableGrid;
                template.Tables.Add(t11);
                t11.Rows[0].Cells[0].Width = 250;
                t11.Rows[0].Cells[1].Width = 650;
                t11.SetBorder(TableBorderType.InsideH, h);
                t11.SetBorder(TableBorderType.InsideV, h);
                t11.SetBorder(TableBorderType.Bottom, h);
                t11.SetBorder(TableBorderType.Right, h);
                t11.SetBorder(TableBorderType.Left, h);

                DataTable dtPayment = GetPaymentData();

                t11.Rows[0].Cells[0].Paragraphs.First().InsertText("Modalità di pagamento", false);
                t11.Rows[0].Cells[1].Paragraphs.First().InsertText(dtPayment.Rows[0].ItemArray[0].ToString(), false);
                t11.Rows[0].Cells[0].Paragraphs.First().Alignment = Alignment.left;

                t11.Alignment = Alignment.left;

                template.InsertTable(t11);
            }

            #endregion

            #region Info aggiuntive

            // Added only when the insurance text is neither null nor empty; the text is printed as
            // entered.
            if (!String.IsNullOrEmpty(m_cQuoteVM.Selection.InfoInsurance))
            {
                Table t12 = template.AddTable(1, 1);
                t12.Design = TableDesign.TableNormal;
                template.Tables.Add(t12);
                template.InsertTable(t12);

                Table t13 = template.AddTable(1, 2);
                t13.Design = TableDesign.TableGrid;
                template.Tables.Add(t13);
                t13.Rows[0].Cells[0].Width = 250;
                t13.Rows[0].Cells[1].Width = 650;
                t13.SetBorder(TableBorderType.InsideH, h);
                t13.SetBorder(TableBorderType.InsideV, h);
                t13.SetBorder(TableBorderType.Bottom, h);
                t13.SetBorder(TableBorderType.Right, h);
                t13.SetBorder(TableBorderType.Left, h);

                t13.Rows[0].Cells[0].Paragraphs.First().InsertText("Informazioni assicurazione", false);
                t13.Rows[0].Cells[1].Paragraphs.First().InsertText(m_cQuoteVM.Selection.InfoInsurance, false);
                t13.Rows[0].Cells[0].Paragraphs.First().Alignment = Alignment.left;

                t13.Alignment = Alignment.left;

                template.InsertTable(t13);
            }

            #endregion

            // The same object that was passed in, now with all sections appended.
            return template;
        }

        /// <summary>
        /// Returns one row whose seven columns are the values the client table reads by index.
        /// Physical persons use "Title Surname Name", their own tax code and VAT; companies use
        /// company name, company tax code and company VAT number.
        /// </summary>
        private DataTable GetClientData()
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] {
                new DataColumn("RagioneSociale"),
                new DataColumn("Indirizzo"),
                new DataColumn("CAP"),
                new DataColumn("Città"),
                new DataColumn("Provincia"),
                new DataColumn("CodiceFiscale"),
                new DataColumn("P_IVA")
            });

            // When the client has an alternate address, the user is asked during document
            // creation, so this method can block on a dialog. Answering Yes uses the alternate
            // address fields with the name, tax code and VAT of the branches below.
            if (!string.IsNullOrEmpty(m_cQuoteVM.Selection.Client.OtherAddress))
            {
                // Modal Yes/No prompt; No and closing the box both fall back to the billing
                // address.
                if (DXMessageBox.Show("Questo cliente ha un indirizzo di destinazione diverso dall'indirizzo di fatturazione. Preferisci usare l'indirizzo di destinazione?", "Fatturo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The alternate address is used as stored, without appending AddressNumber,
                    // while the billing branches append it after a space.
                    dt.Rows.Add(m_cQuoteVM.Selection.Client.IsPhysicalPerson ? m_cQuoteVM.Selection.Client.Title + " " + m_cQuoteVM.Selection.Client.Surname + " " + m_cQuoteVM.Selection.Client.Name : m_cQuoteVM.Selection.Client.CompanyName, m_cQuoteVM.Selection.Client.OtherAddress, m_cQuoteVM.Selection.Client.OtherZipCode,
                            m_cQuoteVM.Selection.Client.OtherCity, m_cQuoteVM.Selection.Client.OtherProvince, m_cQuoteVM.Selection.Client.IsPhysicalPerson ? m_cQuoteVM.Selection.Client.TaxCode : m_cQuoteVM.Selection.Client.CompanyTaxCode,
                            m_cQuoteVM.Selection.Client.IsPhysicalPerson ? m_cQuoteVM.Selection.Client.VAT : m_cQuoteVM.Selection.Client.CompanyVATNumber);
                }
                else
                {
                    if (m_cQuoteVM.Selection.Client.IsPhysicalPerson)
                    {
                        dt.Rows.Add(m_cQuoteVM.Selection.Client.Title + " " + m_cQuoteVM.Selection.Client.Surname + " " + m_cQuoteVM.Selection.Client.Name, m_cQuoteVM.Selection.Client.Address + " " + m_cQuoteVM.Selection.Client.AddressNumber,
                            m_cQuoteVM.Selection.Client.ZipCode, m_cQuoteVM.Selection.Client.City, m_cQuoteVM.Selection.Client.Province, m_cQuoteVM.Selection.Client.TaxCode, m_cQuoteVM.Selection.Client.VAT);
                    }
                    else
                    {
                        dt.Rows.Add(m_cQuoteVM.Selection.Client.CompanyName, m_cQuoteVM.Selection.Client.Address + " " + m_cQuoteVM.Selection.Client.AddressNumber, m_cQuoteVM.Selection.Client.ZipCode, m_cQuoteVM.Selection.Client.City,
                            m_cQuoteVM.Selection.Client.Province, m_cQuoteVM.Selection.Client.CompanyTaxCode, m_cQuoteVM.Selection.Client.CompanyVATNumber);
                    }
                }

                // Returning here keeps the branches below from adding a second row.
                return dt;
            }

            // Reached only when the client has no alternate address.
            if (m_cQuoteVM.Selection.Client.IsPhysicalPerson)
            {
                dt.Rows.Add(m_cQuoteVM.Selection.Client.Title + " " + m_cQuoteVM.Selection.Client.Surname + " " + m_cQuoteVM.Selection.Client.Name, m_cQuoteVM.Selection.Client.Address + " " + m_cQuoteVM.Selection.Client.AddressNumber,
                    m_cQuoteVM.Selection.Client.ZipCode, m_cQuoteVM.Selection.Client.City, m_cQuoteVM.Selection.Client.Province, m_cQuoteVM.Selection.Client.TaxCode, m_cQuoteVM.Selection.Client.VAT);
            }
            else
            {
                dt.Rows.Add(m_cQuoteVM.Selection.Client.CompanyName, m_cQuoteVM.Selection.Client.Address + " " + m_cQuoteVM.Selection.Client.AddressNumber, m_cQuoteVM.Selection.Client.ZipCode, m_cQuoteVM.Selection.Client.City,
                    m_cQuoteVM.Selection.Client.Province, m_cQuoteVM.Selection.Client.CompanyTaxCode, m_cQuoteVM.Selection.Client.CompanyVATNumber);
            }
            return dt;
        }

        /// <summary>
        /// Single row used for the title line of the document; the date uses the same d/M/yyyy
        /// format as in PrintQuote.
        /// </summary>
        private DataTable GetDataForDocument()
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] {
                new DataColumn("Tipo"),
                new DataColumn("Numero"),
                new DataColumn("Data")
            });

            string strData = string.Format("{0:d/M/yyyy}", m_cQuoteVM.Selection.Date);

            dt.Rows.Add(m_cQuoteVM.Selection.DocumentType, m_cQuoteVM.Selection.QuoteSerial, strData);

            return dt;
        }

        /// <summary>
        /// One row per quote line with rate, tax and taxable amount. Tax is TotalPrice / 100 *
        /// rate, e.g. 250 at 22 gives 55.00. Every line must have a VAT set, because VAT.Value is
        /// read without a null check.
        /// </summary>
        private DataTable GetDataForIva()
        {
            DataTable dti = new DataTable();
            dti.Columns.AddRange(new DataColumn[] {
                new DataColumn("IVA %"),
                new DataColumn("Imposta IVA €"),
                new DataColumn("Importo €")
            });

            for (int i = 0; i < m_cQuoteVM.Selection.QuoteLines.Count; i++)
            {
                // Not rounded here; the N2 format rounds only the displayed value.
                decimal iva = (m_cQuoteVM.Selection.QuoteLines[i].TotalPrice / 100) * Convert.ToDecimal(m_cQuoteVM.Selection.QuoteLines[i].VAT.Value);
                decimal importo = Math.Round((Convert.ToDecimal(m_cQuoteVM.Selection.QuoteLines[i].TotalPrice)), 2);

                dti.Rows.Add(m_cQuoteVM.Selection.QuoteLines[i].VAT.Value, iva.ToString("N2"), importo.ToString("N2"));
            }

            return dti;
        }

        /// <summary>
        /// Builds the rows of the lines table from the quote lines, with numbers rounded to two
        /// decimals and formatted with N2 in the current culture, plus "€" and "%" suffixes.
        /// </summary>
        private DataTable GetDataFromDatabase()
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] {
                new DataColumn("Descrizione"),
                new DataColumn("IVA %"),
                new DataColumn("Quantità"),
                new DataColumn("U.M."),
                new DataColumn("Importo Unitario"),
                new DataColumn("Sconto"),
                new DataColumn("Importo")
            });

            for (int i = 0; i < m_cQuoteVM.Selection.QuoteLines.Count; i++)
            {
                // Math.Round without a mode rounds halves to even, e.g. 2.345 becomes 2.34 and
                // 2.355 becomes 2.36.
                decimal quantita = Math.Round((Convert.ToDecimal(m_cQuoteVM.Selection.QuoteLines[i].Quantity)), 2);
                decimal importoUnitario = Math.Round((m_cQuoteVM.Selection.QuoteLines[i].ElementPrice), 2);
                decimal importo = Math.Round((Convert.ToDecimal(m_cQuoteVM.Selection.QuoteLines[i].TotalPrice)), 2);
                decimal sconto = Math.Round((Convert.ToDecimal(m_cQuoteVM.Selection.QuoteLines[i].Discount)), 2);

                // Lines whose rounded total is zero or negative are left out of the document, e.g.
                // a total of 0.004 rounds to 0.00 and is skipped.
                if (importo > 0)
                {
                    // A line without VAT gets an empty rate cell instead of failing.
                    if (m_cQuoteVM.Selection.QuoteLines[i].VAT != null)
                    {
                        dt.Rows.Add(m_cQuoteVM.Selection.QuoteLines[i].Description, m_cQuoteVM.Selection.QuoteLines[i].VAT.Value + "%", quantita.ToString("N2"),
                            m_cQuoteVM.Selection.QuoteLines[i].UnitMeasure, importoUnitario.ToString("N2") + "€", sconto.ToString("N2") + "%", importo.ToString("N2") + "€");
                    }
                    else
                    {
                        dt.Rows.Add(m_cQuoteVM.Selection.QuoteLines[i].Description, "", quantita.ToString("N2"),
                            m_cQuoteVM.Selection.QuoteLines[i].UnitMeasure, importoUnitario.ToString("N2") + "€", sconto.ToString("N2") + "%", importo.ToString("N2") + "€");
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Column layout depends on the VAT applied to expenses: with a rate other than the
        /// "Nessuna" code there are three columns, otherwise only description and amount.
        /// </summary>
        private DataTable GetDataForExpenses()
        {
            DataTable dt = new DataTable();

            if (m_cQuoteVM.Selection.VATOnExpenses != null && m_cQuoteVM.Selection.VATOnExpenses.Code != "Nessuna")
            {
                dt.Columns.AddRange(new DataColumn[] {
                    new DataColumn("Spese"),
                    new DataColumn("IVA %"),
                    new DataColumn("Importo €")
                });

                decimal amount = Math.Round(m_cQuoteVM.Selection.ExpensesAmount, 2);

                dt.Rows.Add(m_cQuoteVM.Selection.ExpensesDescription, m_cQuoteVM.Selection.VATOnExpenses.Value, amount.ToString("N2"));
            }
            else
            {
                dt.Columns.AddRange(new DataColumn[] {
                    new DataColumn("Spese"),
                    new DataColumn("Importo €")
                });

                decimal amount = Math.Round(m_cQuoteVM.Selection.ExpensesAmount, 2);

                dt.Rows.Add(m_cQuoteVM.Selection.ExpensesDescription, amount.ToString("N2"));
            }

            return dt;
        }

        /// <summary>
        /// Single-column, single-row table with the payment description; Payment must not be null.
        /// </summary>
        private DataTable GetPaymentData()
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] {
                new DataColumn("Modalità di pagamento")
            });

            dt.Rows.Add(m_cQuoteVM.Selection.Payment.Description);

            return dt;
        }

        /// <summary>
        /// One row with fund name, ratio and rounded amount; requires the main user to have an
        /// InsuranceFund set.
        /// </summary>
        private DataTable GetInsuranceData()
        {
            DataTable dts = new DataTable();
            dts.Columns.AddRange(new DataColumn[] {
                new DataColumn("Contributo previdenziale"),
                new DataColumn("Aliquota %"),
                new DataColumn("Importo €")
            });

            decimal importo = Math.Round(m_cQuoteVM.Selection.InsuranceAmount, 2);

            dts.Rows.Add(m_cUserViewModel.MainUser.InsuranceFund.Name, m_cUserViewModel.MainUser.InsuranceRatio, importo.ToString("N2"));

            return dts;
        }

        /// <summary>
        /// One row for the withholding, with the amount prefixed by "- " because it is subtracted
        /// from the total.
        /// </summary>
        private DataTable GetHoldingData()
        {
            DataTable dth = new DataTable();
            dth.Columns.AddRange(new DataColumn[] {
                new DataColumn(""),
                new DataColumn("Aliquota %"),
                new DataColumn("Importo €")
            });

            decimal importo = Math.Round(m_cQuoteVM.Selection.HoldingAmount, 2);

            dth.Rows.Add("Ritenuta d'acconto", m_cUserViewModel.MainUser.HoldingRatio, "- " + importo.ToString("N2"));

            return dth;
        }

        /// <summary>
        /// Produces the totals rows in display order, with blank rows as spacers;
        /// CreateQuoteFromTemplate sizes and formats rows from these labels.
        /// </summary>
        private DataTable GetSummaryData()
        {
            DataTable dts = new DataTable();
            dts.Columns.AddRange(new DataColumn[] {
                new DataColumn("Intest"),
                new DataColumn("€"),
                new DataColumn("")
            });

            // Leading blank row, which gets height 12 in the totals table.
            dts.Rows.Add("", "", "");

            // Taxable base is NetTotal minus expenses, each rounded first, e.g. 1200.00 - 200.00 =
            // 1000.00.
            decimal imponibile = Math.Round(m_cQuoteVM.Selection.NetTotal, 2) - Math.Round(m_cQuoteVM.Selection.ExpensesAmount, 2);
            dts.Rows.Add("Imponibile:", "€", imponibile.ToString("N2"));

            // The contribution row needs both the Insurance flag and a positive amount.
            if (m_cQuoteVM.Selection.Insurance && m_cQuoteVM.Selection.InsuranceAmount > 0)
            {
                decimal importo = Math.Round(m_cQuoteVM.Selection.InsuranceAmount, 2);
                dts.Rows.Add("Cassa previdenziale: ( " + m_cUserViewModel.MainUser.InsuranceRatio + " %)", "€", importo.ToString("N2"));
            }

            if (m_cQuoteVM.Selection.ExpensesAmount > 0)
            {
                decimal importoSpese = Math.Round(m_cQuoteVM.Selection.ExpensesAmount, 2);

                // Expenses without a VAT rate are shown as not subject to VAT.
                if (m_cQuoteVM.Selection.VATOnExpenses == null || m_cQuoteVM.Selection.VATOnExpenses.Value == 0)
                {
                    // Covers a null VAT object and a rate of zero alike.
                    dts.Rows.Add("Spese non soggette ad IVA:", "€", importoSpese.ToString("N2"));
                }
                else
                {
                    dts.Rows.Add("Spese: (IVA " + m_cQuoteVM.Selection.VATOnExpenses.Value.ToString() + " %)", "€", importoSpese.ToString("N2"));
                }
            }

            // VAT, document total and a trailing blank row are always present.
            decimal iva = Math.Round(m_cQuoteVM.Selection.VATTotal, 2);
            dts.Rows.Add("IVA:", "€", iva.ToString("N2"));
            decimal totale = Math.Round(m_cQuoteVM.Selection.TotalDocument, 2);

            // Label must stay identical to the literal checked for bold formatting.
            dts.Rows.Add("Totale:", "€", totale.ToString("N2"));
            dts.Rows.Add("", "", "");

            // Withholding rows appear only when the Holding flag is set and the amount is
            // positive; then the amount due follows, taken from Total rather than computed here.
            if (m_cQuoteVM.Selection.Holding && m_cQuoteVM.Selection.HoldingAmount > 0)
            {
                decimal importo = Math.Round(m_cQuoteVM.Selection.HoldingAmount, 2);
                dts.Rows.Add("Ritenuta d'acconto: ( " + m_cUserViewModel.MainUser.HoldingRatio + " %)", "€", "- " + importo.ToString("N2"));
                dts.Rows.Add("", "", "");

                decimal importoTot = Math.Round(m_cQuoteVM.Selection.Total, 2);
                // Label must stay identical to the second literal checked for bold formatting.
                dts.Rows.Add("Totale dovuto:", "€", importoTot.ToString("N2"));
                dts.Rows.Add("", "", "");
            }

            return dts;
        }
        #endregion
    }
}
