/*
 * Shows one inventory type's stock: the total number of objects, how many are assigned (queried
 * from InventoryService by type id) and the remainder. Setting Model or NumObjects queries the
 * used count again and recomputes unused as total minus used. Update writes the model and its
 * total through InventoryUpdateService.
 */
using EvolutionData.Model;
using EvolutionData.Services.InventoryService;
using System;
using System.ComponentModel;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// Edit of single InventoryItem.
    /// </summary>
    public class InventoryItemViewModel : INotifyPropertyChanged
    {
        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;
        
        //Base InventoryItemModel
        private Inventory _model;
        public Inventory Model
        {
            get
            {
                return _model;
            }
            set
            {
                // A new model recomputes both counts; for example, 10 objects with 3 assigned
                // gives used 3 and unused 7. Setting Model itself raises no notice.
                if (_model != value)
                {
                    _model = value;
                    this.NumObjectsUsed = ObjectsUsed();
                    // Also set here, after NumObjectsUsed's setter, because when the used count is
                    // unchanged that setter skips the unused recompute while the total may have
                    // changed.
                    this.NumObjectsUnused = _model.numberOfObjects - NumObjectsUsed;
                }
            }
        }

        public long NumObjects
        {
            get
            {
                return _model.numberOfObjects;
            }
            set
            {
                // An equal total skips the query and every notice.
                if (_model.numberOfObjects != value)
                {
                    _model.numberOfObjects = value;
                    this.NumObjectsUsed = ObjectsUsed();
                    this.NumObjectsUnused = _model.numberOfObjects - NumObjectsUsed;
                    NotifyPropertyChanged("NumObjects");
                }
            }
        }

        private long _numObjectsUsed;
        public long NumObjectsUsed 
        {
            get { return _numObjectsUsed; }
            set 
            {
                // A changed used count also recomputes unused from the current total. Nothing
                // clamps it, so 5 objects with 7 assigned gives -2.
                if (_numObjectsUsed != value)
                {
                    _numObjectsUsed = value;
                    NotifyPropertyChanged("NumObjectsUsed");
                    this.NumObjectsUnused = this.NumObjects - NumObjectsUsed;                    
                }
            }
        }
        
        private long _numObjectsUnused;
        public long NumObjectsUnused 
        {
            get { return _numObjectsUnused; }
            set
            {
                // Unchanged values raise no notice.
                if (_numObjectsUnused != value)
                {
                    _numObjectsUnused = value;
                    NotifyPropertyChanged("NumObjectsUnused");
                }
            }
        }

        public String Description
        {
            get
            {
                return _model.description;
            }
        }

        #endregion

        #region Life Cicle


        /// <summary>
        /// Create a InventoryItemViewModel
        /// </summary>
        public InventoryItemViewModel()
        {
            // The default model has zero objects. The counts stay 0 until Model or NumObjects is
            // set, because the constructor runs no query.
            _model = new Inventory() { description = String.Empty, numberOfObjects = 0 };
        } 
        #endregion  

        #region Private methods

        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Update this item in database
        /// </summary>
        public void Update()
        {
            InventoryUpdateService updateService = new InventoryUpdateService();

            // The total is passed separately alongside the model.
            updateService.UpdateInventoryItem(this.Model, this.NumObjects);
        }

        /// <summary>
        /// Counts assigned items for the model's inventoryTypeId; this runs on every change of
        /// Model or of the total.
        /// </summary>
        private long ObjectsUsed()
        {
            InventoryService service = new InventoryService();
            return service.GetExistingInventoryItemsAssigned(_model.inventoryTypeId);
        }

        #endregion
    }
}
