/*
 * Per-point option codes whose values repeat across groups, so a raw number identifies an option
 * only within a known group.
 */
namespace EvolutionData.ModelClass.Enums
{
    public enum PointOptionEnum
    {
        OPTICAL_SENSITIVITY_OFF = 0x00,
        OPTICAL_SENSITIVITY_LOW = 0x01,
        OPTICAL_SENSITIVITY_NORMAL = 0x02,
        OPTICAL_SENSITIVITY_HIGH = 0x03,
        DUAL_OPTICAL_OFF = 0x00,
        DUAL_OPTICAL_ON = 0x01,
        HEAT_SENSOR_OFF = 0x00,
        HEAT_SENSOR_ON = 0x01,
    }
}
