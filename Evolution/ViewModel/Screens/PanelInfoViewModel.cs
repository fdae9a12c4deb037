/*
 * Gathers the panel hierarchy and the editable inventory for a panel information screen.
 * Construction loads the networks from NetworkService and wraps each in a NetworkViewModel, whose
 * model setter builds its loop, input and output groups. ElementsEditable starts empty and is
 * filled by RefreshInventoryViewModel with the inventory records of a given type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvolutionData.Model;
using EvolutionData.Services.NetworkService;
using EvolutionData.Services.InventoryService;

namespace Evolution.ViewModel.Screens
{
    public class PanelInfoViewModel
    {
        private ObservableCollection<NetworkViewModel> _basicHierarchyCollection;
        private ObservableCollection<InventoryItemViewModel> _elementsEditable;

        #region Properties
        /// <summary>
        /// Neither collection property raises change notifications, so bindings see changes only
        /// through the collections' own events.
        /// </summary>
        public ObservableCollection<NetworkViewModel> BasicHierarchyCollection
        {
            get
            {
                return _basicHierarchyCollection;
            }
            set
            {
                _basicHierarchyCollection = value;
            }
        }

        public ObservableCollection<InventoryItemViewModel> ElementsEditable
        {
            get
            {
                return _elementsEditable;
            }
            set
            {
                _elementsEditable = value;
            }
        }
        #endregion Properties

        public PanelInfoViewModel()
        {
            _basicHierarchyCollection = new ObservableCollection<NetworkViewModel>();
            _elementsEditable = new ObservableCollection<InventoryItemViewModel>();
            foreach (Network networkObject in GetNetworkCollection())
            {
                // The object initializer runs the NetworkModel setter after the constructor, so
                // each network's groups are built before the network is added.
                _basicHierarchyCollection.Add(new NetworkViewModel { NetworkModel = networkObject });
            }
        }

        /// <summary>
        /// Re-establishes the elements displayed in the GUI
        /// </summary>
        public void RefreshInventoryViewModel(Type _type)
        {
            // Clearing the same collection instance, rather than replacing it, keeps existing
            // bindings attached.
            ElementsEditable.Clear();

            List<Inventory> result = GetInventoryCollection(_type);
            if (result != null)
            {
                foreach (Inventory inventoryObject in result)
                {
                    // Only records with at least one object are shown: counts 0, 2 and 1 give two
                    // items.
                    if (inventoryObject.numberOfObjects > 0)
                    {
                        InventoryItemViewModel _inventoryModel = new InventoryItemViewModel
                        {
                            Model = inventoryObject
                        };
                        _elementsEditable.Add(_inventoryModel);
                    }
                }
            }
        }

        private List<Network> GetNetworkCollection()
        {
            NetworkService _service = new NetworkService();
            return _service.GetNetworkCollection();
        }

        private List<Inventory> GetInventoryCollection()
        {
            InventoryService _service = new InventoryService();
            return _service.GetInventoryList();
        }

        /// <summary>
        /// The Type argument is passed to InventoryService to choose which inventory records come
        /// back.
        /// </summary>
        private List<Inventory> GetInventoryCollection(Type _type)
        {
            InventoryService _service = new InventoryService();
            return _service.GetInventoryList(_type);
        }        
    }
}
