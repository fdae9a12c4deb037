/*
 * Port codes for header bytes 2 and 3; EvolutionTrama sends from USB_PORT to SRV_PORT.
 */
namespace EvolutionProtocolDomain
{
    public static class HeaderDestination
    {
        public static byte SRV_PORT = 0x01;
        public static byte USB_PORT = 0x02;
        public static byte LOCAL_PORT = 0x03;
        public static byte IP_PORT = 0x04;
    }
}
