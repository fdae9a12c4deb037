/*
 * Holds one 8-byte cause record. Flags, panel and target type fill the first four bytes, and a
 * CauseEffectDataEntity chosen by that type fills the last four.
 */
using System;
using System.Text;

namespace EvolutionProtocolDomain.Entities
{
    public class CauseEntity
    {
        public short CauseFlags { get; set; }

        public byte Panel { get; set; }

        public byte CauseEffectType { get; set; }
        
        public CauseEffectDataEntity Data { get; set; }
    
        public CauseEntity()
        {
        }

        public CauseEntity(byte[] frame)
        {
            SetProperties(frame);
        }

        public byte[] GetCauseBytes()
        {
            byte[] _data = new byte[8];

            byte[] tempCauseFlags = BitConverter.GetBytes(CauseFlags);

            _data[0] = tempCauseFlags[0];
            _data[1] = tempCauseFlags[1];
            _data[2] = Panel;
            _data[3] = CauseEffectType;

            // Data must be non-null. Each subclass returns exactly 4 bytes, which fill bytes 4 to
            // 7.
            var dataFrame = Data.GetCauseEffectBytes();

            _data[4] = dataFrame[0];
            _data[5] = dataFrame[1];
            _data[6] = dataFrame[2];
            _data[7] = dataFrame[3];

            return _data;
        }

        private void SetProperties(byte[] frame)
        {
            // The frame must hold at least 8 bytes, and the flags are read in machine byte order.
            CauseFlags = BitConverter.ToInt16(frame, 0);
            Panel = frame[2];
            CauseEffectType = frame[3];

            // An unknown type byte makes the factory return null, which leaves Data null.
            Data = CauseTypeFactory.CreateCauseEffectEntityByFrame(CauseEffectType, new byte[] { frame[4], frame[5], frame[6], frame[7] });
        }
    }
}
