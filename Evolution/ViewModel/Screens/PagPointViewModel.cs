/*
 * Backs the page that edits one point. It holds the point's record, the zones the point can be
 * assigned to and the configuration options for its point type. Construction loads the zones from
 * ZoneService and the options from PointTypeService for the point's type. SaveModel writes the
 * originating PointViewModel's record back through PointService. When the selecting constructor
 * sets them, Model and ViewmodelOrigin.PointModel are the same record, so edits through either one
 * are saved.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;

using EvolutionData.Model;
using EvolutionData.Services.PointService;
using EvolutionData.Services.ZoneService;
using WpfCustomControls.ElementOptions;
using EvolutionData.Services.PointTypeService;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// PagPointViewModel is the corresponding ViewModel for PagPoint Control
    /// </summary>
    public class PagPointViewModel : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The list item this page was opened from; SaveModel persists its PointModel.
        /// </summary>
        private PointViewModel _viewmodelOrigin;
        /// <summary>
        /// The same Point instance as ViewmodelOrigin.PointModel when the selecting constructor
        /// sets it.
        /// </summary>
        private Point _model;
        private ElementOptionCollection _predefinedValues;


        public PointViewModel ViewmodelOrigin
        {
            get { return _viewmodelOrigin; }
            set { _viewmodelOrigin = value; }
        }

        public Point Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// AvailableZones stays null when there are no zones.
        /// </summary>
        public ObservableCollection<ZoneViewModel> AvailableZones
        {
            get;
            set;
        }

        public ElementOptionCollection PredefinedValues
        {
            get { return _predefinedValues; }
            set { _predefinedValues = value; }
        }
        #endregion Properties

        #region Constructors
        public PagPointViewModel()
        {
            // Only the zones are loaded; Model, ViewmodelOrigin and PredefinedValues stay null.
            InitZones();
        }

        /// <summary>
        /// Args: PointViewModel selected.
        /// Constructor of PagPointViewModel, initializes the PointModel from the given PointViewModel.
        /// </summary>
        /// <param name="_viewModelSelected"></param>
        public PagPointViewModel(PointViewModel _viewModelSelected)
        {
            if (_viewModelSelected.PointModel != null)
            {
                _model = _viewModelSelected.PointModel;
                ViewmodelOrigin = _viewModelSelected;
            }
            InitZones();
            // Runs after the model is taken from the selected point, because the options are
            // chosen by that point's type id.
            InitPredefinedValues(Model.PointType);
        }
        #endregion Constructors

        #region Events handler

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        #endregion Events handler

        #region Methods

        private void InitZones()
        {
            using (ZoneService _serviceZone = new ZoneService())
            {
                List<Zone> zoneList = _serviceZone.GetZoneCollection();

                if (zoneList.Count > 0)
                {
                    AvailableZones = new ObservableCollection<ZoneViewModel>();
                    // Each zone becomes a ZoneViewModel, in the order the service returns them.
                    foreach (var zone in zoneList)
                    {
                        AvailableZones.Add(new ZoneViewModel(zone));
                    }
                }
            }
        }

        private void InitPredefinedValues(PointType pointType)
        {
            PointTypeService _service = new PointTypeService();
            // The service is asked for the configuration values of this point type's id.
            PredefinedValues = _service.GetPointTypeConfigurationValues(pointType.pointTypeId);
        }

        public void SaveModel()
        {
            // The service is disposed once the update is done.
            using (PointService _service = new PointService())
            {
                _service.UpdatePoint(ViewmodelOrigin.PointModel);
            }
        }

        #endregion Methods
    }
}
