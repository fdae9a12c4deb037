/*
 * Backs editing of a point. It holds the Point model and, on construction, loads every zone from
 * ZoneService into AvailableZones, each wrapped in a ZoneViewModel. The model is set only by the
 * second constructor or the Model setter, and nothing in this class calls NotifyPropertyChanged.
 */
using EvolutionData.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using EvolutionData.Services.ZoneService;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// View Model to edit a Point
    /// </summary>
    public class InsertPointViewModel : INotifyPropertyChanged
    {
        #region Members and properties

        public event PropertyChangedEventHandler PropertyChanged;

        //New point model to edit
        private Point _model;
        /// <summary>
        /// Replacing the model raises no change notice.
        /// </summary>
        public Point Model
        {
            get { return _model; }
            set { _model = value; }
        }

        //All possible zones
        public ObservableCollection<ZoneViewModel> AvailableZones { get; set; }

        #endregion

        #region Life Cycle

        /// <summary>
        /// Create a InsertPointViewModel
        /// </summary>
        public InsertPointViewModel()
        {
            InitZones();
        }

        /// <summary>
        /// Create a InsertPointViewModel with a initial model
        /// </summary>
        /// <param name="_newPoint">Initial model</param>
        public InsertPointViewModel(Point _newPoint)
        {
            // A null point leaves Model null; zones are loaded either way.
            if (_newPoint != null)
            {
                _model = _newPoint;
            }
            InitZones();
        }

        #endregion

        #region Private methods
        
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
            // The service is disposed as soon as the zone list has been read.
            using (ZoneService service = new ZoneService())
            {
                List<Zone> defaultZonesList = service.GetZoneCollection();
                // With no zones, AvailableZones stays null rather than empty.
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

    }
}
