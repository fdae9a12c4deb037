namespace WpfUserControlLib.ViewModel.List
{
    /// <summary>
    /// OperationEdition: the edition panel, which takes dropped tree nodes. OperationConfiguration:
    /// a row of the list of stored operations.
    /// </summary>
    public enum OperationMode
    {
        OperationConfiguration,
        OperationEdition
    }
}
