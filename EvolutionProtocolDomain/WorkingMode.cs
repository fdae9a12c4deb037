/*
 * Pairs an input byte and an output byte; the parameterless constructor leaves both at 0.
 */
namespace EvolutionProtocolDomain
{
    public class WorkingMode
    {
        public byte Input { get; set; }

        public byte Output { get; set; }

        public WorkingMode()
        {
        }

        public WorkingMode(byte _in, byte _out)
        {
            Input = _in;
            Output = _out;
        }
    }
}
