using System.Collections.Generic;
using WpfUserControlLib.Domain.Enums;

namespace WpfUserControlLib.Tree
{
    /// <summary>
    /// A node of a cause or effect tree: a panel, loop, point, zone or local device (Id is its
    /// number), or a grouping node.
    /// </summary>
    public class TreeNode
    {
        public int Id { get; set; }

        public string Text { get; set; }

        public TreeItemType Type { get; set; }

        public TreeItemMode Mode { get; set; }

        public string ToolTip { get; set; }

        public List<TreeNode> Children { get; set; }

        public TreeNode(string text)
        {
            Text = text;
            Type = TreeItemType.Root;
        }

        /// <summary>
        /// A root; with hasChildren its Children list exists.
        /// </summary>
        public TreeNode(string text, bool hasChildren)
            : this(text)
        {
            if (hasChildren)
            {
                Children = new List<TreeNode>();
            }
        }

        public TreeNode(int id, string text, TreeItemType type)
        {
            Id = id;
            Text = text;
            Type = type;
        }

        public TreeNode(int id, string text, TreeItemType type, TreeItemMode mode)
            : this(id, text, type)
        {
            Mode = mode;
        }

        public TreeNode(int id, string text, TreeItemType type, TreeItemMode mode, string toolTip)
            : this(id, text, type, mode)
        {
            ToolTip = toolTip;
        }
    }
}
