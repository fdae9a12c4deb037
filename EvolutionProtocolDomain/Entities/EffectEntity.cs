/*
 * Holds one 16-byte effect record and converts it to and from bytes. The first twelve bytes carry
 * the operation id, day and night delays, input counters, flags, panel, operator and target type.
 * The last four come from the CauseEffectDataEntity that CauseTypeFactory picks for that type.
 */
using System;
using System.Text;
using EvolutionProtocolDomain.Commands;

namespace EvolutionProtocolDomain.Entities
{
    public class EffectEntity
    {
        public short OperationId { get; set; }

        public short DelayTimeDay { get; set; }

        public byte TotalInput { get; set; }

        public byte IndexInput { get; set; }

        public short DelayTimeNight { get; set; }
       
        public byte EffectFlags { get; set; }

        public byte Panel { get; set; }

        public byte Operator { get; set; }

        public byte CauseEffectType { get; set; }
      
        public CauseEffectDataEntity Data { get; set; }

        public EffectEntity()
        {
        }

        public EffectEntity(byte[] frame)
        {
            SetProperties(frame);
        }

        public byte[] GetEffectBytes()
        {
            // MAX_EFFECTS_LENGTH (16) must stay at least 16, because the writes below reach byte
            // 15.
            byte[] _data = new byte[CommandConfiguration.MAX_EFFECTS_LENGTH];

            byte[] tempOperationId = BitConverter.GetBytes(OperationId);
            byte[] tempDelayTimeDay = BitConverter.GetBytes(DelayTimeDay);
            byte[] tempDelayTimeNight = BitConverter.GetBytes(DelayTimeNight);

            _data[0] = tempOperationId[0];
            _data[1] = tempOperationId[1];

            // Layout: bytes 0-1 operation id, 2-3 day delay, 4 total inputs, 5 input index, 6-7
            // night delay, 8 flags, 9 panel, 10 operator, 11 type, 12-15 target. Two-byte values
            // use machine byte order.
            _data[2] = tempDelayTimeDay[0];
            _data[3] = tempDelayTimeDay[1];

            _data[4] = TotalInput;
            _data[5] = IndexInput;

            _data[6] = tempDelayTimeNight[0];
            _data[7] = tempDelayTimeNight[1];

            _data[8] = EffectFlags;
            _data[9] = Panel;
            _data[10] = Operator;
            _data[11] = CauseEffectType;

            // Data must be non-null; its 4 bytes fill bytes 12 to 15.
            var dataFrame = Data.GetCauseEffectBytes();

            _data[12] = dataFrame[0];
            _data[13] = dataFrame[1];
            _data[14] = dataFrame[2];
            _data[15] = dataFrame[3];

            return _data;
        }

        private void SetProperties(byte[] frame)
        {
            OperationId = BitConverter.ToInt16(frame, 0);
            DelayTimeDay = BitConverter.ToInt16(frame, 2);
            TotalInput = frame[4];
            IndexInput = frame[5];
            DelayTimeNight = BitConverter.ToInt16(frame, 6);
            EffectFlags = frame[8];
            Panel = frame[9];
            Operator = frame[10];
            CauseEffectType = frame[11];

            var dataframe = new byte[] { frame[12], frame[13], frame[14], frame[15] };
            // An unknown type byte leaves Data null, and the frame must hold at least 16 bytes.
            Data = CauseTypeFactory.CreateCauseEffectEntityByFrame(CauseEffectType, dataframe);
        }
    }
}
