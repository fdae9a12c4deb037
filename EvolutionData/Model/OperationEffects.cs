/*
 * Entity for an operation's effect, shaped like a cause row; DeleteOperationEffect removes only
 * the first row matching idOperation.
 */
using System;

namespace EvolutionData.Model
{
    public partial class OperationEffects
    {
        public long idOperation { get; set; }
        public short idDevice { get; set; }
        public byte deviceType { get; set; }
        public Nullable<short> LastId { get; set; }
        public int idCauseEffectCatalog { get; set; }
        public Nullable<short> Port { get; set; }

        public virtual Operation Operation { get; set; }
    }

}
