/*
 * Holds one pair of input and output mode bytes taken from a response.
 */
using EvolutionProtocolDomain.CommandResults;

namespace EvolutionProtocolDomain.CommandResults
{
    public class WorkingMode
    {

        public byte InputMode { get; set; }
        public byte OutputMode { get; set; }

        public WorkingMode() { }
        
    }
}
