/*
 * Encodes a range of local devices as a cause or effect target: the type byte, the start, the end
 * and a trailing zero.
 */
namespace EvolutionProtocolDomain.Entities
{
    public class CauseEffectDataLocalEntity : CauseEffectDataEntity
    {
        public byte CauseEffectType { get; set; }

        public byte LocalStart { get; set; }

        public byte LocalEnd { get; set; }

        public CauseEffectDataLocalEntity(byte causeEffectType, byte localStart, byte localEnd)
        {
            CauseEffectType = causeEffectType;
            LocalStart = localStart;
            LocalEnd = localEnd;
        }

        public CauseEffectDataLocalEntity(byte[] frame)
        {
            SetCauseEffectDataEntity(frame);
        }

        public override DataOutput GetDataOutput()
        {
            // LocalStart is reported zero-based here, as it is held in memory.
            return new DataOutput()
                        {
                            entityId = LocalStart, 
                            lastId = LocalEnd, 
                            entityType = ELEMENTSOURCE.LOCAL, 
                            causeEffectValue = CauseEffectType
                        };
        }

        public override void SetCauseEffectDataEntity(byte[] frame)
        {
            CauseEffectType = frame[0];
            // The start on the wire is one-based, so byte 3 becomes LocalStart 2. A 0 stays 0
            // instead of wrapping to 255.
            LocalStart = frame[1] >= 1 ? (byte)(frame[1] - 1) : frame[1];
            // The end is kept as sent, with no shift, and the fourth byte is ignored.
            LocalEnd = frame[2];
        }

        /// <summary>
        /// LocalStart is written back one-based, as SetCauseEffectDataEntity reads it.
        /// </summary>
        public override byte[] GetCauseEffectBytes()
        {
            // The byte cast wraps, so a LocalStart of 255 is written as 0.
            return new byte[]
                        {
                            CauseEffectType,
                            (byte)(LocalStart + 1),
                            LocalEnd,
                            0
                        };
        }
    }
}
