using Fatturo.Models.Versione_Precedente;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Fatturo.Models
{
    /// <summary>
    /// Entity Framework context over the older database layout, used only to read data for import.
    /// Each DbSet maps one legacy table; the 1_0 types are the previous-version shapes of clients,
    /// invoices and users.
    /// </summary>
    public class DataClassImport : DbContext
    {
        #region Database Tables

        /// <summary>
        /// Database table containing list of clients.
        /// </summary>
        
        public DbSet<Client1_0> Clients
        {
            get;
            set;
        }

        /// <summary>
        /// Database table containing list of insurance funds.
        /// </summary>
        
        public DbSet<InsuranceFund> InsuranceFunds
        {
            get;
            set;
        }

        /// <summary>
        /// Database table containing list of invoices.
        /// </summary>
        
        public DbSet<Invoice1_0> Invoices
        {
            get;
            set;
        }

        /// <summary>
        /// Database table containing list of invoice rows. 
        /// </summary>
        
        public DbSet<InvoiceLine1_0> InvoiceLines
        {
            get;
            set;
        }

        /// <summary>
        /// Database table containing list of users.
        /// </summary>
        
        public DbSet<User1_0> Users
        {
            get;
            set;
        }

        /// <summary>
        /// Database table containing list of applied vat.
        /// </summary>
        
        public DbSet<Vat1_0> VATs
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Left empty so the default Entity Framework conventions decide table and key mapping for
        /// the legacy schema.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder builder)
        {
        }
    }

    /// <summary>
    /// Configurazione di Entity Framework per i contesti di Fatturo: la connessione SQLite dell'import
    /// non indica la sua factory, quindi la si dà qui; le altre connessioni la indicano da sé.
    /// </summary>
    public class CDbConfiguration : DbConfiguration, IDbProviderFactoryResolver
    {
        public CDbConfiguration()
        {
            SetProviderFactoryResolver(this);
        }

        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            return connection is SQLiteConnection ? SQLiteProviderFactory.Instance : DbProviderFactories.GetFactory(connection);
        }
    }
}
