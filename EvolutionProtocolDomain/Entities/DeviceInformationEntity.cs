/*
 * Holds one 8-byte device information record and converts it to and from bytes in one layout: the
 * device id in two bytes, then type, zone, operating mode, device options, sounder option and
 * general flags.
 */
using System;
using System.Text;

namespace EvolutionProtocolDomain.Entities
{
    [Serializable]
    public class DeviceInformationEntity
    {
        public short DeviceId;
		public byte DeviceType;
		public byte ZoneId;
		public byte OperatingMode;
		public byte DeviceOptions;
		public byte SounderOption;
        public byte GeneralFlags;

        
        public DeviceInformationEntity(short _deviceId, byte _deviceType, byte _zoneId, byte _opMode, byte _devOptions, byte _sounderOptions, byte _generalflags)
        {
            DeviceId = _deviceId;
            DeviceType = _deviceType;
            ZoneId = _zoneId;
            OperatingMode = _opMode;
            DeviceOptions = _devOptions;
            SounderOption = _sounderOptions;
            GeneralFlags = _generalflags;
        }

        /// <summary>
        /// The frame must hold at least 8 bytes; any extra bytes are ignored.
        /// </summary>
        public DeviceInformationEntity(byte[] _frame)
        {
            DeviceId = BitConverter.ToInt16(_frame, 0);
            DeviceType = _frame[2];
            ZoneId = _frame[3];
            OperatingMode = _frame[4];
            DeviceOptions = _frame[5];
            SounderOption = _frame[6];
            GeneralFlags = _frame[7];
        }

        public byte[] GetDeviceInformationBytes()
        {
            byte[] frame = new byte[8];

            // Uses machine byte order, matching BitConverter.ToInt16 in the byte constructor, so a
            // round trip on one host gives back the same id.
            byte[] bDeviceId = BitConverter.GetBytes(DeviceId);

            frame[0] = bDeviceId[0];
            frame[1] = bDeviceId[1];
            frame[2] = DeviceType;
            frame[3] = ZoneId;
            frame[4] = OperatingMode;
            frame[5] = DeviceOptions;
            frame[6] = SounderOption;
            frame[7] = GeneralFlags;
            
            return frame;
        }

    }
}
