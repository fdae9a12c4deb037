/*
 * Chooses the CauseEffectDataEntity subclass for a target type byte. One method builds it from
 * separate values, the other from a parsed 4-byte block. Both return null for a type that matches
 * no case.
 */
namespace EvolutionProtocolDomain.Entities
{
    public class CauseTypeFactory
    {
        public static CauseEffectDataEntity CreateCauseEffectEntity(byte devicetype, short deviceId, short? lastid, short? port, byte valueSelected)
        {
            CauseEffectDataEntity causeEffectDataEntity = null;

            // The range end is lastid when given, else the start itself. Both are cut to a byte,
            // so 300 becomes 44, and a single zone 3 gives 3 to 3.
            var id = lastid != null ? (byte) lastid : (byte) deviceId;

            switch (devicetype) {
                case ELEMENTSOURCE.DEVICE:
                    // Device targets always get loop 1 here, and lastid is not used.
                    causeEffectDataEntity = new CauseEffectDataDeviceEntity(valueSelected, 1, deviceId, port);
                    break;
                case ELEMENTSOURCE.LOCAL:
                    // The local entity holds the start zero-based and writes it one-based.
                    causeEffectDataEntity = new CauseEffectDataLocalEntity(valueSelected, (byte)deviceId, id);
                    break;
                case ELEMENTSOURCE.ZONE:
                    // Only the low byte of deviceId is kept as the first zone.
                    causeEffectDataEntity = new CauseEffectDataZoneEntity(valueSelected, (byte)deviceId, id);
                    break;
                case ELEMENTSOURCE.PANEL:
                    causeEffectDataEntity = new CauseEffectDataPanelEntity(valueSelected);
                break;
            }

            return causeEffectDataEntity;
        }

        public static CauseEffectDataEntity CreateCauseEffectEntityByFrame(byte causeEffectType, byte[] dataFrame)
        {
            CauseEffectDataEntity causeEffectDataEntity = null;

            // The type byte that sits beside the block in the record picks the parser.
            switch (causeEffectType)
            {
                case ELEMENTSOURCE.DEVICE:
                    causeEffectDataEntity = new CauseEffectDataDeviceEntity(dataFrame);
                    break;
                case ELEMENTSOURCE.LOCAL:
                    causeEffectDataEntity = new CauseEffectDataLocalEntity(dataFrame);
                    break;
                case ELEMENTSOURCE.ZONE:
                    causeEffectDataEntity = new CauseEffectDataZoneEntity(dataFrame);
                    break;
                case ELEMENTSOURCE.PANEL:
                    causeEffectDataEntity = new CauseEffectDataPanelEntity(dataFrame);
                break;
            }

            return causeEffectDataEntity;
        }


    }
}
