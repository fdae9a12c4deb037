/*
 * Wraps one Point record for binding, exposing its id, text, type, zone and configuration options
 * and raising change notifications. Most setters compare with the current value first, so an equal
 * value raises nothing. Delete unlinks the point from its zone and loop in the model only; it
 * writes nothing to storage itself.
 */
using System;
using System.ComponentModel;
using WpfCustomControls.ElementOptions;
using EvolutionData.Services.ZoneService;
using EvolutionData.Model;
using EvolutionData.ModelClass;

namespace Evolution.ViewModel.Screens
{
    /// <summary>
    /// PointViewModel is the corresponding ViewModel for Point model
    /// </summary>
    public class PointViewModel : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The record that every property reads and writes; replacing it raises no notification.
        /// </summary>
        private Point _pointModel;

        private ElementOptionCollection _predefinedValues;
        #endregion Fields

        #region Properties

        public Point PointModel
        {
            get
            {
                return _pointModel;
            }
            set
            {
                _pointModel = value;
            }
        }
        public short PointId
        {
            get
            {
                return PointModel.pointId;
            }
            set
            {
                //checks if you inserted a different number than before.
                if (PointModel.pointId != value)
                {
                    PointModel.pointId = value;
                    // Sets the text to "Point N": id 7 stores pointText "Point 7", which PointText
                    // then returns as "7 - Point 7".
                    PointText = "Point " + Convert.ToString(PointModel.pointId);
                    RaisePropertyChanged("PointId");
                }
            }

        }
        public string PointText
        {
            get
            {
                // The getter prefixes the id but the setter stores the raw text. Setting "Smoke"
                // on point 4 reads back as "4 - Smoke", and the setter's check compares against
                // the raw text.
                return (string.Concat(PointModel.pointId, " - ", PointModel.pointText));
            }
            set
            {
                if (PointModel.pointText != value)
                {
                    PointModel.pointText = value;
                    RaisePropertyChanged("PointText");
                }
            }
        }

        public PointType PointType
        {
            get
            {
                return PointModel.PointType;
            }
            set
            {
                if (PointModel.PointType != value)
                {
                    PointModel.PointType = value;
                    RaisePropertyChanged("PointType");
                }
            }
        }

        public string PointTypeDescription
        {
            get
            {
                // Reads the description through the model's PointType, which must be set.
                return PointType.description;
            }
        }

        public long? PointZone
        {
            get
            {
                return PointModel.idZone;
            }
            set
            {
                // idZone is nullable; null means the point has no zone, and Delete sets it that
                // way.
                if(PointModel.idZone != value)
                {
                    PointModel.idZone = value;
                    RaisePropertyChanged("PointZone");
                }
            }
        }

        /// <summary>
        /// With no zone, the point model's ToString is shown.
        /// </summary>
        public string PointZoneDescription
        {
            get
            {
                if (PointModel.idZone != null)
                {
                    // The description is looked up on every read through a new ZoneService, which
                    // is disposed before the value is returned.
                    long idZone = (long)PointModel.idZone;
                    using (ZoneService _serviceZone = new ZoneService())
                    {
                        return _serviceZone.GetZoneDescription(idZone);
                    }
                }
                else
                    return PointModel.ToString();
            }
        }

        public ElementOptionCollection PredefinedValues
        {
            get { return _predefinedValues; }
            set
            {
                if (_predefinedValues != value)
                {
                    _predefinedValues = value;
                    RaisePropertyChanged("PredefinedValues");
                }
            }
        }
        #region View related properties

        private bool _isSelected;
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
        public PointViewModel()
        {
            // A placeholder point with id 0 and empty text keeps PointId and PointText usable
            // before a real model is assigned.
            _pointModel = new Point { pointId = 0, pointText = string.Empty };
        }
        #endregion Constructors

        #region Events handler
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
    #endregion Events handler

        #region Methods

        public void Delete()
        {
            // Going through PointZone raises its notification. idLoop is then written to -1
            // directly on the model, which raises no notification.
            PointZone = null;
            PointModel.idLoop = -1;
        }

        #endregion Methods
    }

}
