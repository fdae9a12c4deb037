/*
 * Wraps one Zone record for display and editing, with change notifications on its id and text, and
 * saves the record through ZoneService. The parameterless constructor starts with a placeholder
 * zone of id 0 and empty text.
 */
using System.ComponentModel;
using EvolutionData.Model;
using EvolutionData.Services.ZoneService;

namespace Evolution.ViewModel.Screens
{
    public class ZoneViewModel : INotifyPropertyChanged
    {
        private Zone _model;

        public Zone Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public byte ZoneId
        {
            get
            {
                return _model.zoneId;
            }
            set
            {
                // Unlike the text setter, this notifies every time, even when the id is unchanged.
                _model.zoneId = value;
                NotifyPropertyChanged("ZoneId");
            }
        }

        public string ZoneText
        {
            get
            {
                return _model.zoneText;
            }
            set
            {
                // Null text is ignored, so the zone keeps its previous text.
                if (value != null)
                {
                    _model.zoneText = value;
                    NotifyPropertyChanged("ZoneText");
                }
            }
        }

        public ZoneViewModel()
        {
            _model = new Zone { zoneId = 0, zoneText = string.Empty };
        }

        public ZoneViewModel(Zone _modelParam)
        {
            // A null argument leaves the model null.
            if (_modelParam != null)
            {
                _model = _modelParam;
            }
        }

        #region Events handlers

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion Events handlers

        public void save()
        {
            // Writes the wrapped record through a service that is disposed after the update.
            using (ZoneService _modelService = new ZoneService())
            {
                _modelService.UpdateZone(Model);
            }

        }
    }
}
