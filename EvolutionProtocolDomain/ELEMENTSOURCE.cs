namespace EvolutionProtocolDomain
{
    /// <summary>
    /// Target type codes of cause and effect records on the panel.
    /// </summary>
    public static class ELEMENTSOURCE
    {
        public const byte DEVICE = 0;
        public const byte LOCAL = 1;
        public const byte ZONE = 2;
        public const byte PANEL = 3;
    }
}
