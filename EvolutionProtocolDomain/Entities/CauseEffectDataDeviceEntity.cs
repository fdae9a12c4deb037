using System;
using System.Text;

namespace EvolutionProtocolDomain.Entities
{
    /// <summary>
    /// Loop device target. Bytes 2 and 3 are a little-endian word with the port in its top 4 bits
    /// and the device id in the low bits.
    /// </summary>
    public class CauseEffectDataDeviceEntity : CauseEffectDataEntity
    {
        public byte CauseEffectType { get; set; }

        public byte Loop { get; set; }

        public short DeviceId { get; set; }

        public ushort? Port { get; set; }

        public CauseEffectDataDeviceEntity()
        { 
        }

        public CauseEffectDataDeviceEntity(byte causeEffectType, byte loop, short deviceId, short? port)
        {
            CauseEffectType = causeEffectType;
            Loop = loop;
            DeviceId = deviceId;
            Port = port.HasValue ? (ushort)port.Value : (ushort?)null;
        }
        
        public CauseEffectDataDeviceEntity(byte[] frame) 
        {
            SetCauseEffectDataEntity(frame);
        }

        /// <summary>
        /// Example: port 2 and device 10 give 0x200A, sent as 0A 20. A port of 8 or more sets the
        /// sign bit, which the bits != 0 test keeps.
        /// </summary>
        public override byte[] GetCauseEffectBytes()
        {
            var dataFrame = new byte[4];

            var bits = Port != null ? (short)(Port.Value << 12) : (short)0;
            var newId = bits != 0 ? (short)(DeviceId | bits) : DeviceId;  

            var deviceIdBytes = BitConverter.GetBytes(newId);

            dataFrame[0] = CauseEffectType;
            dataFrame[1] = Loop;
            dataFrame[2] = deviceIdBytes[0];
            dataFrame[3] = deviceIdBytes[1];

            return dataFrame;
        }

        public override DataOutput GetDataOutput()
        {
            return new DataOutput
                        {
                            entityId = DeviceId, 
                            lastId = DeviceId, 
                            entityType = ELEMENTSOURCE.DEVICE, 
                            causeEffectValue = CauseEffectType, 
                            port = Port != null ? (short)Port : (short)0
                        };
        }

        /// <summary>
        /// The id is the low 12 bits, below the port, as GetCauseEffectBytes writes it. Port is
        /// always non-null after parsing, 0 when absent.
        /// </summary>
        public override void SetCauseEffectDataEntity(byte[] frame)
        {
            CauseEffectType = frame[0];
            Loop = frame[1];
            var value = BitConverter.ToUInt16(frame, 2);
            Port = (ushort)(value >> 12);
            DeviceId = (short)(value & 0x0FFF);
        }
    }
}
