/*
 * Entity Framework context that opens the connection string named FakturaPlusDbEntities and
 * exposes one DbSet for each table class.
 */
namespace FakturaPlusDb
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class FakturaPlusDbEntities : DbContext
    {
        public FakturaPlusDbEntities()
            : base("name=FakturaPlusDbEntities")
        {
        }
    
        /// <summary>
        /// Throwing here stops Entity Framework from building the model from the classes by
        /// convention. The model has to come from the mapping metadata referenced by the named
        /// connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Buchungen> Buchungens { get; set; }
        public virtual DbSet<DokTexte> DokTextes { get; set; }
        public virtual DbSet<Dokumente> Dokumentes { get; set; }
        public virtual DbSet<Einstellungen> Einstellungens { get; set; }
        public virtual DbSet<Einstellungen2> Einstellungen2 { get; set; }
        public virtual DbSet<Kunden> Kundens { get; set; }
        public virtual DbSet<Positionen> Positionens { get; set; }
        public virtual DbSet<Produkte> Produktes { get; set; }
        public virtual DbSet<Wiederholungen> Wiederholungens { get; set; }
    }
}
