using EvolutionData.Model;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using EvolutionData.Services.ZoneService;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// View Model to edit a Input
    /// </summary>
    public class PagInputViewModel : INotifyPropertyChanged
    {
        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        //The origin ViewModel, from the grid to obtain the InputModel
        private InputViewModel _viewmodelOrigin;
        public InputViewModel ViewmodelOrigin
        {
            get { return _viewmodelOrigin; }
            set { _viewmodelOrigin = value; }
        }

        //The new InputModel to edit
        private Input _model;
        public Input Model
        {
            get { return _model; }
            set { _model = value; }
        }

        //All possible zones
        public ObservableCollection<ZoneViewModel> AvailableZones { get; set; }

        #endregion

        #region Life Cycle

        /// <summary>
        /// Create a PagInputViewModel
        /// </summary>
        public PagInputViewModel()
        {
            InitZones();
        }

        /// <summary>
        /// Create a PagInputViewModel with a initial model InputViewModel
        /// </summary>
        /// <param name="_viewModelSelected">Initial model InputViewModel</param>
        public PagInputViewModel(InputViewModel _viewModelSelected)
        {
            // A null input model leaves Model and ViewmodelOrigin null, and SaveModel would then
            // fail.
            if (_viewModelSelected.InputModel != null)
            {
                _model = _viewModelSelected.InputModel;
                ViewmodelOrigin = _viewModelSelected;
            }
            InitZones();
        }

        #endregion

        #region Private Methods

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Populate the zones list
        /// </summary>
        private void InitZones()
        {
            // AvailableZones stays null when no zones exist, not an empty collection.
            using (ZoneService service = new ZoneService())
            {
                List<Zone> defaultZonesList = service.GetZoneCollection();
                if (defaultZonesList.Count > 0)
                {
                    AvailableZones = new ObservableCollection<ZoneViewModel>();
                    foreach (Zone zone in defaultZonesList)
                    {
                        AvailableZones.Add(new ZoneViewModel(zone));
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to save the new Input data in DB.
        /// </summary>
        public void SaveModel()
        {
            using (EvolutionData.Services.InputService.InputService service = new EvolutionData.Services.InputService.InputService())
            {
                // Saves the origin's model, which is the same object Model edits.
                service.UpdateInput(ViewmodelOrigin.InputModel);
            }
        }

        #endregion
    }
}
