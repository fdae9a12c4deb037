/*
 * A cause of an operation. It adds nothing to CauseEffectItem.
 */
namespace WpfUserControlLib.Domain
{
    public class Cause : CauseEffectItem
    {
    }
}
