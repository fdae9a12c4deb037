using EvolutionData.Model;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using EvolutionData.Services.ZoneService;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// View Model to edit a Output
    /// </summary>
    public class PagOutputViewModel : INotifyPropertyChanged
    {
        #region Public Properties

        public event PropertyChangedEventHandler PropertyChanged;

        //The origin ViewModel, from the grid to obtain the OutputModel
        private OutputViewModel _viewmodelOrigin;
        public OutputViewModel ViewmodelOrigin
        {
            get { return _viewmodelOrigin; }
            set { _viewmodelOrigin = value; }
        }

        //The new OutputModel to edit
        private Output _model;
        public Output Model
        {
            get { return _model; }
            set { _model = value; }
        }

        //All possible zones
        public ObservableCollection<ZoneViewModel> AvailableZones { get; set; }

        #endregion

        #region Life Cycle

        /// <summary>
        /// Create a PagOutputViewModel
        /// </summary>
        public PagOutputViewModel()
        {
            InitZones();
        }

        /// <summary>
        /// Create a PagOutputViewModel with a initial model OutputViewModel
        /// </summary>
        /// <param name="_viewModelSelected">Initial model OutputViewModel</param>
        public PagOutputViewModel(OutputViewModel _viewModelSelected)
        {
            // A null output model leaves Model and ViewmodelOrigin null, and SaveModel would then
            // fail.
            if (_viewModelSelected.OutputModel != null)
            {
                _model = _viewModelSelected.OutputModel;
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
        /// Method to save the new Output data in DB.
        /// </summary>
        public void SaveModel()
        {
            using (EvolutionData.Services.OutputService.OutputService service = new EvolutionData.Services.OutputService.OutputService())
            {
                // Saves the origin's model, which is the same object Model edits.
                service.UpdateOutput(ViewmodelOrigin.OutputModel);
            }
        }

        #endregion
    }
}
