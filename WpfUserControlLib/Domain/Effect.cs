/*
 * An effect of an operation. It adds InternalId to CauseEffectItem.
 */
namespace WpfUserControlLib.Domain
{
    public class Effect : CauseEffectItem
    {
        public int InternalId { get; set; }
    }
}
