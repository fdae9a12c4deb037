/*
 * Entity Framework context that exposes one DbSet per entity; the model comes from mapping
 * metadata rather than Code First, and the connection is chosen by named config entry or a passed
 * string.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace EvolutionData.Model
{
    public partial class evolutionEF : DbContext
    {
        /// <summary>
        /// The "name=" form requires a connection string entry called evolutionEF in the
        /// application config.
        /// </summary>
        public evolutionEF()
            : base("name=evolutionEF")
        {

        }

        /// <summary>
        /// Throwing here stops Entity Framework from building the model by Code First conventions,
        /// so the connection must supply the mapping metadata.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<CauseEffectCatalog> CauseEffectCatalog { get; set; }
        public DbSet<Input> Input { get; set; }
        public DbSet<Inventory> Inventory { get; set; }
        public DbSet<InventoryType> InventoryType { get; set; }
        public DbSet<Loop> Loop { get; set; }
        public DbSet<Network> Network { get; set; }
        public DbSet<Operation> Operation { get; set; }
        public DbSet<OperationCausesCollection> OperationCausesCollection { get; set; }
        public DbSet<OperationEffects> OperationEffects { get; set; }
        public DbSet<OperationMode> OperationMode { get; set; }
        public DbSet<OptionPointCatalog> OptionPointCatalog { get; set; }
        public DbSet<OptionPointClassification> OptionPointClassification { get; set; }
        public DbSet<Output> Output { get; set; }
        public DbSet<Point> Point { get; set; }
        /// <summary>
        /// Typed as DbSet&lt;Point&gt;, so queries through it return Point entities.
        /// </summary>
        public DbSet<Point> PointExtraValues { get; set; }
        public DbSet<PointType> PointType { get; set; }
        public DbSet<PointTypeOption> PointTypeOption { get; set; }
        public DbSet<PointTypeOptionValues> PointTypeOptionValues { get; set; }
        public DbSet<Zone> Zone { get; set; }
        public DbSet<ZoneType> ZoneType { get; set; }

        /// <summary>
        /// Passes a connection string or name straight to DbContext to pick a database at runtime.
        /// </summary>
        public evolutionEF(string connectionstring)
            : base(connectionstring)
        {

        }
    }
}
