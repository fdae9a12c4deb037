/*
 * Encodes a zone range as a cause or effect target: the type byte, first zone, last zone and a
 * zero pad byte, read back in the same order.
 */
namespace EvolutionProtocolDomain.Entities
{
    public class CauseEffectDataZoneEntity : CauseEffectDataEntity
    {
        public byte CauseEffectType { get; set; }

        public byte ZoneStart { get; set; }

        public byte ZoneEnd { get; set; }

        /// <summary>
        /// Leaves every field at 0 until it is set.
        /// </summary>
        public CauseEffectDataZoneEntity()
        {}

        public CauseEffectDataZoneEntity(byte causeEffectType, byte zoneStart, byte zoneEnd)
        {
            CauseEffectType = causeEffectType;
            ZoneStart = zoneStart;
            ZoneEnd = zoneEnd;
        }

        public CauseEffectDataZoneEntity(byte[] dataFrame)
        {
            SetCauseEffectDataEntity(dataFrame);
        }

        public override byte[] GetCauseEffectBytes()
        {
            // For example, type 1 with zones 3 to 7 becomes 01 03 07 00.
            return new byte[]
                {
                    CauseEffectType, 
                    ZoneStart, 
                    ZoneEnd, 
                    0
                };
        }

        public override DataOutput GetDataOutput()
        {
            // Zones map straight into entityId and lastId with no shift, unlike the local entity.
            return new DataOutput
                               {
                                    entityId = ZoneStart, 
                                    lastId = ZoneEnd, 
                                    entityType = ELEMENTSOURCE.ZONE,
                                    causeEffectValue = CauseEffectType
                               };
        }

        public override void SetCauseEffectDataEntity(byte[] frame)
        {
            // Only the first three bytes are read and the pad byte is ignored; a frame shorter
            // than 3 bytes throws.
            CauseEffectType = frame[0];
            ZoneStart = frame[1];
            ZoneEnd = frame[2];
        }
    }
}
