/*
 * Entity Framework 6 context over bookings, texts, documents, settings, customers, positions,
 * products and recurrences. Its throwing OnModelCreating means the model must come from mapping
 * metadata in the connection string, not from code.
 */
namespace SelroLor.DAL
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    //  Modell Database
    //  http://msdn.microsoft.com/en-us/data/jj612424.aspx

    public class DbDal : DbContext
    {
        public DbDal()
            : base("name=DbDal")
        {
            Configuration.LazyLoadingEnabled = false;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<Buchung> Buchungen { get; set; }
        public virtual DbSet<DokText> DokTexte { get; set; }
        public virtual DbSet<Dokument> Dokumente { get; set; }
        public virtual DbSet<Einstellung> Einstellungen { get; set; }
        public virtual DbSet<Kunde> Kunden { get; set; }
        public virtual DbSet<Position> Positionen { get; set; }
        public virtual DbSet<Produkt> Produkte { get; set; }
        public virtual DbSet<Wiederholung> Wiederholungen { get; set; }

        private static string GetConnectionString(string name)
        {
            return System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None).ConnectionStrings.ConnectionStrings[name].ConnectionString;
        }

        /// <summary>
        /// A call with a single string binds here rather than to the constructor with the optional
        /// flag, because C# prefers the overload that needs no default argument; the name is looked
        /// up in the executable's configuration file.
        /// </summary>
        public DbDal(string pName) : base(GetConnectionString(pName))
        {
            Common();
        }

        public DbDal(string pConnString, bool fromConnString = true)
            : base(pConnString)
        {
            Common();
        }

        /// <summary>
        /// With lazy loading off, related entities load only through Include, and SQL logging goes
        /// to a no-op.
        /// </summary>
        private void Common()
        {
            Configuration.LazyLoadingEnabled = false;
            Database.Log = s => { };
        }
    }
}
