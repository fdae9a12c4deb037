using WpfUserControlLib.Domain.Enums;

namespace WpfUserControlLib.Domain
{
    /// <summary>
    /// How the causes of an operation combine, the day and night delays (seconds) and the effect
    /// flags, one bool per bit of the stored flags byte.
    /// </summary>
    public class Operator
    {
        public int DayTimer { get; set; }

        public int NightTimer { get; set; }

        public OperatorType LogicOperation { get; set; }

        public bool[] EffectFlags { get; private set; }

        public Operator()
        {
            EffectFlags = new bool[8];
        }

        public void SetFlagEffects(byte flags)
        {
            for (int bit = 0; bit < EffectFlags.Length; bit++)
            {
                EffectFlags[bit] = (flags & (1 << bit)) != 0;
            }
        }

        public byte GetEffectFlagsNumericValue()
        {
            int flags = 0;
            for (int bit = 0; bit < EffectFlags.Length; bit++)
            {
                if (EffectFlags[bit])
                {
                    flags |= 1 << bit;
                }
            }
            return (byte)flags;
        }

        public Operator Copy()
        {
            Operator copy = new Operator { DayTimer = DayTimer, NightTimer = NightTimer, LogicOperation = LogicOperation };
            copy.SetFlagEffects(GetEffectFlagsNumericValue());
            return copy;
        }
    }
}
