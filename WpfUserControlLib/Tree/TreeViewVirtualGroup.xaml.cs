/*
 * Shows a tree of TreeNode and starts a drag once the left button has moved beyond the system drag
 * distance from where it went down. The drag carries the node under the pointer and this control,
 * so the drop target can read both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfUserControlLib.Domain.Enums;

namespace WpfUserControlLib.Tree
{
    /// <summary>
    /// Shows a tree of TreeNode from treeSource. A panel, point, zone, input or output node can be
    /// dragged; the drop target gets the node and this tree, whose Catalogs (catalog lists by
    /// CauseEffectType) give its catalog.
    /// </summary>
    public partial class TreeViewVirtualGroup : UserControl
    {
        /// <summary>
        /// Where the left button went down, in tree coordinates. Each move is measured from this
        /// point.
        /// </summary>
        private Point _dragStart;

        public TreeNode treeSource { get; set; }

        public Hashtable Catalogs { get; set; }

        public TreeViewVirtualGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call after treeSource is set. The source becomes the only top item of the tree.
        /// </summary>
        public void InitializeModel()
        {
            tvGroup.ItemsSource = new List<TreeNode> { treeSource };
        }

        private void tvGroup_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(tvGroup);
        }

        private void tvGroup_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Vector moved = e.GetPosition(tvGroup) - _dragStart;
            // Dragging waits until either axis moves past its minimum. For example, if both
            // minimums were 4, a move of (3, 2) returns and a move of (5, 0) starts a drag.
            if (e.LeftButton != MouseButtonState.Pressed
                || (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }

            // The pointer may be over text or another visual inside an item, so this walks up the
            // visual tree to the TreeViewItem that holds the node.
            DependencyObject hit = e.OriginalSource as DependencyObject;
            while (hit != null && !(hit is TreeViewItem))
            {
                hit = VisualTreeHelper.GetParent(hit);
            }
            TreeNode node = hit == null ? null : ((TreeViewItem)hit).DataContext as TreeNode;
            if (node != null && node.Type != TreeItemType.Root && node.Type != TreeItemType.Loop)
            {
                // The data object carries both the node and this tree, so the drop handler can get
                // the node and look up its catalog in Catalogs.
                DataObject data = new DataObject(typeof(TreeNode), node);
                data.SetData(typeof(TreeViewVirtualGroup), this);
                DragDrop.DoDragDrop(tvGroup, data, DragDropEffects.Copy);
            }
        }
    }
}
