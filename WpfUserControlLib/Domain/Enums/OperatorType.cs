namespace WpfUserControlLib.Domain.Enums
{
    /// <summary>
    /// Stored as Operation.operatorItem.
    /// </summary>
    public enum OperatorType : byte
    {
        Or = 0,
        And = 1
    }
}
