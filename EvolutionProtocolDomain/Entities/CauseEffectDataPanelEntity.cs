/*
 * Encodes a whole-panel cause or effect target, which carries only its type byte. The other three
 * bytes are written as zero and are not read back.
 */
namespace EvolutionProtocolDomain.Entities
{
    public class CauseEffectDataPanelEntity : CauseEffectDataEntity
    {
        public byte CauseEffectType { get; set; }

        /// <summary>
        /// Neither constructor sets ZoneStart or ZoneEnd, so GetDataOutput reports 0 for both
        /// unless they are assigned.
        /// </summary>
        public byte ZoneStart { get; set; }

        public byte ZoneEnd { get; set; }

        public CauseEffectDataPanelEntity(byte causeEffectType)
        {
            CauseEffectType = causeEffectType;
        }

        public CauseEffectDataPanelEntity(byte[] frame) 
        {
            SetCauseEffectDataEntity(frame);
        }

        public override byte[] GetCauseEffectBytes()
        {
            return  new byte[]
                    {   
                        CauseEffectType, 
                        0, 
                        0, 
                        0 
                    };
        }

        public override DataOutput GetDataOutput()
        {
            return new DataOutput
                        {
                            entityId = ZoneStart, 
                            lastId = ZoneEnd, 
                            entityType = ELEMENTSOURCE.PANEL, 
                            causeEffectValue = CauseEffectType
                        };
        }

        /// <summary>
        /// An empty frame throws; bytes 1 to 3 are never read.
        /// </summary>
        public override void SetCauseEffectDataEntity(byte[] frame)
        {
            CauseEffectType = frame[0];
        }
    }
}
