/*
 * Point type codes, running contiguously from 0x03 to 0x1D with no gaps.
 */
namespace EvolutionData.ModelClass.Enums
{
    public enum PointTypeEnum
    {
        /// <summary>
        /// Casting a number outside 0x03–0x1D gives an unnamed value, so check Enum.IsDefined
        /// before trusting a decoded code.
        /// </summary>
        EV_P = 0x03,
        EV_DP = 0x04,
        EV_H_A1R = 0x05,
        EV_H_CS = 0x06,
        EV_PH = 0x07,
        EV_PS = 0x08,
        EV_MCP = 0x09,
        EV_ABS = 0x0A,
        EV_AV = 0x0B,
        EV_MINI = 0x0C,
        EV_OP = 0x0D,
        EV_IP = 0x0E,
        EV_SIO = 0x0F,
        EV_SCM = 0x10,
        EV_ZMU = 0x11,
        EV_DPH_A2R = 0x12,
        EV_DPH_CS = 0x13,
        EV_MCP2_SCI = 0x14,
        EV_HIOP_SCI = 0x15,
        EV_MINI2 = 0x16,
        EV_2I1O = 0x17,
        EV_ZMU2 = 0x18,
        EV_SCM2 = 0x19,
        EV_3IO = 0x1A,
        EV_IO420 = 0x1B,
        EV_IP2 = 0x1C,
        EV_OP2 = 0x1D
    }
}
