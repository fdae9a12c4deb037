/*
 * Abstract target of a cause or effect. Each subclass encodes itself as the 4-byte block that
 * CauseEntity and EffectEntity copy, parses that block back, and flattens itself into DataOutput.
 */
namespace EvolutionProtocolDomain.Entities
{
    public abstract class CauseEffectDataEntity
    {
        public struct DataOutput
        {
            public short entityId;
            public short lastId;
            public short port;
            public byte entityType;
            public byte causeEffectValue;
        }

        public abstract byte[] GetCauseEffectBytes();

        public abstract void SetCauseEffectDataEntity(byte[] frame);

        public abstract DataOutput GetDataOutput();
    }
}
