/*
 * Lets the user create, rename, pick and reopen a data source through a DataSourceViewModel that
 * is both the window's DataContext and the source of DataSourceChanged events passed on to the
 * main window model. Toolbar and list handlers call into the view model, then either close the
 * window or show returned text in a wndMessage dialog. Renaming is a mode: btnSaveCurrent_Click
 * unlocks the name box and disables the other toolbar buttons, and the accept and cancel buttons
 * leave it through RestoreButtonsState. Each open path goes through OpenExistingDB, which needs a
 * selected list entry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Evolution.ViewModel.Screens;

namespace Evolution.View.Screens
{
    /// <summary>
    /// Interaction logic for wndDataSource.xaml
    /// </summary>
    public partial class wndDataSource : Window
    {
        /// <summary>
        /// View model created in InitDataContext; it is also the DataContext the XAML bindings
        /// read.
        /// </summary>
        private DataSourceViewModel modelVM;

        #region Constructor

        public wndDataSource(MainWindowViewModel _suscriptor)
        {
            // The view model and its event hookup exist before InitializeComponent builds the
            // controls.
            this.InitDataContext(_suscriptor);
            InitializeComponent();
        }

        #endregion

        #region Controls Events

        #region Toolbar

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            // Empty or null text means success and the window closes; any other text is shown and
            // the window stays open.
            string creationResult = this.modelVM.NewDataSource();
            if (!string.IsNullOrEmpty(creationResult))
            {
                // Reset here because the window stays open; on success the cursor is left as is
                // since the window closes.
                this.Cursor = Cursors.Arrow;

                wndMessage messageWindow = new wndMessage(creationResult);
                messageWindow.ShowDialog();
                
            }
            else
            {
                this.Close();
            }
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            this.OpenExistingDB();
            this.Cursor = Cursors.Arrow;
            // Closes even when nothing was selected, after OpenExistingDB's message dialog is
            // dismissed.
            this.Close();
        }

        private void btnSaveCurrent_Click(object sender, RoutedEventArgs e)
        {
            // Enters rename mode: accept and cancel appear, the name box becomes editable and
            // highlighted.
            this.butAcceptName.Visibility = Visibility.Visible;
            this.butCancelName.Visibility = Visibility.Visible;

            this.txtSourceDataName.IsReadOnly = false;
            this.txtSourceDataName.Background = Brushes.Yellow;
            this.txtSourceDataName.Focus();

            // Blocks new, open and refresh while a name is being edited; RestoreButtonsState
            // enables them again.
            this.btnNew.IsEnabled = false;
            this.btnOpen.IsEnabled = false;
            this.btnRefresh.IsEnabled = false;
        }

        private void butCancelName_Click(object sender, RoutedEventArgs e)
        {
            this.RestoreButtonsState();            
        }

        /// <summary>
        /// Restores buttons to their original state
        /// </summary>
        private void RestoreButtonsState()
        {
            // Undoes every change btnSaveCurrent_Click makes, so both must be changed together.
            this.butAcceptName.Visibility = Visibility.Hidden;
            this.butCancelName.Visibility = Visibility.Hidden;

            this.txtSourceDataName.IsReadOnly = true;
            this.txtSourceDataName.Background = Brushes.White;
                                    
            this.btnNew.IsEnabled = true;
            this.btnOpen.IsEnabled = true;
            this.btnRefresh.IsEnabled = true;
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.modelVM.Refresh();
            // Forces a layout pass on the list before the count check and the selection reset.
            this.lstAvailableFiles.UpdateLayout();
            if (this.lstAvailableFiles.Items.Count > 0)
            {
                // List entries and CurrentDB are both bare names.
                this.lstAvailableFiles.SelectedItem = this.modelVM.CurrentDB;
            }
        }

        #endregion

        private void butAcceptName_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // Saves under the edited name first, then leaves rename mode before the list selection
            // is touched.
            this.modelVM.SaveCurrentDataSource();
            this.RestoreButtonsState();
            // List entries and CurrentDB are both bare names, so the saved name is selected and
            // reopened below.
            if (this.lstAvailableFiles.Items.Contains(this.modelVM.CurrentDB))
            {
                // Skipped when the saved name is not in the list; OpenExistingDB then opens
                // whatever is still selected, or shows its message.
                this.lstAvailableFiles.SelectedItem = this.modelVM.CurrentDB;
            }

            this.OpenExistingDB();
            this.Cursor = Cursors.Arrow;
        }

        #endregion

        private void lstAvailableFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            this.OpenExistingDB();
            this.Cursor = Cursors.Arrow;
            this.Close();
        }

        #region Private Methods

        /// <summary>
        /// Suscribes Main View Model to file open and default file change events
        /// </summary>
        /// <param name="_suscriptor"></param>
        private void InitDataContext(MainWindowViewModel _suscriptor)
        {
            this.modelVM = new DataSourceViewModel();
            // Whenever the view model raises DataSourceChanged, the main window model's
            // UpdateCurrentInstallation runs.
            this.modelVM.DataSourceChanged += new DataSourceViewModel.DataSourceChangedEventHandler(_suscriptor.UpdateCurrentInstallation);
            this.DataContext = this.modelVM;
        }

        /// <summary>
        /// Opens selected DB
        /// </summary>
        private void OpenExistingDB()
        {
            if(this.lstAvailableFiles.SelectedItem != null)
            {
                // The cast requires the list entries to be strings.
                this.modelVM.OpenDataSource((string)this.lstAvailableFiles.SelectedItem);                
            }
            else
            {
                // Modal, so callers that close afterwards wait until it is dismissed.
                wndMessage newWindow = new wndMessage("There is no item selected to open.");
                newWindow.ShowDialog();
            }
        }

        #endregion
    }
}
