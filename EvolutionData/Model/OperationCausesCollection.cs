/*
 * Entity for one cause of an operation, naming a device, its type and a catalog entry, with
 * optional LastId and Port.
 */
using System;

namespace EvolutionData.Model
{
    public partial class OperationCausesCollection
    {
        public long idOperation { get; set; }
        public short idDevice { get; set; }
        public byte deviceType { get; set; }
        public Nullable<short> LastId { get; set; }
        /// <summary>
        /// OperationService maps this id to a catalog byte value; the lookup returns -1 when no row
        /// matches.
        /// </summary>
        public int idCauseEffectCatalog { get; set; }
        public Nullable<short> Port { get; set; }

        public virtual Operation Operation { get; set; }
    }
}
