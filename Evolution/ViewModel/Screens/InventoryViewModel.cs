/*
 * Loads the active inventory records into item view models on construction and saves them on
 * Update. Update first checks every item through the inventory update service, which restores each
 * item that fails. It gathers the error descriptions of the failing items into one text, then
 * writes every item's count and returns that text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvolutionData.Model;
using EvolutionData.Services.InventoryService;

namespace Evolution.ViewModel.Screens
{
    public class InventoryViewModel
    {
        private ObservableCollection<InventoryItemViewModel> _items;

        public ObservableCollection<InventoryItemViewModel> Items
        {
            get { return _items; }
        }

        public InventoryViewModel()
        {
            _items = new ObservableCollection<InventoryItemViewModel>();
     
            FillUpInventoryItems();
        }

        public string Update()
        {
            InventoryUpdateService _invUpdateService = new InventoryUpdateService();
            // The check runs first and restores failing items. The loop below then writes each
            // item's model and NumObjects, whether that item failed or not.
            string result = CheckInventoryIntegrity(_invUpdateService);

            foreach (InventoryItemViewModel inventoryItem in Items)
            {
                _invUpdateService.UpdateInventoryItem(inventoryItem.Model, inventoryItem.NumObjects);
            }

            return result;
        }

        private string CheckInventoryIntegrity(InventoryUpdateService _service)
        {
            string result = string.Empty;

            foreach (InventoryItemViewModel inventoryItem in Items)
            {
                string errorItemDescription = _service.CheckInventoryItem(inventoryItem.Model.inventoryTypeId,
                    inventoryItem.Model.description, inventoryItem.NumObjects);
                // An empty description means the item passed. Each failure appends a newline and "
                // - " before its description, so two failures give a text that starts with a
                // newline and holds two dash lines.
                if (errorItemDescription != string.Empty)
                {
                    result = result + "\n - " + errorItemDescription;

                    _service.RestoreInventoryItem(inventoryItem.Model);
                }   
            }

            return result;
        }

        private void FillUpInventoryItems()
        {
            InventoryService _service = new InventoryService();
            // A null list leaves Items empty.
            List<Inventory> inventoryList = _service.GetInventoryListWithReload();
            if (inventoryList != null)
            {
                foreach (Inventory invItem in inventoryList)
                {
                    // An item with no active flag is not active, as in InventoryService.
                    if (invItem.active == true)
                    {
                        InventoryItemViewModel invItemViewModel = new InventoryItemViewModel();
                        invItemViewModel.Model = invItem;
                        Items.Add(invItemViewModel);
                    }
                }
            }
        }
    }
}
