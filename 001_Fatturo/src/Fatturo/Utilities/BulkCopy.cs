/*
 * Copies data from an SQL Server Compact file named FatturaPADB.sdf, in an AppData folder next to
 * the running assembly, into the Entity Framework context DataClass. UserBulkCopy turns
 * UtenteFatturante rows into User entities and keeps the last one as mainUser. ClientBulkCopy
 * turns Clienti rows into clients and, for each one, InvoicesBulkCopy reads that client's rows
 * from both Fatture and FattureXML; each invoice then gets its Prodotti rows from
 * InvoiceLinesBulkCopy. Only after the lines are attached do the three Calculate methods derive
 * totals from them, and two of those read ratios from mainUser, so UserBulkCopy must run before
 * ClientBulkCopy for imported ratios to apply. Each public and private step catches its own
 * exceptions and shows the message in a DevExpress box instead of rethrowing, so callers never
 * learn that an import failed.
 */
using Fatturo.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.Sql;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Reflection;
using System.IO;
using DevExpress.Xpf.Core;
using System.Data.Entity;
using System.Windows;

namespace Fatturo.Utilities
{
    /// <summary>
    /// One instance holds a single context for its whole life: every entity read from the old file
    /// is added to ctx and saved through it.
    /// </summary>
    public class BulkCopy
    {
        /// <summary>
        /// Shared context. The client and invoice copy methods all add to it and call SaveChanges
        /// on it, so a save in one method also commits whatever another method has added but not
        /// yet saved.
        /// </summary>
        private DataClass ctx;
        /// <summary>
        /// Starts as an empty User so the Calculate methods can read ratios even if UserBulkCopy
        /// was never called; after UserBulkCopy it is the last user row read.
        /// </summary>
        private User mainUser;
        private int userID;
        /// <summary>
        /// CodeBase is a URI, so the directory string returned here begins with a file:\ prefix,
        /// which must be removed before SQL CE can open the path.
        /// </summary>
        private string tempConn = "Data Source=" + Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase) +
                 @"\AppData\FatturaPADB.sdf; Persist Security Info=False;";

        /// <summary>
        /// Connection string each copy method actually opens; it is built in the constructor from
        /// tempConn.
        /// </summary>
        private string connectionStringToOldDB = "";

        public BulkCopy()
        {
            // Strips the file:\ prefix that the URI-based CodeBase leaves on the directory;
            // without this the data source is not a plain file path.
            connectionStringToOldDB = tempConn.Replace(@"file:\", "");
            ctx = new DataClass();
            // Loads the existing invoices, VAT rates, insurance funds and users into the context
            // before any copy method runs.
            ctx.Invoices.Load();
            ctx.VATs.Load();
            ctx.InsuranceFunds.Load();
            ctx.Users.Load();
            mainUser = new User();

        }

        #region User

        /// <summary>
        /// Copies every UtenteFatturante row into a new User and saves after each row. On any
        /// failure it shows the message and stops, so rows after the failing one are not copied,
        /// while rows already saved stay saved.
        /// </summary>
        public void UserBulkCopy()
        {
            // Opened inside the try and disposed in finally whether the loop ends normally or
            // throws.
            SqlCeConnection conn = new SqlCeConnection(connectionStringToOldDB);
            try
            {

                conn.Open();
                SqlCeCommand command = new SqlCeCommand("SELECT Id, Città, Provincia, PartitaIva, CodiceFiscale, RagioneSociale, Indirizzo, CAP, Telefono, E_Mail, Fax, Cellulare, ARitenuta,  TipoContributoPrevidenziale, PercentualeContributoPrevidenziale, TotalePercentualeContributoPrevidenziale, PercentualeRitenutaAcconto,  TotaleRitenutaAcconto, Immagine, Cassa FROM UtenteFatturante;", conn);

                SqlCeDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    User user = new User();

                    // Each column is checked with IsDBNull before the typed getter, because the
                    // getter throws on DBNull. Missing text becomes null, missing flags become
                    // false and missing decimals become 0.
                    user.City = reader.IsDBNull(reader.GetOrdinal("Città")) ? null : reader.GetString(reader.GetOrdinal("Città"));
                    user.Province = reader.IsDBNull(reader.GetOrdinal("Provincia")) ? null : reader.GetString(reader.GetOrdinal("Provincia"));
                    user.VAT = reader.IsDBNull(reader.GetOrdinal("PartitaIva")) ? null : reader.GetString(reader.GetOrdinal("PartitaIva"));
                    user.TaxCode = reader.IsDBNull(reader.GetOrdinal("CodiceFiscale")) ? null : reader.GetString(reader.GetOrdinal("CodiceFiscale"));
                    user.CompanyName = reader.IsDBNull(reader.GetOrdinal("RagioneSociale")) ? null : reader.GetString(reader.GetOrdinal("RagioneSociale"));
                    user.Address = reader.IsDBNull(reader.GetOrdinal("Indirizzo")) ? null : reader.GetString(reader.GetOrdinal("Indirizzo"));
                    user.ZipCode = reader.IsDBNull(reader.GetOrdinal("CAP")) ? null : reader.GetString(reader.GetOrdinal("CAP"));
                    user.Phone = reader.IsDBNull(reader.GetOrdinal("Telefono")) ? null : reader.GetString(reader.GetOrdinal("Telefono"));
                    user.E_mail = reader.IsDBNull(reader.GetOrdinal("E_Mail")) ? null : reader.GetString(reader.GetOrdinal("E_Mail"));
                    user.Fax = reader.IsDBNull(reader.GetOrdinal("Fax")) ? null : reader.GetString(reader.GetOrdinal("Fax"));
                    user.Mobile = reader.IsDBNull(reader.GetOrdinal("Cellulare")) ? null : reader.GetString(reader.GetOrdinal("Cellulare"));
                    user.Holding = reader.IsDBNull(reader.GetOrdinal("ARitenuta")) ? false : reader.GetBoolean(reader.GetOrdinal("ARitenuta"));

                    // A null fund name leaves user.InsuranceFund unset rather than looking it up.
                    string tempInsuranceName = reader.IsDBNull(reader.GetOrdinal("TipoContributoPrevidenziale")) ? null : reader.GetString(reader.GetOrdinal("TipoContributoPrevidenziale"));
                    if (tempInsuranceName != null)
                    {
                        // The fund is matched by its exact name. First throws when no fund has
                        // that name, and the outer catch then ends the whole user import at this
                        // row.
                        InsuranceFund tempInsurance = ctx.InsuranceFunds.Where(f => f.Name == tempInsuranceName).First();
                        user.InsuranceFund = tempInsurance;
                    }

                    user.InsuranceRatio = reader.IsDBNull(reader.GetOrdinal("PercentualeContributoPrevidenziale")) ? 0 : reader.GetDecimal(reader.GetOrdinal("PercentualeContributoPrevidenziale"));
                    user.HoldingRatio = reader.IsDBNull(reader.GetOrdinal("PercentualeRitenutaAcconto")) ? 0 : reader.GetDecimal(reader.GetOrdinal("PercentualeRitenutaAcconto"));
                    user.HoldingRatioTotal = reader.IsDBNull(reader.GetOrdinal("TotaleRitenutaAcconto")) ? 0 : reader.GetDecimal(reader.GetOrdinal("TotaleRitenutaAcconto"));
                    user.LogoName = reader.IsDBNull(reader.GetOrdinal("Immagine")) ? null : reader.GetString(reader.GetOrdinal("Immagine"));
                    user.Insurance = reader.IsDBNull(reader.GetOrdinal("Cassa")) ? false : reader.GetBoolean(reader.GetOrdinal("Cassa"));
                    user.InsuranceRatioTotal = reader.IsDBNull(reader.GetOrdinal("TotalePercentualeContributoPrevidenziale")) ? 0 : reader.GetDecimal(reader.GetOrdinal("TotalePercentualeContributoPrevidenziale"));

                    // Sets mainUser before the save, so even if this is the final row, the
                    // Calculate methods later use this user's ratios.
                    ctx.Users.Add(user);
                    mainUser = user;
                    userID = user.ID;
                    ctx.SaveChanges();

                    // After each save, any table that holds more than one user loses one: the user
                    // returned first by this unordered query is removed and saved. With one
                    // existing user and one imported row, the count goes from 2 back to 1.
                    if (ctx.Users.Count() > 1)
                    {
                        ctx.Users.Remove(ctx.Users.First());
                        ctx.SaveChanges();
                    }
                }

                // Reached only when the loop finishes without throwing; on failure the reader is
                // left to the connection's disposal in finally.
                reader.Close();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        #endregion

        #region Client

        /// <summary>
        /// Copies every Clienti row into a Client, adds it to the context and immediately pulls in
        /// that client's invoices. A failure stops the loop and shows a message, and clients
        /// already added remain tracked by ctx.
        /// </summary>
        public void ClientBulkCopy()
        {
            SqlCeConnection conn = new SqlCeConnection(connectionStringToOldDB);
            try
            {

                conn.Open();
                SqlCeCommand command = new SqlCeCommand("SELECT Id, Città, Provincia, PartitaIva, CodiceFiscale, RagioneSociale, " +
                    " Indirizzo, CAP, Telefono, E_Mail, Attivo, Fax, Note, Cellulare, Referente, SecondoIndirizzo, " +
                    " SecondoCAP, SecondaCittà, SecondaProvincia, SecondoTelefono, SecondoCellulare From Clienti", conn);
                SqlCeDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    Client client = new Client();

                    // The old Id is kept only as a local key for fetching this client's invoices
                    // and is never stored on the new Client. A null Id becomes 0, which then
                    // matches invoices whose IdCliente is 0.
                    int clientID = reader.IsDBNull(reader.GetOrdinal("Id")) ? 0 : reader.GetInt32(reader.GetOrdinal("Id"));
                    client.CompanyName = reader.IsDBNull(reader.GetOrdinal("RagioneSociale")) ? null : reader.GetString(reader.GetOrdinal("RagioneSociale"));
                    client.City = reader.IsDBNull(reader.GetOrdinal("Città")) ? null : reader.GetString(reader.GetOrdinal("Città"));
                    client.Province = reader.IsDBNull(reader.GetOrdinal("Provincia")) ? null : reader.GetString(reader.GetOrdinal("Provincia"));
                    client.Address = reader.IsDBNull(reader.GetOrdinal("Indirizzo")) ? null : reader.GetString(reader.GetOrdinal("Indirizzo"));
                    client.ZipCode = reader.IsDBNull(reader.GetOrdinal("CAP")) ? null : reader.GetString(reader.GetOrdinal("CAP"));
                    client.VAT = reader.IsDBNull(reader.GetOrdinal("PartitaIva")) ? null : reader.GetString(reader.GetOrdinal("PartitaIva"));
                    client.TaxCode = reader.IsDBNull(reader.GetOrdinal("CodiceFiscale")) ? null : reader.GetString(reader.GetOrdinal("CodiceFiscale"));
                    client.Notes = reader.IsDBNull(reader.GetOrdinal("Note")) ? null : reader.GetString(reader.GetOrdinal("Note"));
                    client.Fax = reader.IsDBNull(reader.GetOrdinal("Fax")) ? null : reader.GetString(reader.GetOrdinal("Fax"));
                    client.Phone = reader.IsDBNull(reader.GetOrdinal("Telefono")) ? null : reader.GetString(reader.GetOrdinal("Telefono"));
                    client.Mobile = reader.IsDBNull(reader.GetOrdinal("Cellulare")) ? null : reader.GetString(reader.GetOrdinal("Cellulare"));
                    client.E_mail = reader.IsDBNull(reader.GetOrdinal("E_Mail")) ? null : reader.GetString(reader.GetOrdinal("E_Mail"));
                    client.Reference = reader.IsDBNull(reader.GetOrdinal("Referente")) ? null : reader.GetString(reader.GetOrdinal("Referente"));
                    client.OtherAddress = reader.IsDBNull(reader.GetOrdinal("SecondoIndirizzo")) ? null : reader.GetString(reader.GetOrdinal("SecondoIndirizzo"));
                    client.OtherZipCode = reader.IsDBNull(reader.GetOrdinal("SecondoCAP")) ? null : reader.GetString(reader.GetOrdinal("SecondoCAP"));
                    client.OtherCity = reader.IsDBNull(reader.GetOrdinal("SecondaCittà")) ? null : reader.GetString(reader.GetOrdinal("SecondaCittà"));
                    client.OtherPhone = reader.IsDBNull(reader.GetOrdinal("SecondoTelefono")) ? null : reader.GetString(reader.GetOrdinal("SecondoTelefono"));
                    client.OtherProvince = reader.IsDBNull(reader.GetOrdinal("SecondaProvincia")) ? null : reader.GetString(reader.GetOrdinal("SecondaProvincia"));
                    client.OtherMobile = reader.IsDBNull(reader.GetOrdinal("SecondoCellulare")) ? null : reader.GetString(reader.GetOrdinal("SecondoCellulare"));
                    client.Active = reader.IsDBNull(reader.GetOrdinal("Attivo")) ? false : reader.GetBoolean(reader.GetOrdinal("Attivo"));

                    // The client is added before its invoices are read, so the SaveChanges calls
                    // inside InvoicesBulkCopy commit this client together with its invoices.
                    ctx.Clients.Add(client);
                    InvoicesBulkCopy(client, clientID.ToString());
                }

                // Commits anything still pending after the last client. If the loop threw earlier,
                // this save is skipped.
                ctx.SaveChanges();
                reader.Close();
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        #endregion

        #region Invoices

        /// <summary>
        /// Reads this client's invoices from two tables, first Fatture and then FattureXML. It adds
        /// each one to client.Invoices after its lines and totals are filled in, then saves once. A
        /// throw while reading the first table also skips the second table, and the message box is
        /// the only sign of it.
        /// </summary>
        private void InvoicesBulkCopy(Client client, string clientID)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connectionStringToOldDB))
            {
                try
                {

                    conn.Open();
                    SqlCeCommand command = new SqlCeCommand("SELECT Data, Stato, TotaleDovuto, TipoDocumento, Seriale, IdCliente, Spese, IvaSuSpese, ImportoSpese, TotaleDocumento, TotaleIva, Cassa, Ritenute" +
                                                  " FROM Fatture Where IdCliente=@IdCliente", conn);
                    // The client id is passed as a string, so the match against IdCliente depends
                    // on SQL CE converting between the two types.
                    command.Parameters.AddWithValue("@IdCliente", clientID);
                    SqlCeDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        Invoice invoice = new Invoice();

                        // Date and State keep a missing value as null instead of a default, unlike
                        // the decimal columns, which map null to 0.
                        invoice.Date = reader.IsDBNull(reader.GetOrdinal("Data")) ? (DateTime?)null : reader.GetDateTime(reader.GetOrdinal("Data"));
                        invoice.State = reader.IsDBNull(reader.GetOrdinal("Stato")) ? (bool?)null : reader.GetBoolean(reader.GetOrdinal("Stato"));
                        invoice.DocumentType = reader.IsDBNull(reader.GetOrdinal("TipoDocumento")) ? null : reader.GetString(reader.GetOrdinal("TipoDocumento"));
                        invoice.InvoiceSerial = reader.IsDBNull(reader.GetOrdinal("Seriale")) ? null : reader.GetString(reader.GetOrdinal("Seriale"));
                        invoice.Insurance = reader.IsDBNull(reader.GetOrdinal("Cassa")) ? false : reader.GetBoolean(reader.GetOrdinal("Cassa"));
                        invoice.ExpensesDescription = reader.IsDBNull(reader.GetOrdinal("Spese")) ? null : reader.GetString(reader.GetOrdinal("Spese"));
                        invoice.ExpensesAmount = reader.IsDBNull(reader.GetOrdinal("ImportoSpese")) ? 0 : reader.GetDecimal(reader.GetOrdinal("ImportoSpese"));
                        invoice.VATTotal = reader.IsDBNull(reader.GetOrdinal("TotaleIva")) ? 0 : reader.GetDecimal(reader.GetOrdinal("TotaleIva"));
                        invoice.TotalDocument = reader.IsDBNull(reader.GetOrdinal("TotaleDocumento")) ? 0 : reader.GetDecimal(reader.GetOrdinal("TotaleDocumento"));
                        invoice.Holding = reader.IsDBNull(reader.GetOrdinal("Ritenute")) ? false : reader.GetBoolean(reader.GetOrdinal("Ritenute"));
                        invoice.Total = reader.IsDBNull(reader.GetOrdinal("TotaleDovuto")) ? 0 : reader.GetDecimal(reader.GetOrdinal("TotaleDovuto"));
                        // Rows from Fatture are marked as non-PA, and that flag later makes
                        // InvoiceLinesBulkCopy match lines on SerialeFattura. Country and currency
                        // are fixed values because the old columns hold none.
                        invoice.IsPAInvoice = false;
                        invoice.NationalCode = "IT";
                        invoice.Currency = "EUR";

                        string tempVatOnExpenses = reader.IsDBNull(reader.GetOrdinal("IvaSuSpese")) ? null : reader.GetString(reader.GetOrdinal("IvaSuSpese"));
                        // The VAT on expenses is stored as text and parsed as an integer: "22"
                        // becomes 22 and null becomes 0. Text that is not a whole number throws a
                        // FormatException, which ends this client's invoice import.
                        int vatOnExpensesRate = tempVatOnExpenses == null ? 0 : Convert.ToInt32(tempVatOnExpenses);

                        // The parsed rate is matched against VAT.Value. First throws when no VAT
                        // has that value, so a VAT with value 0 must exist for invoices with no
                        // expense VAT.
                        invoice.VATOnExpenses = ctx.VATs.Where(v => v.Value == vatOnExpensesRate).First();

                        // Lines must be attached before the three calculations below, because each
                        // of them sums over invoice.InvoiceLines.
                        InvoiceLinesBulkCopy(invoice, invoice.InvoiceSerial, invoice.IsPAInvoice);

                        // A Calculate method returns null after showing an error, and
                        // Convert.ToDecimal turns that null into 0, so a failed calculation is
                        // stored as 0.
                        invoice.InsuranceAmount = Convert.ToDecimal(CalculateInsurance(invoice));
                        invoice.NetTotal = Convert.ToDecimal(CalculateNetTotal(invoice));
                        invoice.HoldingAmount = Convert.ToDecimal(CalculateHolding(invoice));

                        client.Invoices.Add(invoice);
                    }

                    // Closed before the second command runs on the same connection.
                    reader.Close();

                    #region Invoices PA
                    // Second pass for PA invoices. It reads the same fields as the first, except
                    // that the serial comes from NumeroSeriale instead of Seriale.
                    SqlCeCommand commandPA = new SqlCeCommand("SELECT Data, Stato, TotaleDovuto, TipoDocumento, NumeroSeriale, IdCliente, Spese, IvaSuSpese, ImportoSpese, TotaleDocumento, TotaleIva, Cassa, Ritenute " +
                      "FROM FattureXML  Where IdCliente=@IdCliente", conn);
                    commandPA.Parameters.AddWithValue("@IdCliente", clientID);
                    SqlCeDataReader readerPA = commandPA.ExecuteReader();

                    while (readerPA.Read())
                    {
                        Invoice invoice = new Invoice();

                        invoice.Date = readerPA.IsDBNull(readerPA.GetOrdinal("Data")) ? (DateTime?)null : readerPA.GetDateTime(readerPA.GetOrdinal("Data"));
                        invoice.State = readerPA.IsDBNull(readerPA.GetOrdinal("Stato")) ? (bool?)null : readerPA.GetBoolean(readerPA.GetOrdinal("Stato"));
                        invoice.DocumentType = readerPA.IsDBNull(readerPA.GetOrdinal("TipoDocumento")) ? null : readerPA.GetString(readerPA.GetOrdinal("TipoDocumento"));
                        invoice.InvoiceSerial = readerPA.IsDBNull(readerPA.GetOrdinal("NumeroSeriale")) ? null : readerPA.GetString(readerPA.GetOrdinal("NumeroSeriale"));
                        invoice.Insurance = readerPA.IsDBNull(readerPA.GetOrdinal("Cassa")) ? false : readerPA.GetBoolean(readerPA.GetOrdinal("Cassa"));
                        invoice.ExpensesDescription = readerPA.IsDBNull(readerPA.GetOrdinal("Spese")) ? null : readerPA.GetString(readerPA.GetOrdinal("Spese"));
                        invoice.ExpensesAmount = readerPA.IsDBNull(readerPA.GetOrdinal("ImportoSpese")) ? 0 : readerPA.GetDecimal(readerPA.GetOrdinal("ImportoSpese"));
                        invoice.VATTotal = readerPA.IsDBNull(readerPA.GetOrdinal("TotaleIva")) ? 0 : readerPA.GetDecimal(readerPA.GetOrdinal("TotaleIva"));
                        invoice.TotalDocument = readerPA.IsDBNull(readerPA.GetOrdinal("TotaleDocumento")) ? 0 : readerPA.GetDecimal(readerPA.GetOrdinal("TotaleDocumento"));
                        invoice.Holding = readerPA.IsDBNull(readerPA.GetOrdinal("Ritenute")) ? false : readerPA.GetBoolean(readerPA.GetOrdinal("Ritenute"));
                        invoice.Total = readerPA.IsDBNull(readerPA.GetOrdinal("TotaleDovuto")) ? 0 : readerPA.GetDecimal(readerPA.GetOrdinal("TotaleDovuto"));
                        // Marking the invoice as PA makes InvoiceLinesBulkCopy match its lines on
                        // SerialeFatturaXML instead of SerialeFattura.
                        invoice.IsPAInvoice = true;
                        invoice.NationalCode = "IT";
                        invoice.Currency = "EUR";


                        string tempVatOnExpenses = readerPA.IsDBNull(readerPA.GetOrdinal("IvaSuSpese")) ? null : readerPA.GetString(readerPA.GetOrdinal("IvaSuSpese"));
                        int vatOnExpensesRate = tempVatOnExpenses == null ? 0 : Convert.ToInt32(tempVatOnExpenses);

                        invoice.VATOnExpenses = ctx.VATs.Where(v => v.Value == vatOnExpensesRate).First();

                        InvoiceLinesBulkCopy(invoice, invoice.InvoiceSerial, invoice.IsPAInvoice);

                        invoice.InsuranceAmount = Convert.ToDecimal(CalculateInsurance(invoice));
                        invoice.NetTotal = Convert.ToDecimal(CalculateNetTotal(invoice));
                        invoice.HoldingAmount = Convert.ToDecimal(CalculateHolding(invoice));

                        client.Invoices.Add(invoice);
                    }

                    readerPA.Close();
                    #endregion
                    // One save per client covers the invoices from both tables along with the
                    // client that was added before this call.
                    ctx.SaveChanges();
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #endregion

        #region InvoiceLines

        /// <summary>
        /// Builds InvoiceLine entities for one invoice from Prodotti, picking the serial column by
        /// isPa, and adds them to invoice.InvoiceLines. Each call opens its own connection, while
        /// the caller's connection and reader stay open.
        /// </summary>
        private void InvoiceLinesBulkCopy(Invoice invoice, string serial, bool isPa)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connectionStringToOldDB))
            {
                try
                {

                    conn.Open();
                    SqlCeCommand command;
                    // A normal invoice's serial is looked for in SerialeFattura, and a PA
                    // invoice's serial in SerialeFatturaXML, so the same serial text in both
                    // columns never mixes the two kinds of lines.
                    if (!isPa)
                    {
                        command = new SqlCeCommand("SELECT Descrizione, Iva, Importo, Linea, UnitaDiMisura, Quantità, ImportoTotale, Ritenuta, SerialeFattura, SerialeFatturaXML, ACassa From Prodotti WHERE SerialeFattura=@SerialeFattura", conn);
                        command.Parameters.AddWithValue("@SerialeFattura", serial);
                    }
                    else
                    {
                        command = new SqlCeCommand("SELECT Descrizione, Iva, Importo, Linea, UnitaDiMisura, Quantità, ImportoTotale, Ritenuta, SerialeFattura, SerialeFatturaXML, ACassa From Prodotti WHERE SerialeFatturaXML=@SerialeFatturaXML", conn);
                        command.Parameters.AddWithValue("@SerialeFatturaXML", serial);
                    }

                    SqlCeDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        InvoiceLine invoiceLine = new InvoiceLine();

                        // A null line number becomes 0, so lines without a number all share 0.
                        invoiceLine.LineNumber = reader.IsDBNull(reader.GetOrdinal("Linea")) ? 0 : reader.GetInt32(reader.GetOrdinal("Linea"));
                        invoiceLine.Description = reader.IsDBNull(reader.GetOrdinal("Descrizione")) ? null : reader.GetString(reader.GetOrdinal("Descrizione"));
                        invoiceLine.UnitMeasure = reader.IsDBNull(reader.GetOrdinal("UnitaDiMisura")) ? null : reader.GetString(reader.GetOrdinal("UnitaDiMisura"));
                        // Quantity and total are stored as text and parsed with the current
                        // culture: under an Italian culture "2,5" becomes 2.5. Text that cannot be
                        // parsed throws, and the catch below then drops every line not yet added
                        // to this invoice.
                        invoiceLine.Quantity = reader.IsDBNull(reader.GetOrdinal("Quantità")) ? 0 : System.Convert.ToDouble(reader.GetString(reader.GetOrdinal("Quantità")));
                        invoiceLine.TotalPrice = reader.IsDBNull(reader.GetOrdinal("ImportoTotale")) ? 0 : System.Convert.ToDecimal(reader.GetString(reader.GetOrdinal("ImportoTotale")));
                        decimal tempQty = System.Convert.ToDecimal(invoiceLine.Quantity);
                        // Unit price is derived, not read: 150 total over quantity 3 gives 50. A
                        // zero quantity, including a null one mapped to 0, keeps the total as price.
                        invoiceLine.ElementPrice = tempQty == 0 ? invoiceLine.TotalPrice : invoiceLine.TotalPrice / tempQty;
                        invoiceLine.Holding = reader.IsDBNull(reader.GetOrdinal("Ritenuta")) ? false : reader.GetBoolean(reader.GetOrdinal("Ritenuta"));
                        invoiceLine.Insurance = reader.IsDBNull(reader.GetOrdinal("ACassa")) ? false : reader.GetBoolean(reader.GetOrdinal("ACassa"));

                        // VAT is matched by Code here, not by Value as the VAT on expenses is.
                        string tempVatValue = reader.IsDBNull(reader.GetOrdinal("Iva")) ? null : reader.GetString(reader.GetOrdinal("Iva"));
                        // A missing VAT code is handled locally: the line keeps a null VAT and the
                        // import goes on instead of aborting.
                        try
                        {
                            if (tempVatValue != null)
                                invoiceLine.VAT = ctx.VATs.Where(l => l.Code == tempVatValue).First();
                        }
                        catch
                        {
                            invoiceLine.VAT = null;
                        }


                        invoice.InvoiceLines.Add(invoiceLine);
                    }

                    reader.Read();
                    // Saves whatever the shared context is tracking at this point, which includes
                    // the client added by ClientBulkCopy.
                    ctx.SaveChanges();
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #endregion

        #region Totals

        /// <summary>
        /// Adds up the insurance contribution over lines flagged Insurance. For each such line it
        /// first takes TotalPrice times InsuranceRatioTotal/100 as the taxable base, then applies
        /// InsuranceRatio/100 to that base. With TotalPrice 1000, ratio total 100 and ratio 4, the
        /// result is 1000 × 1 × 0.04 = 40. Lines not flagged add nothing, and if no line is flagged
        /// the result is 0.
        /// </summary>
        private decimal? CalculateInsurance(Invoice invoice)
        {
            int divideWith100 = 100;

            try
            {
                decimal tempInsuranceAmount = 0;
                decimal tempTaxable = 0;
                for (int i = 0; i < invoice.InvoiceLines.Count; i++)
                {
                    decimal tempInsuranceRatio = Convert.ToDecimal(mainUser.InsuranceRatio);
                    if (invoice.InvoiceLines[i].Insurance)
                    {
                        decimal temp = Convert.ToDecimal(invoice.InvoiceLines[i].TotalPrice);
                        // tempTaxable is overwritten for each line; only tempInsuranceAmount
                        // carries over between lines.
                        tempTaxable = temp * Convert.ToDecimal(mainUser.InsuranceRatioTotal / divideWith100);
                        tempInsuranceAmount += tempTaxable * (tempInsuranceRatio / 100);
                    }
                }

                return tempInsuranceAmount;

            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        /// Adds up the holding over lines flagged Holding, using mainUser's ratios the same way
        /// CalculateInsurance does. With TotalPrice 1000, HoldingRatioTotal 100 and HoldingRatio
        /// 20, the result is 0.2 × 1000 = 200.
        /// </summary>
        private decimal? CalculateHolding(Invoice invoice)
        {
            try
            {
                decimal taxable = 0;
                for (int i = 0; i < invoice.InvoiceLines.Count; i++)
                {
                    if (invoice.InvoiceLines[i].Holding)
                    {
                        decimal holdingPercentage = Convert.ToDecimal(mainUser.HoldingRatio);
                        decimal holdingPercentageForCalculation = Convert.ToDecimal(mainUser.HoldingRatioTotal);
                        decimal holding = holdingPercentage / 100;
                        decimal taxableHolding = holdingPercentageForCalculation / 100 * invoice.InvoiceLines[i].TotalPrice;
                        taxable += holding * taxableHolding;
                    }
                }
                return taxable;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        /// Sums TotalPrice over all lines, whatever their Insurance, Holding or VAT settings, and
        /// then adds ExpensesAmount. Lines of 150 and 50 with expenses of 10 give 210. No VAT is
        /// included.
        /// </summary>
        private decimal? CalculateNetTotal(Invoice invoice)
        {
            try
            {
                decimal tempNetTotal = 0;

                for (int i = 0; i < invoice.InvoiceLines.Count; i++)
                {
                    tempNetTotal += invoice.InvoiceLines[i].TotalPrice;
                }

                return tempNetTotal + invoice.ExpensesAmount;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        #endregion
    }
}
