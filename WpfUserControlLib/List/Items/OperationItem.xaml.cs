using System;
using System.Windows;
using System.Windows.Controls;
using WpfUserControlLib.Tree;
using WpfUserControlLib.ViewModel.List;

namespace WpfUserControlLib.List.Items
{
    /// <summary>
    /// Shows an OperationViewModel (its DataContext). In edition mode it is the edition panel:
    /// tree nodes dropped on it become causes or the effect, and the operator is edited. In
    /// configuration mode it is a row of the operations list, with a delete button.
    /// </summary>
    public partial class OperationItem : UserControl
    {
        public delegate void DeleteOperationItemHandler(object sender, EventArgs args);

        public event DeleteOperationItemHandler DeleteOperationItemEvent;

        public OperationViewModel OperationToShow
        {
            get { return DataContext as OperationViewModel; }
        }

        public OperationItem()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => ShowMode();
            ShowMode();
        }

        public void SetViewModel(OperationViewModel operation)
        {
            DataContext = operation;
        }

        private void ShowMode()
        {
            bool edition = OperationToShow != null && OperationToShow.Mode == OperationMode.OperationEdition;
            dpEdition.Visibility = edition ? Visibility.Visible : Visibility.Collapsed;
            dpConfiguration.Visibility = edition || OperationToShow == null ? Visibility.Collapsed : Visibility.Visible;
        }

        private void OperationItem_Drop(object sender, DragEventArgs e)
        {
            TreeNode node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
            TreeViewVirtualGroup tree = e.Data.GetData(typeof(TreeViewVirtualGroup)) as TreeViewVirtualGroup;
            if (node != null && tree != null && OperationToShow != null && OperationToShow.Mode == OperationMode.OperationEdition)
            {
                OperationToShow.Drop(node, tree.Catalogs);
            }
        }

        private void butDelete_Click(object sender, RoutedEventArgs e)
        {
            if (DeleteOperationItemEvent != null)
            {
                DeleteOperationItemEvent(this, EventArgs.Empty);
            }
        }
    }
}
