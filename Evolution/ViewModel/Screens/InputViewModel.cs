using EvolutionData.Model;
using EvolutionData.Services.InputService;
using EvolutionData.Services.ZoneService;
using System;
using System.ComponentModel;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// Input screen model
    /// </summary>
    public class InputViewModel : INotifyPropertyChanged
    {
        #region Public Properties

        private Input _inputModel;

        public Input InputModel 
        {
            get { return _inputModel; }
            set { _inputModel = value; } 
        }

        public byte InputId
        {
            // Shown one-based: stored id 0 displays as 1; byte cast wraps, so 255 shows as 0.
            get { return (byte)(_inputModel.inputId + 1); }
        }

        public string Description
        {
            get { return _inputModel.description; }
            set
            {
                if (this.InputModel.description != value)
                {
                    this.InputModel.description = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        public long InputZone
        {
            get { return this.InputModel.idZone; }
            set
            {
                if (this.InputModel.idZone != value)
                {
                    this.InputModel.idZone = value;
                    this.RaisePropertyChanged("InputZone");
                }
            }
        }

        public string PointZoneDescription
        {
            get
            {
                long idZone = this.InputModel.idZone;
                // Queries the zone service on every read of this property.
                using (ZoneService zoneService = new ZoneService())
                {
                    return zoneService.GetZoneDescription(idZone);
                }
            }
        }

        private bool _isSelected;

        public string AssociatedImagePath
        {
            get
            {
                return @"../../Resources/Images/devices.png";
            }
        }

        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                if (value != this._isSelected)
                {
                    this._isSelected = value;
                    this.RaisePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Fuerza a que la propiedad sea escuchada por la Vista a la que corresponde la interface
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public InputViewModel()
        {
            this._inputModel = new Input() { inputId = 0, description = String.Empty };
            this.IsSelected = false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Forza que la propiedad sea escuchada por la vista ala que corresponde la interface
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad</param>
        private void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Forza que la propiedad sea escuchada por la vista a la que corresponde la interface
        /// </summary>
        /// <param name="e">Datos del evento</param>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }
}
