/*
 * Builds an Italian FatturaPA electronic invoice (FatturaElettronica) from the program's Invoice
 * and User when the object is constructed. The header holds the transmission, seller and buyer
 * data, and the body holds the document data, the optional cash-fund and withholding blocks and a
 * single payment. Each invoice line becomes a detail line that is recorded in m_cAllLines, while
 * the document itself starts with at most the expenses line. Zero-rate lines are also kept in
 * m_cZeroVatLines, paired by index with NatureZeroList, whose Nature the user must fill in.
 * UpdateAvailableLines lists the built lines not yet in the document, and SaveXmlExecute renumbers
 * the document's lines, builds the summary rows and passes a deep copy to XmlCreation.WriteXML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Fatturo.Models;
using Fatturo.Utilities;
using Microsoft.Win32;

namespace Fatturo.ViewModel
{
    /// <summary>
    /// Procedura di creazione della fattura elettronica (FatturaPA): costruisce la FatturaElettronica
    /// dalla fattura aperta, dall'utente (cedente) e dal cliente (cessionario); le schede della
    /// procedura completano quello che la fattura non contiene, poi XmlCreation scrive il file.
    /// </summary>
    public class XMLCreationViewModel : BaseClass
    {
        #region Variabili

        /// <summary>
        /// La fattura elettronica in costruzione.
        /// </summary>
        public FatturaElettronica invoice;

        /// <summary>
        /// Tutte le righe costruite dalla fattura; il documento ne contiene quelle associate (e le spese).
        /// </summary>
        private readonly List<DettaglioLinee> m_cAllLines = new List<DettaglioLinee>();

        /// <summary>
        /// Le righe ad aliquota zero, nello stesso ordine di NatureZeroList.
        /// </summary>
        private readonly List<DettaglioLinee> m_cZeroVatLines = new List<DettaglioLinee>();

        /// <summary>
        /// La riga delle spese, sempre nel documento e ultima.
        /// </summary>
        private DettaglioLinee m_cExpensesLine;

        private ObservableCollection<DettaglioLinee> m_cAvailableLines = new ObservableCollection<DettaglioLinee>();
        /// <summary>
        /// The starting value is the first entry of VATEsigList; SaveXmlExecute passes it to
        /// WriteXML as it stands.
        /// </summary>
        private string m_csVATEsig = "IVA ad esigibilità immediata";
        private ICommand m_cNotifyCommand;
        private ICommand m_cSaveXmlCommand;
        private ICommand m_cAddAttachmentCommand;

        #endregion

        #region Costruttori

        /// <summary>
        /// cInvoice and cUser are dereferenced without checks. A null cInvoice.Client is replaced
        /// by an empty InvClient, so the buyer block is still built, with empty fields.
        /// </summary>
        public XMLCreationViewModel(Invoice cInvoice, User cUser)
        {
            invoice = new FatturaElettronica();
            invoice.FatturaElettronicaHeader = new FatturaElettronicaHeader();
            invoice.FatturaElettronicaHeader.DatiTrasmissione = new DatiTrasmissione();
            // The transmitter code is the user's tax code, or the VAT number when the tax code is
            // null or empty.
            invoice.FatturaElettronicaHeader.DatiTrasmissione.IdTrasmittente = new IdTrasmittente { IdPaese = "IT", IdCodice = String.IsNullOrEmpty(cUser.TaxCode) ? cUser.VAT : cUser.TaxCode };
            // "D3" pads the serial to at least three digits: 7 gives "007", 1234 stays "1234".
            invoice.FatturaElettronicaHeader.DatiTrasmissione.ProgressivoInvio = cInvoice.IntInvoiceSerial.ToString("D3");
            invoice.FatturaElettronicaHeader.DatiTrasmissione.FormatoTrasmissione = "FPA12";
            invoice.FatturaElettronicaHeader.DatiTrasmissione.CodiceDestinatario = cInvoice.Client != null ? cInvoice.Client.CodUniOu : null;

            invoice.FatturaElettronicaHeader.CedentePrestatore = new CedentePrestatore();
            invoice.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici = new DatiAnagrafici
            {
                IdFiscaleIVA = new IdFiscaleIVA { IdPaese = "IT", IdCodice = cUser.VAT },
                CodiceFiscale = cUser.TaxCode,
                Anagrafica = new Anagrafica { Denominazione = cUser.CompanyName },
                RegimeFiscale = String.IsNullOrEmpty(cUser.TaxSystem) ? "RF01" : cUser.TaxSystem
            };
            invoice.FatturaElettronicaHeader.CedentePrestatore.Sede = new Sede { Indirizzo = cUser.Address, CAP = cUser.ZipCode, Comune = cUser.City, Provincia = cUser.Province, Nazione = "IT" };
            invoice.FatturaElettronicaHeader.CedentePrestatore.Contatti = new Contatti { Telefono = cUser.Phone, Fax = cUser.Fax, Email = cUser.E_mail };

            invoice.FatturaElettronicaHeader.CessionarioCommittente = new CessionarioCommittente();
            InvClient cClient = cInvoice.Client ?? new InvClient();
            // A physical person supplies VAT and TaxCode, a company supplies CompanyVATNumber and
            // CompanyTaxCode.
            string csVat = cClient.IsPhysicalPerson ? cClient.VAT : cClient.CompanyVATNumber;
            invoice.FatturaElettronicaHeader.CessionarioCommittente.DatiAnagrafici = new DatiAnagrafici
            {
                IdFiscaleIVA = String.IsNullOrEmpty(csVat) ? null : new IdFiscaleIVA { IdPaese = "IT", IdCodice = csVat },
                CodiceFiscale = cClient.IsPhysicalPerson ? cClient.TaxCode : cClient.CompanyTaxCode,
                Anagrafica = cClient.IsPhysicalPerson ? new Anagrafica { Nome = cClient.Name, cognome = cClient.Surname } : new Anagrafica { Denominazione = cClient.CompanyName }
            };
            invoice.FatturaElettronicaHeader.CessionarioCommittente.Sede = new Sede { Indirizzo = cClient.Address, NumeroCivico = cClient.AddressNumber, CAP = cClient.ZipCode, Comune = cClient.City, Provincia = cClient.Province, Nazione = "IT" };

            invoice.FatturaElettronicaBody = new FatturaElettronicaBody();
            invoice.FatturaElettronicaBody.DatiGenerali = new DatiGenerali();
            invoice.FatturaElettronicaBody.DatiGenerali.DatiDDT = new ObservableCollection<DatiDDT>();
            invoice.FatturaElettronicaBody.DatiGenerali.TempDatiContratto = new ObservableCollection<DatiContratto>();
            DatiGeneraliDocumento cDocument = new DatiGeneraliDocumento();
            // Only the exact text "Nota credito" gives TD04; every other value gives TD01. TD06 is
            // not chosen here but passed to WriteXML through DocumentTypeTD06Checked.
            cDocument.TipoDocumento = cInvoice.DocumentType == "Nota credito" ? "TD04" : "TD01";
            // La nota di credito ha nel programma quantità e importi negativi; il TD04 li porta positivi
            decimal dSign = cDocument.TipoDocumento == "TD04" ? -1 : 1;
            cDocument.Divisa = "EUR";
            // A missing date leaves Data null.
            cDocument.Data = cInvoice.Date.HasValue ? cInvoice.Date.Value.ToString("yyyy-MM-dd") : null;
            cDocument.Numero = cInvoice.InvoiceSerial;
            // With dSign -1, a credit note total of -1220.5 is written as "1220.50".
            cDocument.ImportoTotaleDocumento = Amount(dSign * cInvoice.TotalDocument);
            cDocument.DatiCassaPrevidenziale = new List<DatiCassaPrevidenziale>();
            // The cash-fund block is added only when the invoice has insurance and the user has a
            // fund; otherwise the list stays empty and SaveXmlExecute adds nothing for it.
            if (cInvoice.Insurance && cUser.InsuranceFund != null)
            {
                // The taxable base is each insured line's TotalPrice times InsuranceRatioTotal /
                // 100: an insured 1000 at a ratio total of 100 gives "1000.00". The VAT rate is
                // taken from the first invoice line only, or 0 when there are no lines or that
                // rate is null. SaveXmlExecute matches summary rows on this rate string.
                cDocument.DatiCassaPrevidenziale.Add(new DatiCassaPrevidenziale
                {
                    TipoCassa = cUser.InsuranceFund.Code,
                    AlCassa = Amount(cUser.InsuranceRatio ?? 0),
                    ImportoContributoCassa = Amount(dSign * cInvoice.InsuranceAmount),
                    // Il contributo è calcolato (Calculus.CalculateInsurance) sulle sole righe con cassa
                    ImponibileCassa = Amount(dSign * cInvoice.InvoiceLines.Where(l => l.Insurance).Sum(l => l.TotalPrice * (cUser.InsuranceRatioTotal ?? 0) / 100)),
                    AliquotaIVA = cInvoice.InvoiceLines.Count > 0 && cInvoice.InvoiceLines[0].VAT != null ? Amount(cInvoice.InvoiceLines[0].VAT.Value) : Amount(0),
                    Ritenuta = cInvoice.Holding ? "SI" : null
                });
            }
            if (cInvoice.Holding)
            {
                // The withholding amount is signed like the other amounts, the rate is the user's
                // HoldingRatio or 0, and the payment reason is always "A".
                cDocument.DatiRitenuta = new DatiRitenuta
                {
                    // RT01/RT02: il cedente (l'utente) è persona fisica (codice fiscale di 16 caratteri) o giuridica
                    TipoRitenuta = cUser.TaxCode != null && cUser.TaxCode.Length == 16 ? "RT01" : "RT02",
                    ImportoRitenuta = Amount(dSign * cInvoice.HoldingAmount),
                    AliquotaRitenuta = Amount(cUser.HoldingRatio ?? 0),
                    CausalePagamento = "A"
                };
            }
            invoice.FatturaElettronicaBody.DatiGenerali.DatiGeneraliDocumento = cDocument;

            invoice.FatturaElettronicaBody.DatiBeniServizi = new DatiBeniServizi();
            invoice.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee = new ObservableCollection<DettaglioLinee>();
            // Each invoice line is only recorded through AddLine, not added to the document's
            // DettaglioLinee; lines enter the document later from AvailableLines.
            foreach (InvoiceLine cLine in cInvoice.InvoiceLines)
            {
                DettaglioLinee cDetail = new DettaglioLinee();
                cDetail.Descrizione = cLine.Description;
                // Quantity and total are multiplied by dSign while the unit price is written as
                // stored: in a TD04, quantity -2 and total -100 become "2.00" and "100.00".
                cDetail.Quantita = Amount(dSign * Convert.ToDecimal(cLine.Quantity));
                cDetail.UnitaMisura = cLine.UnitMeasure;
                cDetail.PrezzoUnitario = Amount(cLine.ElementPrice);
                cDetail.PrezzoTotale = Amount(dSign * cLine.TotalPrice);
                cDetail.AliquotaIVA = Amount(cLine.VAT != null ? cLine.VAT.Value : 0);
                // A line is marked for withholding only when both the invoice and the line have
                // it.
                cDetail.Ritenuta = cInvoice.Holding && cLine.Holding ? "SI" : null;
                // Period dates are written as dd/MM/yyyy, while the document date above uses
                // yyyy-MM-dd.
                cDetail.DataInizioPeriodo = cLine.StartPeriod.HasValue ? cLine.StartPeriod.Value.ToString("dd/MM/yyyy") : null;
                cDetail.DataFinePeriodo = cLine.EndPeriod.HasValue ? cLine.EndPeriod.Value.ToString("dd/MM/yyyy") : null;
                // The signed amount is passed, so zero-rate entries in NatureZeroList carry the
                // amount as written in the document.
                AddLine(cDetail, dSign * cLine.TotalPrice);
            }
            // Le spese sono una riga del documento, alla loro aliquota
            if (cInvoice.ExpensesAmount != 0)
            {
                // Created only for a nonzero amount, so m_cExpensesLine stays null otherwise.
                // Quantity and unit of measure are left unset.
                m_cExpensesLine = new DettaglioLinee();
                m_cExpensesLine.Descrizione = String.IsNullOrEmpty(cInvoice.ExpensesDescription) ? "Spese" : cInvoice.ExpensesDescription;
                m_cExpensesLine.PrezzoUnitario = m_cExpensesLine.PrezzoTotale = Amount(dSign * cInvoice.ExpensesAmount);
                m_cExpensesLine.AliquotaIVA = Amount(cInvoice.VATOnExpenses != null ? cInvoice.VATOnExpenses.Value : 0);
                AddLine(m_cExpensesLine, dSign * cInvoice.ExpensesAmount);
                invoice.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee.Add(m_cExpensesLine);
            }

            // The single payment (TP02, MP05, the user's IBAN, the signed invoice Total) is the
            // element the Pagamento property reads at index 0.
            invoice.FatturaElettronicaBody.DatiPagamento = new ObservableCollection<DatiPagamento>();
            invoice.FatturaElettronicaBody.DatiPagamento.Add(new DatiPagamento
            {
                CondizioniPagamento = "TP02",
                DettaglioPagamento = new DettaglioPagamento { ModalitaPagamento = "MP05", ImportoPagamento = Amount(dSign * cInvoice.Total), IBAN = cUser.IBAN }
            });
            // These collections start empty; AddAttachmentExecute fills Allegati.
            invoice.FatturaElettronicaBody.CodiceArticolo = new ObservableCollection<CodiceArticolo>();
            invoice.FatturaElettronicaBody.AltriDatiGestionali = new ObservableCollection<AltriDatiGestionali>();
            invoice.FatturaElettronicaBody.Allegati = new ObservableCollection<Allegati>();
        }

        #endregion

        #region Proprietà

        public FatturaElettronica Invoice
        {
            get { return invoice; }
        }

        public string ProgressivoInvio
        {
            get { return invoice.FatturaElettronicaHeader.DatiTrasmissione.ProgressivoInvio; }
            set { invoice.FatturaElettronicaHeader.DatiTrasmissione.ProgressivoInvio = value; OnPropertyChanged("ProgressivoInvio"); }
        }

        /// <summary>
        /// Relies on the constructor having added exactly one payment at index 0.
        /// </summary>
        public DatiPagamento Pagamento
        {
            get { return invoice.FatturaElettronicaBody.DatiPagamento[0]; }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification; it is read only when the file
        /// is saved.
        /// </summary>
        public bool DocumentTypeTD06Checked { get; set; }

        /// <summary>
        /// One entry per zero-rate line, in the same order as m_cZeroVatLines, so an entry's index
        /// finds its line.
        /// </summary>
        public ObservableCollection<NatureOnZeroVat> NatureZeroList { get; } = new ObservableCollection<NatureOnZeroVat>();

        public List<string> Natures { get; } = new List<string>
        {
            "N1 - escluse ex art. 15", "N2 - non soggette", "N3 - non imponibili", "N4 - esenti", "N5 - regime del margine", "N6 - inversione contabile"
        };

        public string VATEsig
        {
            get { return m_csVATEsig; }
            set { m_csVATEsig = value; OnPropertyChanged("VATEsig"); }
        }

        public List<string> VATEsigList { get; } = new List<string> { "IVA ad esigibilità immediata", "IVA ad esigibilità differita", "Scissione dei pagamenti" };

        public List<string> ContractTypes { get; } = new List<string> { "ACQUISTO", "CONTRATTO", "CONVENZIONE", "RICEZIONE", "FATTURE COLLEGATE" };

        /// <summary>
        /// Le righe della fattura non ancora nel documento (finestra di associazione).
        /// </summary>
        public ObservableCollection<DettaglioLinee> AvailableLines
        {
            get { return m_cAvailableLines; }
            set { m_cAvailableLines = value; OnPropertyChanged("AvailableLines"); }
        }

        #endregion

        #region Metodi

        /// <summary>
        /// Builds a new collection on each call, so the setter notifies the view. It holds the
        /// lines of m_cAllLines that the document's DettaglioLinee does not contain, in build
        /// order. The expenses line sits in the document from the start, so it is not listed while
        /// it stays there.
        /// </summary>
        public void UpdateAvailableLines()
        {
            AvailableLines = new ObservableCollection<DettaglioLinee>(m_cAllLines.Where(l => !invoice.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee.Contains(l)));
        }

        /// <summary>
        /// Una riga costruita dalla fattura; quella ad aliquota zero chiede la sua natura.
        /// </summary>
        private void AddLine(DettaglioLinee cDetail, decimal dAmount)
        {
            cDetail.NumeroLinea = m_cAllLines.Count + 1;
            cDetail.CodiceArticolo = new List<CodiceArticolo>();
            cDetail.AltriDatiGestionali = new List<AltriDatiGestionali>();
            m_cAllLines.Add(cDetail);
            // The test compares the formatted text, and Amount gives "0.00" for any zero rate, so
            // every line at 0% is caught.
            if (cDetail.AliquotaIVA == "0.00")
            {
                m_cZeroVatLines.Add(cDetail);
                // The entry starts with no Nature, which keeps CanSaveXmlExecute false until the
                // user picks one.
                NatureZeroList.Add(new NatureOnZeroVat { Amount = dAmount });
            }
        }

        /// <summary>
        /// Two decimals, a period as separator and no thousands grouping: 1234.5 gives "1234.50".
        /// Every amount and rate in the document goes through this method.
        /// </summary>
        private static string Amount(decimal dValue)
        {
            return dValue.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Commas are turned into periods before the invariant parse, so "12,50" and "12.50" both
        /// give 12.5.
        /// </summary>
        private static decimal Value(string csAmount)
        {
            return Convert.ToDecimal(csAmount.Replace(",", "."), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copia profonda del documento: XmlCreation converte sul posto quello che riceve.
        /// </summary>
        private static object Copy(object cSource)
        {
            // Null, strings and value types are returned as they are: strings cannot be changed,
            // and value types are copied on assignment.
            if (cSource == null || cSource is string || cSource.GetType().IsValueType)
                return cSource;
            // Every type that is copied needs a parameterless constructor; otherwise
            // CreateInstance throws, and SaveXmlExecute's catch reports the error.
            object cCopy = Activator.CreateInstance(cSource.GetType());
            // For a list, only its items are copied, each one deeply, into the new list; the
            // list's own fields are not walked.
            if (cSource is IList)
            {
                foreach (object cItem in (IList)cSource)
                    ((IList)cCopy).Add(Copy(cItem));
                return cCopy;
            }
            // The loop walks each base type with DeclaredOnly, so private fields of base classes
            // are copied too. Delegate fields, such as event handlers, are skipped, so the copy
            // has no subscribers.
            for (Type cType = cSource.GetType(); cType != null; cType = cType.BaseType)
                foreach (FieldInfo cField in cType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(cField.FieldType))
                        cField.SetValue(cCopy, Copy(cField.GetValue(cSource)));
            return cCopy;
        }

        #endregion

        #region Comandi

        private bool CanNotifyExecute(object param)
        {
            // Enabled only for a string parameter, the cast NotifyExecute relies on.
            return param is string;
        }

        /// <summary>
        /// Passi della procedura e finestre di aiuto: il parametro è il messaggio da inviare.
        /// </summary>
        private void NotifyExecute(object param)
        {
            App.Msn.NotifyColleagues((string)param);
        }

        public ICommand NotifyCommand
        {
            get { return m_cNotifyCommand ?? (m_cNotifyCommand = new RelayCommand<object>(NotifyExecute, CanNotifyExecute)); }
        }

        private bool CanSaveXmlExecute(object param)
        {
            // Needs at least one document line besides the expenses line, and a Nature for every
            // zero-rate line built. The check covers all of NatureZeroList, including lines never
            // added to the document.
            return invoice.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee.Any(l => l != m_cExpensesLine) && NatureZeroList.All(n => !String.IsNullOrEmpty(n.Nature));
        }

        /// <summary>
        /// Numera le righe del documento, una riga di riepilogo per riga (il contributo cassa in quella
        /// della sua aliquota), e scrive il file XML da una copia del documento.
        /// </summary>
        private void SaveXmlExecute(object param)
        {
            try
            {
                ObservableCollection<DettaglioLinee> cLines = invoice.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee;
                List<DatiRiepilogo> cSummary = new List<DatiRiepilogo>();
                ObservableCollection<NatureOnZeroVat> cNatures = new ObservableCollection<NatureOnZeroVat>();
                // Removing the expenses line and adding it again moves it to the end. When there
                // is no expenses line, Remove(null) returns false and nothing is added.
                if (cLines.Remove(m_cExpensesLine))
                {
                    cLines.Add(m_cExpensesLine);
                }
                for (int i = 0; i < cLines.Count; i++)
                {
                    // Lines are renumbered 1..n in document order.
                    cLines[i].NumeroLinea = i + 1;
                    decimal dTotal = Value(cLines[i].PrezzoTotale);
                    // Each line gets its own summary row; rows are not grouped by rate. The tax is
                    // rounded per line with Math.Round's default midpoint-to-even rule: 10.55 at
                    // 22.00 gives 2.321, written "2.32".
                    cSummary.Add(new DatiRiepilogo { AliquotaIVA = cLines[i].AliquotaIVA, ImponibileImporto = Amount(dTotal), Imposta = Amount(Math.Round(dTotal * Value(cLines[i].AliquotaIVA) / 100, 2)) });
                    // Natures are collected in document order; a line's nature is found through
                    // its index in m_cZeroVatLines.
                    if (m_cZeroVatLines.Contains(cLines[i]))
                    {
                        cNatures.Add(NatureZeroList[m_cZeroVatLines.IndexOf(cLines[i])]);
                    }
                }
                // Each fund's contribution is added to the first row with the same rate text, and
                // the tax is then recomputed on the whole row. A row of 1000.00 at "22.00" plus
                // 40.00 becomes 1040.00 with tax 228.80; with no such row, a new one starting from
                // 0.00 is made.
                foreach (DatiCassaPrevidenziale cFund in invoice.FatturaElettronicaBody.DatiGenerali.DatiGeneraliDocumento.DatiCassaPrevidenziale)
                {
                    DatiRiepilogo cRow = cSummary.FirstOrDefault(r => r.AliquotaIVA == cFund.AliquotaIVA);
                    if (cRow == null)
                    {
                        cRow = new DatiRiepilogo { AliquotaIVA = cFund.AliquotaIVA, ImponibileImporto = Amount(0) };
                        cSummary.Add(cRow);
                    }
                    decimal dTaxable = Value(cRow.ImponibileImporto) + Value(cFund.ImportoContributoCassa);
                    cRow.ImponibileImporto = Amount(dTaxable);
                    cRow.Imposta = Amount(Math.Round(dTaxable * Value(cRow.AliquotaIVA) / 100, 2));
                }
                // The summary is stored on the live document and rebuilt from scratch on each
                // save.
                invoice.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo = cSummary;
                // WriteXML gets a copy, so the live document keeps its values and a later save
                // starts from the same data.
                new XmlCreation().WriteXML((FatturaElettronica)Copy(invoice), DocumentTypeTD06Checked, cNatures, VATEsig);
            }
            catch (Exception ex)
            {
                // The renumbering and the moved expenses line stay in place when a later step
                // throws.
                DevExpress.Xpf.Core.DXMessageBox.Show("Si è verificato un problema.\nMessaggio dell'errore: " + ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand SaveXmlCommand
        {
            get { return m_cSaveXmlCommand ?? (m_cSaveXmlCommand = new RelayCommand<object>(SaveXmlExecute, CanSaveXmlExecute)); }
        }

        private bool CanAddAttachmentExecute(object param)
        {
            // Always enabled.
            return true;
        }

        private void AddAttachmentExecute(object param)
        {
            OpenFileDialog cDialog = new OpenFileDialog();
            // An attachment is added only when the dialog is confirmed. It stores the file name
            // and full path without reading the file, and the same file can be added more than
            // once.
            if (cDialog.ShowDialog() == true)
            {
                invoice.FatturaElettronicaBody.Allegati.Add(new Allegati { NomeAttachment = Path.GetFileName(cDialog.FileName), Percorso = cDialog.FileName });
            }
        }

        public ICommand AddAttachmentCommand
        {
            get { return m_cAddAttachmentCommand ?? (m_cAddAttachmentCommand = new RelayCommand<object>(AddAttachmentExecute, CanAddAttachmentExecute)); }
        }

        #endregion
    }
}
