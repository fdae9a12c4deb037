namespace WpfUserControlLib.Domain.Enums
{
    /// <summary>
    /// Side of a tree node, with the values of PointType.inputoutputType and of the catalog's
    /// causeEffect.
    /// </summary>
    public enum TreeItemMode : byte
    {
        Both = 0,
        Inputs = 1,
        Outputs = 2
    }
}
