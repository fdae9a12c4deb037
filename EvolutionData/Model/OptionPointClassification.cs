/*
 * Entity for a group of point options, with a description, an active flag and the catalog entries
 * filed under it.
 */
using System;
using System.Collections.Generic;

namespace EvolutionData.Model
{

    public partial class OptionPointClassification
    {
        /// <summary>
        /// Empty set so entries can be added to a new classification.
        /// </summary>
        public OptionPointClassification()
        {
            this.OptionPointCatalog = new HashSet<OptionPointCatalog>();
        }

        /// <summary>
        /// Short key, unlike the long keys of most entities.
        /// </summary>
        public short id { get; set; }
        public string description { get; set; }
        public bool active { get; set; }
        public System.DateTime creationDate { get; set; }
        public Nullable<System.DateTime> modificationDate { get; set; }

        public virtual ICollection<OptionPointCatalog> OptionPointCatalog { get; set; }
    }

}
