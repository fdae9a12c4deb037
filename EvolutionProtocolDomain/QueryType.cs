/*
 * Byte codes for the query field at header byte 8. Each command class passes its code to
 * CommandData and returns it from GetQueryType.
 */
namespace EvolutionProtocolDomain
{
    public static class QueryType
    {
        /// <summary>
        /// The codes run from 0x00 to 0x1F without gaps, and each trailing number is the code plus
        /// one. QRY_LAST, 0x20, sits just past the last code. The fields are static but not
        /// readonly, so assigning one changes the code that every later frame carries.
        /// </summary>
        public static byte
            QRY_ERROR = 0x00,                   //01
            QRY_HELLO = 0x01,                   //02
            QRY_PANEL_STRINGS = 0x02,           //03
            QRY_PANEL_DAY_NIGHT = 0x03,         //04
            QRY_PANEL_USER_PASSWORD = 0x04,     //05
            QRY_LOCAL_DEVICE_STRING = 0x05,     //06
            QRY_LOCAL_DEVICE_ZONE = 0x06,       //07
            QRY_LOCAL_DEVICE_MODE = 0x07,       //08
            QRY_LOCAL_DEVICE_SETUP = 0x08,      //09
            QRY_LOCAL_DEVICE_RUNTIME = 0x09,    //10
            QRY_LOCAL_DEVICE_RESET = 0x0A,      //11
            QRY_LOCAL_DEVICE_TONE = 0x0B,       //12
            QRY_ZONE_STRING = 0x0C,             //13
            QRY_ZONE_MODE = 0x0D,               //14
            QRY_ZONE_SET_TONE = 0x0E,           //15
            QRY_ZONE_SET_OUT = 0x0F,            //16
            QRY_ZONE_RESET = 0x10,              //17
            QRY_ZONE_RUNTIME = 0x11,            //18
            QRY_LOG_COUNT = 0x12,               //19
            QRY_LOG_REGISTER = 0x13,            //20
            QRY_LOG_ERASE = 0x14,               //21
            QRY_DEVICE_INFORMATION = 0x15,      //22
            QRY_DEVICE_REPORT = 0x16,           //23
            QRY_DEVICE_MODE = 0x17,             //24
            QRY_DEVICE_STRING = 0x18,           //25
            QRY_LOOP_POLL_MODE = 0x19,          //26
            QRY_LOOP_INFORMATION = 0x1A,        //27
            QRY_PANEL_MAIN_ACTION = 0x1B,       //28
            QRY_CAUSE_EFFECT_ERASE = 0x1C,      //29
            QRY_CAUSE = 0x1D,                   //30
            QRY_EFFECT = 0x1E,                  //31
            QRY_DATABASE_UPDATE = 0x1F,         //32
            QRY_LAST = 0x20;
    }
}
