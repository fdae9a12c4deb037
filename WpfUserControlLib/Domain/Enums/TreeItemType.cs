/*
 * Kind of tree node. Root and Loop nodes cannot be dragged.
 */
namespace WpfUserControlLib.Domain.Enums
{
    public enum TreeItemType
    {
        Root,
        Panel,
        Loop,
        Point,
        Zone,
        Input,
        Output
    }
}
