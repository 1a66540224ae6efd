/*
 * Rewrites an in-memory invoice model into the form an exchange XML schema expects, then saves it
 * as an XML file. WriteXML first converts the model in place. Dates go from dd/MM/yyyy text to
 * yyyy-MM-dd and decimal commas become dots. Zero-rate nature codes are taken in order from the
 * caller's list, and body-level article codes and management data are copied onto each line.
 * Temporary reference rows are split into five typed lists, and attachments are read from disk as
 * Base64 text. Only if all of that succeeds does it build an XmlSerializer with namespace
 * overrides, propose a file name, show a save dialog and write the file. SerializeBase64 and
 * StringNumberWithPoint are the helpers the conversion step calls.
 */
using Fatturo.Models;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml.Serialization;

namespace Fatturo.Utilities
{
    /// <summary>
    /// Holds no fields, so all state lives in the invoice object passed to WriteXML, which is both
    /// its input and its output.
    /// </summary>
    public class XmlCreation
    {
        
        /// <summary>
        /// Rewrites the invoice in place into the form the exchange schema expects, then asks for a
        /// path and serialises it. The first block's errors are shown and end the method, so a
        /// partly converted invoice is not serialised. Calling this twice on the same
        /// object converts dates already in ISO form and appends article codes and management data
        /// again.
        /// </summary>
        public void WriteXML(FatturaElettronica fatturaElettronica, bool DocumentTypeTD06Checked, ObservableCollection<NatureOnZeroVat> NatureZeroList, string VATEsig)
        {
			// Every conversion step sits in this one try. The first exception from any line, date
			// or attachment skips the remaining steps but leaves the earlier in-place changes on
			// the object.
			try
            {
                // The flag can only set the type; when it is unchecked, the type already on the
                // model is kept.
                if (DocumentTypeTD06Checked)
                {
                    fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiGeneraliDocumento.TipoDocumento = "TD06";
                }

                // c is the read position in NatureZeroList, which is consumed in order, one entry
                // per line whose rate is 0.00. With line rates 22.00, 0.00, 0.00, the second line
                // takes entry 0 and the third takes entry 1. A list shorter than the number of
                // zero-rate lines throws ArgumentOutOfRangeException into the catch below.
                int c = 0;
                for (int i = 0; i < fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee.Count; i++)
                {
                    // Turns a decimal comma into a dot, so '12,50' becomes '12.50'; a value
                    // already using a dot is unchanged, and a null total throws.
                    fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].PrezzoTotale = fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].PrezzoTotale.Replace(",", ".");

                    if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].DataFinePeriodo != null)
                    {
                        // Only the first ten characters are kept, so a day/month/year date
                        // followed by a time still parses. Text shorter than ten characters
                        // throws, and ParseExact throws FormatException on any other shape,
                        // including a date already in yyyy-MM-dd form.
                        string str = fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].DataFinePeriodo.Substring(0, 10);
                        fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].DataFinePeriodo = DateTime.ParseExact(str, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                    }

                    // Same conversion as the end date above; a null start date is left null.
                    if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].DataInizioPeriodo != null)
                    {
                        string str = fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].DataInizioPeriodo.Substring(0, 10);
                        fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].DataInizioPeriodo = DateTime.ParseExact(str, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                    }

                    // The rate is matched as text, so only the exact string '0.00' counts; '0' or
                    // '0,00' would skip the nature assignment.
                    if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].AliquotaIVA == "0.00")
                    {
                        // The first two characters of the list entry become the code, so each
                        // entry's text must start with it; text shorter than two characters
                        // throws.
                        fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].Natura = NatureZeroList[c].Nature.Substring(0, 2);
                        // The summary row is picked by the line's own index i, so DatiRiepilogo
                        // must hold a row at the position of each zero-rate line.
                        fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].Natura = NatureZeroList[c].Nature.Substring(0, 2);


                        // Each of the codes N1 to N6 writes its fixed reference text onto the
                        // summary row; any other code leaves RiferimentoNormativo as it was.
                        if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].Natura == "N1")
                        {
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].RiferimentoNormativo = "ex Art. 15 DPR 633/1972";
                        }

                        else if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].Natura == "N2")
                        {
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].RiferimentoNormativo = "ex Art. 15 DPR 633/1972, L. 244/2007, L. 190/2014";
                        }

                        else if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].Natura == "N3")
                        {
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].RiferimentoNormativo = "Art. 8, 8 bis, 9 DPR 633/1972";
                        }

                        else if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].Natura == "N4")
                        {
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].RiferimentoNormativo = "Art. 10 DPR 633/1972";
                        }
                        else if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].Natura == "N5")
                        {
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].RiferimentoNormativo = "Art. 36-40 DL 41/1995";
                        }
                        else if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].Natura == "N6")
                        {
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].RiferimentoNormativo = "Art. 17 DPR 633/1972";
                        }
                        // Advanced only inside the zero-rate branch, so lines with other rates do
                        // not use up list entries.
                        c++;
                    }

                    if (fatturaElettronica.FatturaElettronicaBody.CodiceArticolo.Count > 0)
                    {
                        // Every body-level article code object is appended to each line's list.
                        // The objects are shared, not copied, and codes a line already holds stay
                        // ahead of the new ones.
                        for (int j = 0; j < fatturaElettronica.FatturaElettronicaBody.CodiceArticolo.Count; j++)
                        {
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].CodiceArticolo.Add(fatturaElettronica.FatturaElettronicaBody.CodiceArticolo[j]);
                        }
                    }


                    // Body-level management data is attached to every line. The same objects are
                    // shared by all lines, so the number conversion and date rewrite below act on
                    // the shared object once for each line; both leave a converted value as it is.
                    if (fatturaElettronica.FatturaElettronicaBody.AltriDatiGestionali.Count > 0)
                    {
                        // format serves only to detect dates that are already converted; temp
                        // receives the parsed value, which is not used.
                        string format = "yyyy-MM-dd";
                        DateTime temp = new DateTime();
                        for (int j = 0; j < fatturaElettronica.FatturaElettronicaBody.AltriDatiGestionali.Count; j++)
                        {
                            if (fatturaElettronica.FatturaElettronicaBody.AltriDatiGestionali[j].RiferimentoNumero != null)
                            {
                                fatturaElettronica.FatturaElettronicaBody.AltriDatiGestionali[j].RiferimentoNumero = StringNumberWithPoint(fatturaElettronica.FatturaElettronicaBody.AltriDatiGestionali[j].RiferimentoNumero);
                            }
                            // The check below reads the line's list at index j, which is the item
                            // just added when the line's list was empty before this loop.
                            fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].AltriDatiGestionali.Add(fatturaElettronica.FatturaElettronicaBody.AltriDatiGestionali[j]);
                            // Text that already parses as yyyy-MM-dd under the current culture is
                            // left alone; a null date is skipped. Anything else must start with a
                            // dd/MM/yyyy date.
                            if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].AltriDatiGestionali[j].RiferimentoData != null && !DateTime.TryParseExact(fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].AltriDatiGestionali[j].RiferimentoData, format, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out temp))
                            {
                                // As with the line dates, a string shorter than ten characters
                                // throws here.
                                string str2 = fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].AltriDatiGestionali[j].RiferimentoData.Substring(0, 10);
                                fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee[i].AltriDatiGestionali[j].RiferimentoData = DateTime.ParseExact(str2, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                            }
                        }
                    }
                }

                // Zero-rate contribution entries take their nature from the same list, but only
                // from entries flagged InsuranceOk, in order.
                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiGeneraliDocumento.DatiCassaPrevidenziale.Count > 0)
                {
                    // Reset so this scan starts at the head of the list, however many entries the
                    // line loop used.
                    c = 0;

                    foreach (DatiCassaPrevidenziale datiCassa in fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiGeneraliDocumento.DatiCassaPrevidenziale)
                    {
                        if (datiCassa.AliquotaIVA == "0.00")
                        {
                            // The scan resumes after the last match. With flags false, true, true
                            // and two zero-rate entries, the first entry takes index 1 and sets c
                            // to 2, and the second takes index 2. An entry that finds no flagged
                            // entry left keeps its Natura unchanged.
                            for(int i = c;  i < NatureZeroList.Count; i++)
                            {
                                if (NatureZeroList[i].InsuranceOk == true)
                                {
                                    datiCassa.Natura = NatureZeroList[i].Nature.Substring(0, 2);
                                    c = i + 1;
                                    break;
                                }
                            }

                        }

                    }
                }

                // TempDatiContratto holds mixed reference rows, and each row's Tipo text decides
                // which of the five typed lists it lands in.
                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto != null)
                {
                    if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto.Count > 0)
                    {
                        // The five lists are replaced rather than appended to, so each call
                        // rebuilds them from the temporary rows. If TempDatiContratto is null or
                        // empty, the lists keep whatever they already held.
                        fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiOrdineAcquisto = new List<DatiOrdineAcquisto>();
                        fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiContratto = new List<DatiContratto>();
                        fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiConvenzione = new List<DatiConvenzione>();
                        fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiRicezione = new List<DatiRicezione>();
                        fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiFattureCollegate = new List<DatiFattureCollegate>();

                        for (int i = 0; i < fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto.Count; i++)
                        {
                            // Tipo is compared exactly and case-sensitively. A row with any other
                            // text is dropped, and a null Tipo throws.
                            if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Tipo.Equals("ACQUISTO"))
                            {
                                DatiOrdineAcquisto order = new DatiOrdineAcquisto();
                                // Line references are copied only when the row has some; otherwise
                                // RiferimentoNumeroLinea stays as the new object created it.
                                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count > 0)
                                {
                                    order.RiferimentoNumeroLinea = new List<string>();
                                    if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count == 0)
                                    {
                                        foreach (var line in fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee)
                                        {
                                            order.RiferimentoNumeroLinea.Add(line.NumeroLinea.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // ToList gives the order its own list, so later changes to
                                        // the temporary row's collection do not reach it.
                                        order.RiferimentoNumeroLinea = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.ToList();
                                    }
                                }
                               

                                order.IdDocumento = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].IdDocumento;
                                // Convert.ToDateTime parses and ToShortDateString formats with the
                                // current culture, and the result must then match dd/MM/yyyy
                                // exactly. This round trip only succeeds when the current
                                // culture's short date pattern is dd/MM/yyyy; otherwise it throws
                                // into the catch.
                                order.Data = DateTime.ParseExact(Convert.ToDateTime(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Data).ToShortDateString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                                order.CodiceCommessaConvenzione = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCommessaConvenzione;

                                // CUP and CIG are copied only when non-empty, so an empty input
                                // leaves the property as the new object has it.
                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP))
                                {
                                    order.CodiceCUP = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP;
                                }

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG))
                                {
                                    order.CodiceCIG = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG;
                                }

                                // Rows keep their input order within each typed list.
                                fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiOrdineAcquisto.Add(order);
                            }
                            else if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Tipo.Equals("CONTRATTO"))
                            {
                                DatiContratto order = new DatiContratto();
                                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count > 0)
                                {
                                    order.RiferimentoNumeroLinea = new ObservableCollection<string>();
                                    if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count == 0)
                                    {
                                        foreach (var line in fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee)
                                        {
                                            order.RiferimentoNumeroLinea.Add(line.NumeroLinea.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // This branch assigns the row's own ObservableCollection
                                        // rather than a copy, so the contract and the temporary
                                        // row share one collection.
                                        order.RiferimentoNumeroLinea = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea;
                                    }
                                }
                                order.IdDocumento = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].IdDocumento;
                                // This branch reads Data as text: its first ten characters must be
                                // a dd/MM/yyyy date, with no culture round trip.
                                string DateInput = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Data.Substring(0, 10);
                                order.Data = DateTime.ParseExact(DateInput, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                                order.CodiceCommessaConvenzione = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCommessaConvenzione;

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP))
                                {
                                    order.CodiceCUP = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP;
                                }

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG))
                                {
                                    order.CodiceCIG = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG;
                                }

                                fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiContratto.Add(order);
                            }
                            else if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Tipo.Equals("CONVENZIONE"))
                            {
                                DatiConvenzione order = new DatiConvenzione();
                                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count > 0)
                                {
                                    order.RiferimentoNumeroLinea = new List<string>();
                                    if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count == 0)
                                    {
                                        foreach (var line in fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee)
                                        {
                                            order.RiferimentoNumeroLinea.Add(line.NumeroLinea.ToString());
                                        }
                                    }
                                    else
                                    {
                                        order.RiferimentoNumeroLinea = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.ToList();
                                    }
                                }
                                order.IdDocumento = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].IdDocumento;
                                // Same culture-dependent date round trip as the purchase order
                                // branch.
                                order.Data = DateTime.ParseExact(Convert.ToDateTime(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Data).ToShortDateString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                                order.CodiceCommessaConvenzione = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCommessaConvenzione;

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP))
                                {
                                    order.CodiceCUP = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP;
                                }

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG))
                                {
                                    order.CodiceCIG = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG;
                                }

                                fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiConvenzione.Add(order);
                            }
                            else if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Tipo.Equals("RICEZIONE"))
                            {
                                DatiRicezione order = new DatiRicezione();
                                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count > 0)
                                {
                                    order.RiferimentoNumeroLinea = new List<string>();
                                    if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count == 0)
                                    {
                                        foreach (var line in fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee)
                                        {
                                            order.RiferimentoNumeroLinea.Add(line.NumeroLinea.ToString());
                                        }
                                    }
                                    else
                                    {
                                        order.RiferimentoNumeroLinea = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.ToList();
                                    }
                                }
                                order.IdDocumento = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].IdDocumento;
                                // Same culture-dependent date round trip as the purchase order
                                // branch.
                                order.Data = DateTime.ParseExact(Convert.ToDateTime(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Data).ToShortDateString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                                order.CodiceCommessaConvenzione = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCommessaConvenzione;

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP))
                                {
                                    order.CodiceCUP = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP;
                                }

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG))
                                {
                                    order.CodiceCIG = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG;
                                }

                                fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiRicezione.Add(order);
                            }
                            else if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Tipo.Equals("FATTURE COLLEGATE"))
                            {
                                DatiFattureCollegate order = new DatiFattureCollegate();
                                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count > 0)
                                {
                                    order.RiferimentoNumeroLinea = new List<string>();
                                    if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.Count == 0)
                                    {
                                        foreach (var line in fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DettaglioLinee)
                                        {
                                            order.RiferimentoNumeroLinea.Add(line.NumeroLinea.ToString());
                                        }
                                    }
                                    else
                                    {
                                        order.RiferimentoNumeroLinea = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].RiferimentoNumeroLinea.ToList();
                                    }
                                }
                                order.IdDocumento = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].IdDocumento;
                                // Same culture-dependent date round trip as the purchase order
                                // branch.
                                order.Data = DateTime.ParseExact(Convert.ToDateTime(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].Data).ToShortDateString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                                order.CodiceCommessaConvenzione = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCommessaConvenzione;

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP))
                                {
                                    order.CodiceCUP = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCUP;
                                }

                                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG))
                                {
                                    order.CodiceCIG = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.TempDatiContratto[i].CodiceCIG;
                                }

                                fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiFattureCollegate.Add(order);
                            }
                        }
                    }
                }

                if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiDDT != null)
                {
                    if (fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiDDT.Count > 0)
                    {
                        for (int i = 0; i < fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiDDT.Count; i++)
                        {
                            // Each DDT date goes from dd/MM/yyyy to yyyy-MM-dd. There is no null
                            // check here, so a null DataDDT throws into the catch.
                            string str = fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiDDT[i].DataDDT.Substring(0, 10);
                            fatturaElettronica.FatturaElettronicaBody.DatiGenerali.DatiDDT[i].DataDDT = DateTime.ParseExact(str, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                        }
                    }
                }

                // The user's chosen text is mapped to a one-letter code on each summary row whose
                // rate is not '0.00'. The match is exact, accent included, and unmatched text
                // leaves EsigibilitaIVA unchanged. Zero-rate rows never get a code.
                if (VATEsig != null)
                {
                    for (int i = 0; i < fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo.Count; i++)
                    {
                        if (fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].AliquotaIVA != "0.00")
                        {
                            if (VATEsig.Equals("IVA ad esigibilità immediata"))
                            {
                                fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].EsigibilitaIVA = "I";
                            }
                            else if (VATEsig.Equals("IVA ad esigibilità differita"))
                            {
                                fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].EsigibilitaIVA = "D";
                            }
                            else if (VATEsig.Equals("Scissione dei pagamenti"))
                            {
                                fatturaElettronica.FatturaElettronicaBody.DatiBeniServizi.DatiRiepilogo[i].EsigibilitaIVA = "S";
                            }
                        }
                    }
                }

                for (int i = 0; i < fatturaElettronica.FatturaElettronicaBody.DatiPagamento.Count; i++)
                {
                    // Each payment's due date gets the same ten-character dd/MM/yyyy conversion; a
                    // null due date is skipped.
                    if (fatturaElettronica.FatturaElettronicaBody.DatiPagamento[i].DettaglioPagamento.DataScadenzaPagamento != null)
                    {
                        string str = fatturaElettronica.FatturaElettronicaBody.DatiPagamento[i].DettaglioPagamento.DataScadenzaPagamento.Substring(0, 10);
                        fatturaElettronica.FatturaElettronicaBody.DatiPagamento[i].DettaglioPagamento.DataScadenzaPagamento = DateTime.ParseExact(str, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                    }
                }       
                
                if(fatturaElettronica.FatturaElettronicaBody.Allegati.Count != 0)
                {
                    for (int i = 0; i < fatturaElettronica.FatturaElettronicaBody.Allegati.Count; i++)
                    {
                        // Path.GetExtension keeps the leading dot, and each test is a substring
                        // match, so '.zip', '.tar' or '.7z' all count as compressed. Each check
                        // lowers or raises the extension's case before testing, so '.ZIP' and
                        // '.zip' are treated alike.
                        if(System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToLower().Contains("zip") || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToLower().Contains("rar")
                            || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToLower().Contains("rar") || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToLower().Contains("7z")
                            || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToUpper().Contains("XZ") || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToUpper().Contains("BZIP2")
                            || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToLower().Contains("gzip") || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToUpper().Contains("TAR")
                            || System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToUpper().Contains("WIM"))
                        {
                            // Compressed files record their extension with the dot and
                            // upper-cased, for example '.ZIP'.
                            fatturaElettronica.FatturaElettronicaBody.Allegati[i].AlgoritmoCompressione = System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment).ToUpper();
                        }
                        else
                        {
                            // Other files record the extension exactly as written in the name, for
                            // example '.pdf'.
                            fatturaElettronica.FatturaElettronicaBody.Allegati[i].FormatoAttachment = System.IO.Path.GetExtension(fatturaElettronica.FatturaElettronicaBody.Allegati[i].NomeAttachment);
                        }
                        // The whole file at Percorso is loaded into memory and Base64-encoded into
                        // Attachment. A missing or unreadable file throws and stops the conversion
                        // before any dialog.
                        byte[] allegatoByteArray = File.ReadAllBytes(fatturaElettronica.FatturaElettronicaBody.Allegati[i].Percorso);
                        fatturaElettronica.FatturaElettronicaBody.Allegati[i].Attachment = SerializeBase64(allegatoByteArray);
                    }
                }
                
            }
            catch(Exception ex)
            {
                // A conversion error is shown and no file is written.
                DevExpress.Xpf.Core.DXMessageBox.Show(ex.Message);
                return;
            }
            // Errors from here on, such as a null identifier or a failed write, are shown with an
            // error icon, and the model stays in its converted form.
            try
            {
                // The overrides put the root element in the schema namespace without relying on
                // attributes declared on the model classes.
                XmlAttributeOverrides xaos = new XmlAttributeOverrides();
                xaos.Add(typeof(FatturaElettronica), new XmlAttributes { XmlRoot = new XmlRootAttribute { Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2" } });
                XmlAttributes ordering = new XmlAttributes();
                // An empty namespace on these two members writes the header and body elements
                // unqualified while the root stays qualified; one XmlAttributes object serves both
                // members.
                ordering.XmlElements.Add(new XmlElementAttribute { Namespace = "" });
                xaos.Add(typeof(FatturaElettronica), "FatturaElettronicaHeader", ordering);
                xaos.Add(typeof(FatturaElettronica), "FatturaElettronicaBody", ordering);
                // versione is set on each save, overwriting whatever the model held.
                fatturaElettronica.versione = "FPA12";
                XmlSerializer xmlSerializer = new XmlSerializer(fatturaElettronica.GetType(), xaos);
                XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
                // Registering 'p' for the schema namespace makes the root come out as
                // p:FatturaElettronica; 'ds' and 'xis' are declared on the root as extra prefixes.
                xmlSerializerNamespaces.Add("ds", "http://www.w3.org/2000/09/xmldsig#");
                xmlSerializerNamespaces.Add("p", "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2");
                xmlSerializerNamespaces.Add("xis", "http://www.w3.org/2001/XMLSchema-instance");

                // A Windows Forms dialog is used, with a filter that lists only .xml files.
                System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
                saveFile.Filter = "XML files (*.xml) |*.xml";
                string fileName = "";
                // The proposed name is 'IT', the seller's tax code, an underscore, the current
                // year's last two digits and the transmission sequence number. Code ABC and
                // sequence 00001 give 'ITABC_YY00001.xml', where YY is the year's last two digits.
                if (!String.IsNullOrEmpty(fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici.CodiceFiscale))
                {
                    fileName = "IT" + fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici.CodiceFiscale + "_" + System.DateTime.Now.ToString("yy") + fatturaElettronica.FatturaElettronicaHeader.DatiTrasmissione.ProgressivoInvio + ".xml";
                }
                else
                {
                    // Without a tax code, the VAT identifier code is used instead; a null
                    // IdFiscaleIVA here throws into the second catch.
                    fileName = "IT" + fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici.IdFiscaleIVA.IdCodice + "_" + System.DateTime.Now.ToString("yy") + fatturaElettronica.FatturaElettronicaHeader.DatiTrasmissione.ProgressivoInvio +".xml";
                }
                    
                saveFile.FileName = fileName;

                // The notice, in Italian, says the name may be changed but advises keeping it; it
                // appears before every dialog.
                DevExpress.Xpf.Core.DXMessageBox.Show("Fatturo ti consente di cambiare il nome del file FatturaPA, ma al fine dell'invio al Sistema di Interscambio è consigliabile non modificarlo.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
              
                    // When the dialog is cancelled, nothing is written, counted or signalled.
                    if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                 {
                    // File.Create overwrites any existing file of that name.
                    System.IO.FileStream writer = System.IO.File.Create(saveFile.FileName);
                    // new UTF8Encoding() with no arguments writes no byte order mark.
                    xmlSerializer.Serialize(new StreamWriter(writer, new UTF8Encoding()), fatturaElettronica, xmlSerializerNamespaces);
                    writer.Close();
                    // In demo mode, a counter kept encrypted in the user settings moves from 0 to
                    // 1 after a file is saved; once it is non-zero it is left unchanged.
                    if (App.demo && Convert.ToInt32(StringCipher.Decrypt(Fatturo.Properties.Settings.Default.PrintCount, "ENCRYPTION_KEY_PLACEHOLDER")) == 0)
                    {
                        Fatturo.Properties.Settings.Default.PrintCount = StringCipher.Encrypt("1", "ENCRYPTION_KEY_PLACEHOLDER");
                        Fatturo.Properties.Settings.Default.Save();
                    }

                    // The saved path is recorded on the main window, and only after a successful
                    // save is the notification sent.
                    App.m_cMainWnd.CurInvoicePa = saveFile.FileName;

                    App.Msn.NotifyColleagues("ViewStepsForXmlExecute");
                }
            }
            catch (Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(ex.Message, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Accepts any object but only encodes a byte array; null or any other type yields an empty
        /// string. The output has no line breaks, so bytes 1, 2, 3 give 'AQID'.
        /// </summary>
        public static string SerializeBase64(object o)
        {
            byte[] data = o as byte[];
            if (data == null)
            {
                return "";
            }
            return Convert.ToBase64String(data, 0, data.Length, Base64FormattingOptions.None);
        }

        /// <summary>
        /// Turns a number typed in either style into a plain two-decimal form with a dot.
        /// Non-numeric text makes Convert.ToDecimal throw FormatException, which WriteXML's first
        /// catch shows. Null throws at the first check, which is why the caller tests for null.
        /// </summary>
        public string StringNumberWithPoint(string num)
        {
            string result = "";
            // Numbers with a comma, or with more than one dot, have their dots stripped as
            // thousands separators; otherwise a dot is a decimal point and becomes a comma. A
            // number already normalised ("1234.50") thus comes out the same. The parse and the
            // format after this use the Italian culture.
            System.Globalization.CultureInfo italiano = System.Globalization.CultureInfo.GetCultureInfo("it-IT");
            // '1.234,5' has a comma, so its dot goes: '1234,5' reads as 1234.5 and ends as
            // '1234.50'. '1.234.567' has two dots, so it becomes 1234567 and then '1234567.00'.
            if (num.Contains(",") || num.Split('.').Length > 2)
            {
                num = num.Replace(".", "");
            }
            else
            {
                // '12.5' becomes '12,5', is read as 12.5 and is formatted as '12.50'. A single dot
                // is always treated as a decimal point here, so '1.000' becomes 1 and then '1.00'.
                num = num.Replace(".", ",");
            }
            // The value is rounded to two decimals before formatting, so "12,345" becomes 12.34
            // under the default midpoint rounding, which is to the even digit.
            Decimal temp = Math.Round(Convert.ToDecimal(num, italiano), 2);
            if (temp % 1 == 0)
            {
                // The N2 format gives two decimals with the culture's group and decimal marks.
                // Stripping dots and then turning commas into dots gives a plain "1234.50" form,
                // as the Italian culture uses dots for groups and commas for decimals.
                result = String.Format(italiano, "{0:N2}", temp).Replace(".", "").Replace(",", ".");
            }
            else
            {
                Decimal rounded = Math.Round(Convert.ToDecimal(num, italiano), 2);
                result = String.Format(italiano, "{0:N2}", rounded).Replace(".", "").Replace(",", ".");
            }
            return result;
        }
    }
}
