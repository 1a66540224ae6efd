/*
 * Fills an empty product catalogue with a fixed list of 75 services, coded "0001" through "0075",
 * each with a description and a link to the VAT record whose Code is "IVA 22%". Seed first counts
 * the rows in the Products set and does nothing if any exist, so it writes the list at most once
 * per database. Each Product is built, gets its VAT record by a query on the VATs set, and is
 * handed to Products.Local so the context tracks it as new. Nothing reaches the database until the
 * single SaveChanges at the end. The VAT rows must already be saved before Seed is called, because
 * the lookups query the store rather than unsaved objects.
 */
using System.Linq;
using Fatturo.Models;

namespace Fatturo.Migrations
{
    /// <summary>
    /// Holds no fields, so an instance carries no state between calls; all data comes from the
    /// context passed to Seed and from the literals below. Calling Seed twice, on one instance or
    /// on two, behaves the same, since the empty-table check alone decides whether anything is
    /// written.
    /// </summary>
    public class SeedProduct
    {
        /// <summary>
        /// Empty parameterless constructor; the caller creates the seeder with new SeedProduct()
        /// and supplies the context later, to Seed.
        /// </summary>
        public SeedProduct()
        {

        }
        /// <summary>
        /// Inserts the catalogue through cContext, which must not be null because the first
        /// statement dereferences it. The caller owns the context: Seed neither creates nor
        /// disposes it, and after a successful run the 75 new products stay attached to it. Call
        /// this only after the VAT rows are seeded and saved; otherwise every product below is
        /// given a null VatType instead of the method failing.
        /// </summary>
        public void Seed(DataClass cContext)
        {
            // Count() on the set is turned into a database query, so it sees only saved rows;
            // products added to Local but not yet saved do not count. The check is all or nothing:
            // a table holding even one product skips the whole list, and entries appended here
            // later never reach a database that was seeded before. An empty table gets all 75.
            if (cContext.Products.Count() == 0)
            {
                // One variable p is reused for every entry, and each block repeats the same steps:
                // new object, set Code, VatType and Description, then Add. Only this first block
                // sets Description before VatType; the order of the assignments has no effect on
                // the stored result.
                Product p = new Product();
                // Codes are four-digit, zero-padded strings, so text ordering matches numeric
                // ordering: "0009" sorts before "0010", whereas unpadded "9" and "10" would sort
                // the other way. Nothing in this method checks that codes are unique; each literal
                // is written once, in sequence, and that alone keeps them distinct.
                p.Code = "0001";

                p.Description = "Redazione e presentazione di Permesso a Costruire per tutte le opere di cui all' art. 57 della T.P., dal Progetto di massima alla Liquidazione dei lavori";
                // Looks up the VAT row by its Code text, which must equal "IVA 22%" exactly,
                // including the space and the percent sign. FirstOrDefault yields null when no row
                // matches, and the product is then saved without a VAT type rather than raising an
                // error; with several matches it takes whichever row the query returns first. The
                // query runs against the database, so a VAT record only added to VATs.Local is not
                // found.
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // Adding to the Local collection makes the Entity Framework context track p as
                // Added, the same effect as calling Products.Add. The row is not written here; it
                // is written by the SaveChanges call at the end.
                cContext.Products.Local.Add(p);
                // A fresh object is needed before each block: p still refers to the product just
                // added, so without this line the next Code, VatType and Description would
                // overwrite the entry already tracked instead of creating a new one.
                p = new Product();
                p.Code = "0002";
                // The same VAT query is repeated for every product, one database round-trip each,
                // 75 in all. Because the context tracks entities by key, every lookup that finds
                // the row returns the same VAT object, so all the products point at one shared
                // record.
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione e presentazione di D.I.A. o Scia per tutte le opere di cui all' art. 57 della T.P., dal Progetto di massima alla Liquidazione dei lavori";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0003";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // The backslash-quote sequences put literal double-quote characters into the
                // stored text; they do not end the C# string and are not delimiters in the saved
                // value.
                p.Description = "Relazione e dichiarazione di conformità del progetto edilizio nel rispetto ai disposti della L.13/89 \"barriere architettoniche\" e redazione di elaborato grafico relativo";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0004";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Compilazione modello di Autorizzazione Paesaggistica e Relazione Paesaggistica semplificata ai sensi del D.P.R. 13 febbraio 2017 n. 31";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0005";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Determinazione degli oneri di urbanizzazione primaria e secondaria ed il contributo per il costo di costruzione,compilazione modello ISTAT se dovuto";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0006";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Istanze per Accertamento di Conformità Edilizia, mediante ricerca storica dei titoli abilitativi, relazione tecnico descrittiva, compreso elaborati grafici comparativi e quanto necessario";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0007";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione stampati e presentazione della richiesta di \"Nulla Osta\" per vincolo idrogeologico, elaborati grafici di massima, raccolta allegati, colloqui con gli Uffici competenti";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0008";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione stampati e presentazioni della richiesta di \"Nulla Osta\" igienico sanitario, elaborati grafici dell'impianto di scarico e particolari costruttivi, calcolo rapporto illuminante, relazione tecnica illustrativa, colloqui con A.S.L.di competenza";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0009";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // Entry 0009 repeats the text of 0008 with one extra clause added in the middle.
                // The two remain separate products, told apart only by Code.
                p.Description = "Redazione stampati e presentazioni della richiesta di \"Nulla Osta\" igienico sanitario, elaborati grafici dell'impianto di scarico e particolari costruttivi, valutazione del rispetto dei requisiti igienico sanitari per ogni categoria di utilizzo, calcolo rapporto illuminante, relazione tecnica illustrativa, colloqui con A.S.L.di competenza";
                cContext.Products.Local.Add(p);
                p = new Product();
                // From 0010 on, the codes use two significant digits. The fixed four-character
                // width holds up to "9999"; a code beyond that would need a fifth character and
                // would no longer sort in step with the others.
                p.Code = "0010";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Relazione tecnica, schema degli scarichi, inquadramento cartografico, documentazione fotografica";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0011";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione e presentazione della Attestazione di Abitabilità e Agibilità; raccolta dei necessari allegati e certificazioni; redazione delle dichiarazioni necessarie";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0012";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Diagnosi energetica con verifiche e calcoli di dispersione energetica, rilascio dell'Attestato di Prestazione Energetica (APE) ai sensi della normativa vigente";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0013";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Diagnosi energetica di una unità abitativa esistente ai fini della progettazione degli interventi di ristrutturazione sull'involucro edilizio e relativo progetto e relazione";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0014";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Progetto e relazione per la costruzione di nuove unità abitative ai sensi della normativa vigente, riferito all'impianto termico ed idrico sanitario";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0015";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Preparazione e stipula dei contratti, sia preliminari che definitivi, di trasferimento della proprietà o di altri diritti reali su fabbricati o porzioni";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0016";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione e presentazione della denuncia di successione con tutti gli allegati di rito, riferita a casistica semplice (es. in linea retta e con un immobile con relative pertinenze) e con unità immobiliari ordinarie";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0017";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione e presentazione della denuncia di successione con tutti gli allegati di rito, riferita a casistica complessa e accertamento dell'asse ereditario";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0018";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Rilievo e restituzione grafica dell'unità immobiliare e relative pertinenze";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0019";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Determinazione di millesimi di proprietà generale (Tab. A) con redazione di relazione tecnica illustrativa dei criteri di calcolo, comprese le tabelle aggiuntive per scale ed ascensore";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0020";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Calcoli e ai collaudi statici per opere in muratura, calcestruzzo, acciaio o legno";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0021";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Relazione di clima acustico e/o impatto acustico per nuova edificazione, cambio di destinazione, ristrutturazione con aumento di unità immobiliari, ristrutturazione urbanistica, ristrutturazione con ampliamento";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0022";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Scelta materiale, soluzioni progettuali, studio disposizione impianti, coordinamento con il progettista impianto termico, assistenza e DD.LL per nuova edificazione, cambio di destinazione, ristrutturazione con aumento di unità immobiliari, ristrutturazione urbanistica, ristrutturazione con ampliamento";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0023";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Realizzazione di elaborati di progetto, contenenti specifiche tecniche dei materiali, disegni di massima, analisi dei costi";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0024";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // The percent sign in this text is plain content. Descriptions are assigned
                // directly and never go through a format call here, so the sign needs no escaping.
                p.Description = "Rilevamento plano altimetrico finalizzato alla formazione di opportuna cartografia e/o modelli digitali del terreno(DTM) eseguiti con il metodo celerimetrico o metodologia GPS su terreni medi e poco alberati con pendenze fino al 3%";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0025";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Rilievi planoaltimetrici di dettaglio per strade e relativo arredo urbano, canali naturali e di bonifica, ferrovie";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0026";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione della Proposta di Aggiornamento come da specifica normativa, comprensiva di calcoli, relazione tecnica e dichiarazioni, modelli censuari schema del rilievo e sviluppo";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0027";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Tipo mappale di modesta entità, per ampliamenti e/o demolizioni di scarsa rilevanza inferiori al 50% volume e minori uguali 20 mq e per fabbricati in corpo separato";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0028";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione di tipo mappale per fabbricato già rappresentato sulla mappa del Catasto Terreni";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0029";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Tipo di frazionamento comprendente il rilievo con strumentazione adeguata, secondo le modalità previste dalla normativa vigente";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0030";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Tipo di frazionamento finalizzato all'introduzione in mappa di strade, canali e simili eseguiti con strumentazione celerimetrica o metodologia GPS derivanti da poligonali di collegamento o da poligonali principali";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0031";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // Entry 0031 has nearly the same description as 0026, differing only in
                // punctuation, so any lookup that finds a product by description text instead of
                // by Code can match both.
                p.Description = "Redazione della Proposta di Aggiornamento come da specifica normativa. Comprensiva di calcoli, relazione tecnica e dichiarazioni, modelli censuari, schema del rilievo e sviluppo";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0032";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione di monografia in formato PDF, contenente fotografia digitale, estratto di mappa e particolari";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0033";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Denuncia al Catasto Fabbricati: stesura planimetrica dell'unita immobiliare, definizione dei poligoni, compilazione modelli in procedura DOCFA, attribuzione rendita catastale e restituzione su supporto informatico, presentazione e ritiro o invio telematico";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0034";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Procedura per allineamento dei documenti pregressi per il recupero delle formalità (accatastamenti precedenti, domande di voltura) arretrate.Per ricerca documenti e compilazione degli schemi all'interno della procedura DOCFA";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0035";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // This description is identical, character for character, to the one on 0034; the
                // Code is the only field that separates the two rows.
                p.Description = "Procedura per allineamento dei documenti pregressi per il recupero delle formalità (accatastamenti precedenti, domande di voltura) arretrate.Per ricerca documenti e compilazione degli schemi all'interno della procedura DOCFA";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0036";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Rilievi e controlli del terreno, analisi geoambientali di risorse e rischi, studi di geologia applicati ai piani urbanistici generali, ambientali e di difesa del suolo";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0037";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Pianificazione forestale, paesaggistica, naturalistica ed ambientale";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0038";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Piani aziendali agronomici, di concimazione, fertilizzazione, reflui e fitoiatrici";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0039";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Programmazione economica, territoriale, locale e rurale";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0040";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Piani urbanistici esecutivi, di sviluppo aziendale, di utilizzazione forestale";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0041";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Rilievi e controlli del terreno, analisi geoambientali di risorse e rischi, studi di geologia applicati ai piani urbanistici esecutivi, ambientali e di difesa del suolo";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0042";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // From here on, many descriptions carry legal citations in parentheses with
                // slashes and commas. These are ordinary characters in a C# string and are stored
                // as plain text; nothing in this method parses them.
                p.Description = "Relazione illustrativa (art. 14, comma 1, d.P.R. 207/2010)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0043";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Relazione illustrativa, Elaborati progettuali e tecnico economici (art. 14, comma 2, d.P.R. 207 / 2010)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0044";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Supporto al RUP: accertamenti e verifiche preliminari (art.10, comma 1, lettere a), b), c), d.P.R. 207 / 2010)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0045";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Stime e valutazioni sintetiche, basate su elementi sintetici e globali, vani, metri cubi, etc. (d.P.R. 327/2001)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0046";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Stime e valutazioni particolareggiate, complete di criteri di valutazione, relazione motivata, descrizioni, computi e tipi (d.P.R. 327/2001)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0047";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Stime e valutazioni Analitiche, integrate con specifiche e distinte, sullo stato e valore dei singoli componenti (d.P.R. 327 / 2001)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0048";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // This text contains an en dash, and many entries contain accented letters. If the
                // Description column does not store Unicode, these characters can come back
                // altered after SaveChanges.
                p.Description = "Rilievi, studi e classificazioni agronomiche, colturali, delle biomasse e delle attività produttive (d.Lgs 152 / 2006 – All.VI - VII)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0049";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Rilievo botanico e analisi vegetazionali dei popolamenti erbacei ed arborei ed animali (d.Lgs 152 / 2006 – All.VI - VII)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0050";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // This is among the longest descriptions in the list, together with 0070. If the
                // Description column has a length limit, entries like these are the first to
                // exceed it, and SaveChanges would then raise an error for the whole batch.
                p.Description = "Elaborazioni, analisi e valutazioni con modelli numerici, software dedicati, (incendi boschivi, diffusione inquinanti, idrologia ed idrogeologia, regimazione delle acque, idraulica, colate di fango e di detriti, esondazioni, aree di pericolo, stabilità dei pendii, filtrazioni, reti ecologiche e dinamiche ecologiche) (d.Lgs 152 / 2006 – All.VI - VII)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0051";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Piani economici, aziendali, business plan e di investimento (Reg. CE 1698/2005 e s.m.i)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0052";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // Entries 0052 to 0056 each carry a one- or two-word description, yet each still
                // runs its own VAT query, the same as the long entries.
                p.Description = "Relazione geotecnica";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0053";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Relazione idrologica";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0054";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Relazione idraulica";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0055";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Relazione sismica e sulle strutture";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0056";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Relazione archeologica";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0057";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Capitolato speciale descrittivo e prestazionale, schema di contratto";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0058";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Piano particellare preliminare delle aree o rilievo di massima degli immobili";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0059";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Progettazione integrale e coordinata - Integrazione delle prestazioni specialistiche";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0060";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Prime indicazioni di progettazione antincendio (d.m. 6/02/1982)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0061";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Prime indicazioni e prescrizioni per la stesura dei Piani di Sicurezza (art.17, comma 1, lettera f) d.P.R. 207 / 2010)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0062";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Piano di monitoraggio ambientale (art.164, d.Lgs 163 / 2006 - art.10, comma 3, allegato XXI)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0063";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Supporto al RUP: supervisione e coordinamento della progettazione preliminare (art.10, comma 1, lettere e), g), o), p), q), d.P.R. 207 / 2010";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0064";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Supporto al RUP: verifica della progettazione preliminare (art.49, d.P.R. 207/2010- art.164, d.Lgs 163 / 2006 - art.30, allegato XXI)";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0065";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Aggiornamento delle prime indicazioni e prescrizioni per la redazione del PSC";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0066";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Computo metrico estimativo, Quadro economico, Elenco prezzi e eventuale analisi, Quadro dell'incidenza percentuale della quantità di manodopera";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0067";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione piano di manutenzione";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0068";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione piano di sicurezza e coordinamento";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0069";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Direzione lavori, assistenza al collaudo, prove di accettazione";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0070";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Ricerche agricole e/o agro-industriali, nelle bioenergie, all'innovazione e sviluppo dei settori di competenza, la statistica, le ricerche di mercato, le attività relative agli assetti societari, alla cooperazione ed all'aggregazione di reti di impresa nel settore agricolo, agroalimentare, ambientale, energetico e forestale";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0071";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Monitoraggi ambientali, naturalistici, fitoiatrici, faunistici, agronomici, zootecnici";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0072";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                // Entries 0072 to 0074 hold only an acronym after the verb. The acronyms are
                // stored exactly as written; nothing here expands them.
                p.Description = "Redazione del POS";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0073";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione del DVR";
                cContext.Products.Local.Add(p);
                p = new Product();
                p.Code = "0074";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione del DUVRI";
                cContext.Products.Local.Add(p);
                p = new Product();
                // 0075 is the last code. A new entry would follow as "0076", with the same steps
                // placed before the SaveChanges call, and it would be written only to databases
                // whose Products table is still empty.
                p.Code = "0075";
                p.VatType = cContext.VATs.Where(c => c.Code == "IVA 22%").FirstOrDefault();
                p.Description = "Redazione del Piano di Montaggio, Uso e Smontaggio di ponteggi (PIMUS)";
                cContext.Products.Local.Add(p);
                // One SaveChanges call writes all 75 tracked products together. Entity Framework
                // wraps this call in a single transaction by default, so a failure on any row,
                // such as a constraint violation, leaves none of them saved. The table then stays
                // empty, and a later call to Seed passes the count check and tries the whole list
                // again.
                cContext.SaveChanges();
            }
        }
    }
}
