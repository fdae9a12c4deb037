/*
 * Pairs a point with a point-type option by id, with no navigation properties.
 */
namespace EvolutionData.Model
{
    public partial class PointTypeOptionValues
    {
        public long idPoint { get; set; }
        public long idPointTypeOption { get; set; }
    }

}
