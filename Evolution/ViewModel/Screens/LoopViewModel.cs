/*
 * Wraps one Loop record for the views, exposing its id, text, points and an inventory list with
 * change notifications. Setting LoopModel to a non-null loop loads that loop's points from
 * PointService into ListPoint. AddDeviceToInventory hands a device back to the matching inventory
 * entries, and Update writes the loop back through LoopService. Inventory is not filled by this
 * class, so it has to be assigned before AddDeviceToInventory runs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using EvolutionData.Model;
using EvolutionData.ModelClass;
using EvolutionData.Services.PointService;
using EvolutionData.Services.LoopService;
using EvolutionData.Services.PointTypeService;

namespace Evolution.ViewModel.Screens
{
    public class LoopViewModel : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The underlying record; the id and text properties, and Description through LoopText,
        /// read and write it directly.
        /// </summary>
        private Loop _loopModel;
        private ObservableCollection<PointViewModel> _lstPoint;
        private ObservableCollection<InventoryItemViewModel> _inventory;

        #region View related fields

        private bool _isSelected;

        #endregion View related fields

        #endregion Fields

        #region Properties

        public Loop LoopModel
        {
            get
            {
                return _loopModel;
            }
            set
            {
                // Points are appended to the existing ListPoint. When the property is set in an
                // object initializer, the constructor has already created that collection.
                _loopModel = value;
                if (_loopModel != null)
                {
                    GetPointList();
                }
            }
        }

        public byte LoopId
        {
            get
            {
                return _loopModel.loopId;
            }
            set
            {
                // Changing the id also rewrites the text: id 3 sets LoopText to "Loop 3". As a
                // result the LoopText and Description notifications fire before the LoopId
                // notification.
                if (_loopModel.loopId != value)
                {
                    _loopModel.loopId = value;
                    LoopText = "Loop " + Convert.ToString(_loopModel.loopId);
                    RaisePropertyChanged("LoopId");
                }
            }
        }

        public string LoopText
        {
            get
            {
                return _loopModel.loopText;
            }
            set
            {
                if (_loopModel.loopText != value)
                {
                    _loopModel.loopText = value;
                    RaisePropertyChanged("LoopText");
                    // Description only returns LoopText, so its bindings are told to refresh here
                    // as well.
                    RaisePropertyChanged("Description");
                }
            }
        }

        public int NumPoints
        {
            get 
            {
                // Counted from the loaded points; nothing notifies bindings of this value when
                // points are added.
                return ListPoint.Count;
            }
        }

        public ObservableCollection<PointViewModel> ListPoint
        {
            get
            {
                return _lstPoint;
            }
            set
            {
                if (_lstPoint != value)
                {
                    _lstPoint = value;
                    RaisePropertyChanged("ListPoint");
                }   
            }
        }

        public ObservableCollection<InventoryItemViewModel> Inventory
        {
            get
            {
                return _inventory;
            }
            set
            {
                if (_inventory != value)
                {
                    _inventory = value;
                    RaisePropertyChanged("Inventory");
                }
            }
        }

        #region View related properties

        public string Description
        {
            get
            {
                return LoopText;
            }
        }
        
        public string AssociatedImagePath
        {
            get
            {
                return "../../Resources/Images/Loop48x48.png";
            } 
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        #endregion View related properties

        #endregion Properties

        #region Constructors
        public LoopViewModel()
        {
            // A placeholder loop with id 0 and empty text keeps the id and text properties usable
            // before LoopModel is set. It is assigned to the field rather than the property, so no
            // points are loaded.
            _loopModel = new Loop() { loopId = 0, loopText=string.Empty };
            ListPoint = new ObservableCollection<PointViewModel>();
            IsSelected = false;
        }
        #endregion Constructors

        #region Methods
        #region ObservableCollection related methods

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);            
            }
        }

        #endregion ObservableCollection related methods

        public void AddNewPoint(PointViewModel _point)
        {
            ListPoint.Add(_point);
            // The collection raises its own event on Add. The extra ListPoint notification makes
            // bindings to the property itself re-evaluate.
            RaisePropertyChanged("ListPoint");
        }

        public void AddDeviceToInventory(byte _pointType)
        {
            PointTypeService _pointTypeService = new PointTypeService();
            // The point type code is mapped to a point type id, because inventory entries are
            // matched on inventoryTypeId.
            byte pointTypeId = _pointTypeService.GetPointTypeId(_pointType);

            foreach (InventoryItemViewModel inventoryItem in Inventory)
            {
                // Every matching entry, not only the first, gets one used object back and is saved
                // at once through its Update. For example, NumObjectsUsed 4 becomes 3.
                if(inventoryItem.Model.inventoryTypeId == pointTypeId)
                {
                    inventoryItem.NumObjectsUsed -= 1;
                    inventoryItem.Update();
                }   
            }
        }

        public void Update()
        {
            using (LoopService _service = new LoopService())
            {
                _service.UpdateLoop(LoopModel);
            }
        }

        public void GetPointList()
        {
            // Each point of the current loop is wrapped in a PointViewModel and appended to
            // ListPoint.
            foreach (Point point in new PointService().GetPointCollection(_loopModel))
            {
                ListPoint.Add(new PointViewModel { PointModel = point });
            }
        }

        #endregion Methods
    }

}
