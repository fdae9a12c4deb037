/*
 * Entity for one option key, value and description, filed under a classification and linked to
 * point types through PointTypeOption.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{
    
    public partial class OptionPointCatalog
    {
        /// <summary>
        /// Empty set so a new catalog entry can take links at once.
        /// </summary>
        public OptionPointCatalog()
        {
            this.PointTypeOption = new HashSet<PointTypeOption>();
        }

        public long id { get; set; }
        public string key { get; set; }
        /// <summary>
        /// String, unlike CauseEffectCatalog's byte value.
        /// </summary>
        public string value { get; set; }
        public string keyDescription { get; set; }
        /// <summary>
        /// Short, matching the type of OptionPointClassification.id.
        /// </summary>
        public short idOptionPointClassification { get; set; }
        public bool active { get; set; }
        public System.DateTime creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual OptionPointClassification OptionPointClassification { get; set; }
        public virtual ICollection<PointTypeOption> PointTypeOption { get; set; }
    }

}
