/*
 * Join entity linking one PointType to one OptionPointCatalog entry through two long keys, with
 * its own id and active flag.
 */
using System;

namespace EvolutionData.Model
{
    public partial class PointTypeOption
    {
        public long id { get; set; }
        public long idPointType { get; set; }
        public long idOptionPointCatalog { get; set; }
        public bool active { get; set; }
        public System.DateTime creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual OptionPointCatalog OptionPointCatalog { get; set; }
        public virtual PointType PointType { get; set; }
    }

}
