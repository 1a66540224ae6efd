using System;
using System.Linq;
using System.Data.Entity;
using Fatturo.Migrations;

namespace Fatturo.Models
{
    /// <summary>
    /// Entity Framework context for the whole model. It can also throw away pending changes without
    /// saving.
    /// </summary>
    public class DataClass : DbContext
    {

        #region Public Properties
        
        /// <summary>
        /// Colection of clients
        /// </summary>
        /// 
        public DbSet <InvClient> InvClients { get; set; }
        public DbSet <Client> Clients { get; set; }

        /// <summary>
        /// Collection of Insurance funds for PA
        /// </summary>
        public DbSet<InsuranceFund> InsuranceFunds { get; set; }

        /// <summary>
        /// Collection of Invoice
        /// </summary>
        /// 
        public DbSet <Invoice> Invoices { get; set; }

        /// <summary>
        /// Collection of invoice lines
        /// </summary>
        public DbSet <InvoiceLine> InvoiceLines { get; set; }

        /// <summary>
        /// Collection of Users
        /// </summary>
        public DbSet <User> Users { get; set; }

        /// <summary>
        /// VAT Type Collection
        /// </summary>
        public DbSet<VAT> VATs { get; set; }

        /// <summary>
        /// Categories Collection
        /// </summary>
        public DbSet<Category> Categories { get; set; }

        /// <summary>
        /// SubCategories Collection
        /// </summary>
        public DbSet<SubCategory> SubCategories { get; set; }

        /// <summary>
        /// Product m easurement Collection
        /// </summary>
        public DbSet<Measurement> Measurements { get; set; }

        /// <summary>
        /// Products Collection
        /// </summary>
        public DbSet<Product> Products { get; set; }

        /// <summary>
        /// Quote collection
        /// </summary>
        public DbSet<Quote> Quotes { get; set; }

        /// <summary>
        /// Quote lines collection
        /// </summary>
        public DbSet<QuoteLine> QuoteLines { get; set; }
        public DbSet<Payment> Payments { get; set; }

        #endregion

        #region public Methods

        /// <summary>
        /// The database is migrated to the latest version on first use. No extra mappings are set
        /// here, so the entity conventions decide the schema.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder builder)
        {
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<DataClass, Configuration>());
        }

        /// <summary>
        /// Undoes all pending changes tracked by this context. Nothing is written to the database.
        /// </summary>
        public void RollBack()
        {
            // Collected into a list first because changing entry states while enumerating the
            // tracker would alter the sequence.
            var changedEntries = ChangeTracker.Entries()
                .Where(x => x.State != EntityState.Unchanged).ToList();

            foreach (var entry in changedEntries.Where(x => x.State == EntityState.Modified))
            {
                // Modified entities get their original values back, then count as unchanged.
                entry.CurrentValues.SetValues(entry.OriginalValues);
                entry.State = EntityState.Unchanged;
            }

            foreach (var entry in changedEntries.Where(x => x.State == EntityState.Added))
            {
                // Added entities are detached, so they are dropped from the context and are never
                // inserted.
                entry.State = EntityState.Detached;
            }

            foreach (var entry in changedEntries.Where(x => x.State == EntityState.Deleted))
            {
                // Deleted entities are reloaded from the database to restore their values, then
                // marked unchanged.
                Entry(entry.Entity).Reload();
                entry.State = EntityState.Unchanged;
            }
        }

        #endregion
    }
}
