/*
 * Edits the per-item device counts of an inventory through an InventoryViewModel held as the
 * DataContext, and saves them on OK. butOk_Click refuses the save when the counts add up to 255 or
 * more, otherwise calls Update and shows any text it returns. Either way, the DataContext is then
 * replaced by a fresh InventoryViewModel so the grid reloads, and exceptions are shown as
 * messages. Exit also swaps in a fresh view model before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evolution.ApplicationLayer.Culture;
using Evolution.ViewModel.Screens;

namespace Evolution.View.Screens
{
    /// <summary>
    /// Interaction logic for wndInventory.xaml
    /// </summary>
    public partial class wndInventory : Window
    {
        #region Nested Classes
        /// <summary>
        /// Holds a description, a count and an assigned count; only the count can be changed after
        /// construction.
        /// </summary>
        public class InventoryItem
        {
            private string _itemDescription;
            private int _numItems;
            private int _assignedItems;
            public int NumItems
            {
                get
                {
                    return this._numItems;
                }
                set
                {
                    this._numItems = value;
                }
            }

            public int AssignedItems
            {
                get
                {
                    return this._assignedItems;
                }
            }

            public string ItemDescription
            {
                get
                {
                    return this._itemDescription;
                }
            }

            public InventoryItem(string _description, int _items, int _assigned)
            {
                this._itemDescription = _description;
                this._numItems = _items;
                this._assignedItems = _assigned;
            }
        }
        #endregion
       private InventoryViewModel _elementsNonEditable;

        #region Properties
        public InventoryViewModel ElementsNonEditable
        {
            get
            {
                return this._elementsNonEditable;
            }
        }
        
        #endregion

        #region Constructor
        public wndInventory()
        {
            this.InitDataGrid();

            this.DataContext = new InventoryViewModel();            

            InitializeComponent();
           
        }
        
        /// <summary>
        /// Builds the same state as the parameterless constructor.
        /// </summary>
        public wndInventory(MainWindowViewModel _suscriptor)
        {
            this.InitDataGrid();
            this.DataContext = new InventoryViewModel();
            InitializeComponent();
        }
        #endregion

        #region Events
        private void butExit_Click(object sender, RoutedEventArgs e)
        {
            // Drops the edited view model before the window closes.
            this.DataContext = new InventoryViewModel();
            this.Close();
        }

        private void butOk_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            try
            {
                InventoryViewModel inventory = (InventoryViewModel) this.DataContext;

                // Checked before Update so an over-limit total is never saved.
                if (!this.CheckTotalDevices(inventory))
                {
                    // Reset here because the return skips the reset at the end of the method.
                    this.Cursor = Cursors.Arrow;
                    // Discards the edits by reloading a fresh view model and refreshing the grid.
                    this.DataContext = new InventoryViewModel();
                    this.dgItemEditable.Items.Refresh();
                    wndMessage errorMessage = new wndMessage("Panel only accepts 254 devices");
                    errorMessage.ShowDialog();
                
                    return;
                }

                // The returned text tells why items were refused; it is shown after the reload.
                string changesResult = inventory.Update();

                // Reloads after saving so the grid shows what was stored rather than the edited
                // copy.
                this.DataContext = new InventoryViewModel();
                inventory = null;
                if (!string.IsNullOrEmpty(changesResult))
                {
                    wndMessage refusedMessage = new wndMessage(changesResult);
                    refusedMessage.ShowDialog();
                }
            }
            catch(Exception except)
            {
                // Any exception from validation, saving or reloading is shown, and the cursor is
                // still reset below.
                wndMessage result = new wndMessage(except.Message);
                result.ShowDialog();
            }
            this.Cursor = Cursors.Arrow;
        }

        private bool CheckTotalDevices(InventoryViewModel inventory)
        {
            long totalDevices = 0;
            foreach(InventoryItemViewModel item in inventory.Items)
            {
                // Sums NumObjects over all items; an empty list gives 0 and passes.
                totalDevices += item.NumObjects;
            }
            // Totals up to 254 pass: 200 plus 54 passes, 200 plus 55 fails.
            return totalDevices < 255;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes Data Grid controls.
        /// </summary>
        private void InitDataGrid()
        {
        }

        /// <summary>
        /// Initializes data grid style to desired layout.
        /// </summary>
        private void InitDataGridStyle()
        {
            DataGridColumn tmpNonEdit = this.dgItemEditable.Columns[1];
        }

        /// <summary>
        /// Sets Language Resource Dictionary according to current Culture.
        /// </summary>
        private void SetLanguageDictionary()
        {
            // Merges the view dictionary CultureManager returns for this class's name.
            this.Resources.MergedDictionaries.Add(CultureManager.GetViewDictionary(this.GetType().Name));
        }
        #endregion

    }
}
