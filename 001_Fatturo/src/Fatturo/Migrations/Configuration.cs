/*
 * Sets up Entity Framework migrations for the application's data context and fills that database
 * with default reference data. The constructor lets the schema follow model changes automatically,
 * even when columns or tables are dropped. Seed then adds payment methods and units of measure,
 * but only when their tables are empty, and adds each VAT rate keyed by its Code when that code is
 * missing. After the VAT rows are saved, Seed passes the same context to a product seeder and then
 * to an insurance-fund seeder.
 */
namespace Fatturo.Migrations
{
    using Fatturo.Models;
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Linq;

    /// <summary>
    /// Ties the migrations to DataClass. Entity Framework creates this class itself when it applies
    /// migrations.
    /// </summary>
    public sealed class Configuration : DbMigrationsConfiguration<Fatturo.Models.DataClass>
    {
        public Configuration()
        {
            // With automatic migrations, the schema is brought in line with the model without
            // explicit migration classes.
            AutomaticMigrationsEnabled = true;
            // Without this, an automatic migration that would drop a column or table fails rather
            // than discarding the data.
            AutomaticMigrationDataLossAllowed = true;
        }

        /// <summary>
        /// Entity Framework runs Seed after each migration update, so every block checks what
        /// already exists to avoid inserting duplicates on later runs.
        /// </summary>
        protected override void Seed(Fatturo.Models.DataClass cContext)
        {
            //Payments
            if (cContext.Payments.Count() == 0)
            {
                // Adding to Local marks each entity as Added in the change tracker. Nothing
                // reaches the database until SaveChanges runs.
                Payment mk = new Payment();

                mk.Description = "Assegno";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Assegno circolare";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Bancomat";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Bonifico 30 gg F.M.";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Bonifico 60 gg F.M.";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Bonifico vista fattura";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Carta di credito";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Contanti";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Contrassegno";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Incasso corrispettivi";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "Pagato come da relativi documenti sopra indicati";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "PayPal";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "RIBA 30 gg F.M.";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "RIBA 30-60 gg F.M.";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "RIBA 30-60-90 gg F.M.";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "RIBA 60 gg F.M.";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "RIBA 90 gg F.M.";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "RID";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "SDD B2B";
                cContext.Payments.Local.Add(mk);

                mk = new Payment();
                mk.Description = "SDD CORE";
                cContext.Payments.Local.Add(mk);
                
                mk = new Payment();
                mk.Description = "Segue Fattura";
                cContext.Payments.Local.Add(mk);

                // Saving inside the block writes the 21 payments in one call. If it throws, none
                // are stored, the table stays empty and the next run tries again.
                cContext.SaveChanges();
            }

            //Measurements
            if (cContext.Measurements.Count() == 0)
            {
                // The variable d is reused for each new unit, and each one is a separate tracked
                // entity.
                Measurement d = new Measurement();

                d.Description = "ore";
                cContext.Measurements.Local.Add(d);

                d = new Measurement();
                d.Description = "kg";
                cContext.Measurements.Local.Add(d);

                d = new Measurement();
                d.Description = "pz";
                cContext.Measurements.Local.Add(d);

                d = new Measurement();
                d.Description = "l";
                cContext.Measurements.Local.Add(d);


                d = new Measurement();
                d.Description = "m";
                cContext.Measurements.Local.Add(d);

                d = new Measurement();
                d.Description = "nr";
                cContext.Measurements.Local.Add(d);

                // Commits the units before the VAT checks run. The Count queries below read the
                // database, not pending entities.
                cContext.SaveChanges();
            }

            //Vats
            VAT f = null;

            // Each VAT row is keyed by Code. A missing code is added, so new rates reach existing
            // databases, but a row already stored keeps its Description and Value unchanged.
            if (cContext.VATs.Where(c => c.Code == "IVA 20%").Count() == 0)
            {
                f = new VAT();
                f.Description = "IVA ordinaria al 20%";
                f.Code = "IVA 20%";
                // Value holds the rate as a whole percentage, here 20 for the code "IVA 20%".
                f.Value = 20;
                cContext.VATs.Local.Add(f);
            }

            // The suffixes (a) to (h) keep the codes of the eight 10% rates distinct, since the
            // code alone decides whether a row is added.
            if (cContext.VATs.Where(c => c.Code == "IVA 10% (a)").Count() == 0)
            {
                f = new VAT();
                f.Description = "Abitazioni NON di LUSSO cedute a soggetti NON PRIMA CASA n.127 undecies, Tab. A, parte III, DPR 633/72";
                f.Code = "IVA 10% (a)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 10% (b)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Opere di urbanizzazione e assimilate n.127 quinquies, Tab. A, parte III, DPR 633/72";
                f.Code = "IVA 10% (b)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 10% (c)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Prestazioni verso imprese costruttrici fabbricati NON TUPINI n.127 quaterdecies, Tab. A, parte III, DPR 633/72";
                f.Code = "IVA 10% (c)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 10% (d)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Costruzioni abitazioni NON di LUSSO e NON PRIMA CASA n.127 quaterdecies, Tab. A, parte III, DPR 633/72";
                f.Code = "IVA 10% (d)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 10% (e)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Manutenzioni, Restauri, etc, di cui alla Legge 457/78, art. 31, lett. c), d), e) n.127 duodocies e quaterdecies, Tab. A, parte III, DPR 633/72";
                f.Code = "IVA 10% (e)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 10% (f)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Manutenzione ordinaria e straordinaria di edilizia abitativa privata (fino al 30/09/2003) art.7 L.488/99, Circ.Min. 7 aprile 2000, n.71/E e segg.";
                f.Code = "IVA 10% (f)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 10% (g)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Cessione di BENI FINITI per la realizzazione di abitazioni NON di LUSSO n.127 sexies e 127 terdecies, Tab. A, parte III, DPR 633/72";
                f.Code = "IVA 10% (g)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 10% (h)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Locazioni di immobili per civile abitazione da parte di imprese costruttrici n.127 ter, Tab. A, parte III, DPR 633/72";
                f.Code = "IVA 10% (h)";
                f.Value = 10;
                cContext.VATs.Local.Add(f);
            }

            // The 4% rates use the same suffix scheme, (a) to (f), under their own prefix.
            if (cContext.VATs.Where(c => c.Code == "IVA 4% (a)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Opere finalizzate all'eliminazione di BARRIERE ARCHITETTONICHE n.41 ter, Tab. A, parte II, DPR 633/72";
                f.Code = "IVA 4% (a)";
                f.Value = 4;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 4% (b)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Prestazioni verso imprese costruttrici fabbricati TUPINI n.39, Tab. A, parte II, DPR 633/72";
                f.Code = "IVA 4% (b)";
                f.Value = 4;
                cContext.VATs.Local.Add(f);
            }
            // Each check queries the database, and added rows are not yet saved, so the codes must
            // differ from one another for one run to avoid inserting two rows with the same code.
            if (cContext.VATs.Where(c => c.Code == "IVA 4% (c)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Costruzioni abitazioni NON di LUSSO e PRIMA CASA n.39, Tab. A, parte II, DPR 633/72";
                f.Code = "IVA 4% (c)";
                f.Value = 4;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 4% (d)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Cessione BENI FINITI per la realizzazione di fabbricati TUPINI e/o COSTRUZIONI RURALI n.24, Tab. A, parte II, DPR 633/72";
                f.Code = "IVA 4% (d)";
                f.Value = 4;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 4% (e)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Cessioni effettuate da imprese costruttrici di ABITAZIONI RURALI n.21 bis, Tab. A, parte II, DPR 633/72";
                f.Code = "IVA 4% (e)";
                f.Value = 4;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "IVA 4% (f)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Prestazioni di servizi da contratti di appalto per COSTRUZIONI RURALI ABITATIVE n.39, Tab. A, parte II, DPR 633/72";
                f.Code = "IVA 4% (f)";
                f.Value = 4;
                cContext.VATs.Local.Add(f);
            }

            // Non-taxable operations are stored with Value 0, so a zero rate alone does not tell
            // them apart from exempt or excluded codes. The code does that.
            if (cContext.VATs.Where(c => c.Code == "NON imp.8").Count() == 0)
            {
                f = new VAT();

                f.Description = "Cessioni all'esportazione art.8 DPR 633/72";
                f.Code = "NON imp.8";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }
            if (cContext.VATs.Where(c => c.Code == "NON imp.8b").Count() == 0)
            {
                f = new VAT();

                f.Description = "Operazioni assimilate alla cessione all'esportazione art.8 bis DPR 633/72";
                f.Code = "NON imp.8b";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }
            if (cContext.VATs.Where(c => c.Code == "NON imp.9").Count() == 0)
            {
                f = new VAT();

                f.Description = "Scambi internazionali art.9 DPR 633/72";
                f.Code = "NON imp.9";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }
            if (cContext.VATs.Where(c => c.Code == "NON imp.72").Count() == 0)
            {
                f = new VAT();

                f.Description = "Operazioni ad organismi internazionali";
                f.Code = "NON imp.72";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }

            // Two specific exemption codes come before the general "esente 10". Each is a separate
            // row because the codes differ.
            if (cContext.VATs.Where(c => c.Code == "esente 10 (27)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Vendita beni acquistati senza detrarre IVA artt.19, 19-bis1 e 19-bis2 art.10, comma 1, n.27 quinquies, DPR 633/72";
                f.Code = "esente 10 (27)";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }
            if (cContext.VATs.Where(c => c.Code == "esente 10 (8)").Count() == 0)
            {
                f = new VAT();

                f.Description = "Locazione ed affitti di terreni, aziende agricole e di aree non edificabili art.10, comma 1, n.8, DPR 633/72";
                f.Code = "esente 10 (8)";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "esente 10").Count() == 0)
            {
                f = new VAT();

                f.Description = "Operazione esente art.10 DPR 633/72";
                f.Code = "esente 10";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }

            // ART17RC is stored with a zero rate.
            if (cContext.VATs.Where(c => c.Code == "ART17RC").Count() == 0)
            {
                f = new VAT();
                f.Description = "Fatturazione in Subappalto Art. 17, co. 6, DPR 633/72";
                f.Code = "ART17RC";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }

            // The 21% and 22% codes are added next to the 20% one rather than replacing it, so
            // every ordinary rate stays selectable.
            if (cContext.VATs.Where(c => c.Code == "IVA 21%").Count() == 0)
            {
                f = new VAT();
                f.Description = "IVA Ordinaria al 21%";
                f.Code = "IVA 21%";
                f.Value = 21;
                cContext.VATs.Local.Add(f);
            }
            if (cContext.VATs.Where(c => c.Code == "IVA 22%").Count() == 0)
            {
                f = new VAT();
                f.Description = "IVA Ordinaria al 22%";
                f.Code = "IVA 22%";
                f.Value = 22;
                cContext.VATs.Local.Add(f);
            }
            // An excluded operation, also stored with a zero rate.
            if (cContext.VATs.Where(c => c.Code == "ART15ESC").Count() == 0)
            {
                f = new VAT();
                f.Description = "Operazione esclusa dalla base imponibile IVA Art. 15, DPR 633/72";
                f.Code = "ART15ESC";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }

            // Minimi and Forfettario2015 are both zero-rate codes, told apart only by Code and
            // Description.
            if (cContext.VATs.Where(c => c.Code == "Minimi").Count() == 0)
            {
                f = new VAT();
                f.Description = "Operazione non soggetta ad IVA, Art. 1, co. 100, Finanziaria 2008 (Contr. Minimi) Art. 1, co. 100, L. 244/2007";
                f.Code = "Minimi";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }

            if (cContext.VATs.Where(c => c.Code == "Forfettario2015").Count() == 0)
            {
                f = new VAT();
                f.Description = "Regime forfettario Art. 1, commi 54-89, L. 190/2014";
                f.Code = "Forfettario2015";
                f.Value = 0;
                cContext.VATs.Local.Add(f);
            }

            // Unlike the other special codes, Stabilità2016 has a non-zero rate of 5.
            if (cContext.VATs.Where(c => c.Code == "Stabilità2016").Count() == 0)
            {
                f = new VAT();
                f.Description = "Per prestazioni socio-sanitarie,assistenziali ed educative rese da cooperative di cui ai nn.da 18) a 21) e 27 - ter) dell’articolo 10, primo comma,  del d.P.R.n. 633 del 1972";
                f.Code = "Stabilità2016";
                f.Value = 5;
                cContext.VATs.Local.Add(f);
            }
            // A single SaveChanges stores every VAT code added in this run. If it fails, none is
            // saved and all are checked again on the next run.
            cContext.SaveChanges();

            //Products
            
            SeedProduct sProductSeeder = new SeedProduct();
            // Runs after the VAT rows are committed, so any query this seeder makes on the same
            // context can already see them.
            sProductSeeder.Seed(cContext);
            
            //Insurance Fund
            SeedInsuranceFund sInsuranceFund = new SeedInsuranceFund();
            // Runs last, on the same context, after the product seeder has finished.
            sInsuranceFund.Seed(cContext);

        }
    }
}
