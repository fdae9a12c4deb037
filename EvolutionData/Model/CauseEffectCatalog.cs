/*
 * Catalog row that OperationService searches by deviceType and causeEffect, translating between
 * its byte value and its int id.
 */
namespace EvolutionData.Model
{
    public partial class CauseEffectCatalog
    {
        public int id { get; set; }
        public string key { get; set; }
        public byte value { get; set; }
        public string description { get; set; }
        public byte inputOutputType { get; set; }
        public byte deviceType { get; set; }
        public byte causeEffect { get; set; }
    }
}
