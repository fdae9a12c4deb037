/*
 * Holds the size limits and record sizes that the command classes use to lay out and parse
 * payloads. The fields are mutable statics, so changing one changes every layout that reads it.
 */
namespace EvolutionProtocolDomain.Commands
{
    public static class CommandConfiguration
    {
        public static int MAX_PANEL_DESCRIPTION_LENGHT = 48;

        public static int MAX_PANEL_LENGTH = 0xFE;

        public static int MAX_DESCRIPTION_LENGTH = 48;

        public static int MAX_ZONE_LENGTH = 0xFE;

        public static int MAX_MODE_LENGTH = 0xFE;

        public static int MAX_DEVICE_LENGTH = 0xFE;

        public static int MAX_LOCALDEVICES_LENGTH = 4;

        public static int MAX_DESCRIPTIONS = 5;

        public static int MAX_INFORMATION_DEVICE_LENGTH = 8;

        public static int MAX_EFFECTS_LENGTH = 16;

        public static int MAX_EFFECTS = 0x3FC;

        /// <summary>
        /// Cause divides this by 4 to get its 8-byte record size.
        /// </summary>
        public static int MAX_CAUSES_LENGTH = 32;

        public static int MAX_CAUSES = 0x3FC;
    }
}
