/*
 * Wraps one Output record for display and editing. Description and OutputZone write straight into
 * the wrapped model and raise a change notice only when the value differs. PointZoneDescription
 * asks ZoneService for the zone text on every read. IsSelected tracks whether the item is
 * selected.
 */
using EvolutionData.Model;
using EvolutionData.Services.OutputService;
using System;
using System.ComponentModel;
using EvolutionData.Services.ZoneService;

namespace Evolution.ViewModel.Screens
{
    public class OutputViewModel :INotifyPropertyChanged
    {
        #region Properties

        private Output _outputModel;

        private bool         _isSelected;    

        /// <summary>
        /// Replacing the wrapped Output raises no change notice.
        /// </summary>
        public Output OutputModel 
        {
            get { return _outputModel; }
            set { _outputModel = value; } 
        }

        public byte OutputId
        {
            // Shown one-based, so outputId 0 displays as 1. Under default unchecked arithmetic,
            // the byte cast keeps only the low byte, so an id of 255 shows as 0.
            get { return (byte)(_outputModel.outputId + 1); }
        }

        public string Description
        {
            get { return _outputModel.description; }
            set
            {
                // Writes through to OutputModel, so anything holding the same Output object sees
                // the change.
                if (this.OutputModel.description != value)
                {
                    this.OutputModel.description = value;
                    this.RaisePropertyChanged("Description");
                }             
            }
        }

        public long OutputZone
        {
            get { return this.OutputModel.idZone; }
            set
            {
                // An equal zone id raises no notice.
                if (this.OutputModel.idZone != value)
                {
                    this.OutputModel.idZone = value;
                    this.RaisePropertyChanged("OutputZone");
                }
            }
        }

        public string PointZoneDescription
        {
            get
            {
                long idZone = this.OutputModel.idZone;
                // A new ZoneService is created and disposed on each read, so every read of this
                // property queries again.
                using (ZoneService zoneService = new ZoneService())
                {
                    return zoneService.GetZoneDescription(idZone);
                }
            }
        }

        public string AssociatedImagePath
        {
            get
            {
                // The same relative image path is used for every output.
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
                // Unchanged values raise no notice.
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

        #region Life Circle
       
        /// <summary>
        /// Constructor.
        /// </summary>
        public OutputViewModel()
        {
            // Starts with an empty Output numbered 0, so the getters work before OutputModel is
            // assigned. Setting IsSelected to false raises nothing, because it is already false.
            this._outputModel = new Output() { outputId = 0, description = String.Empty };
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
            // The handler is copied to a local before the null check, so a handler removed between
            // the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }
}
