using System.Collections.Generic;
using WpfUserControlLib.Domain.Enums;

namespace WpfUserControlLib.Domain
{
    /// <summary>
    /// What a cause and an effect have in common: the target (Id, Type), the range end (LastId),
    /// the port, and the catalog entry chosen from the target type's catalog.
    /// </summary>
    public abstract class CauseEffectItem
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public int LastId { get; set; }

        public int Port { get; set; }

        public string ToolTipDescription { get; set; }

        public CauseCatalogItem SelectedCauseEffect { get; set; }

        public List<CauseCatalogItem> Catalog { get; set; }

        public CauseEffectType Type { get; set; }

        /// <summary>
        /// A copy that can be edited alone; the catalog is shared.
        /// </summary>
        public CauseEffectItem Copy()
        {
            return (CauseEffectItem)MemberwiseClone();
        }
    }
}
