/*
 * Lists every zone as a ZoneViewModel and saves the zones in bulk. Construction reloads the zone
 * collection from ZoneService and wraps each record. Update asks the service to write all zones in
 * one call rather than going through each item's save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using EvolutionData.Services.ZoneService;

namespace Evolution.ViewModel.Screens
{
    class ZonesViewModel : INotifyPropertyChanged
    {
        #region Properties

        private ObservableCollection<ZoneViewModel> _resume;

        public ObservableCollection<ZoneViewModel> Resume
        {
            get
            {
                return _resume;
            }
            set
            {
                // Replacing Resume raises no notification.
                _resume = value;
            }
        }
        #endregion Properties

        #region Constructors
        public ZonesViewModel()
        {
            _resume = new ObservableCollection<ZoneViewModel>();
            LoadAvailableZones();
        }
        #endregion Constructors

        #region Events handler

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion Events handler

        public void Update()
        {
            using (ZoneService _serviceZone = new ZoneService())
            {
                _serviceZone.UpdateAll();
            }
        }

        private void LoadAvailableZones()
        {
            try
            {
                using(ZoneService _serviceZone = new ZoneService())
                {
                    List<EvolutionData.Model.Zone> zoneCollection = _serviceZone.GetZoneCollectionWithReload();
                    // A null or empty collection leaves Resume empty.
                    if (zoneCollection != null && zoneCollection.Count() > 0)
                    {
                        // Items are added in the order the service returns them.
                        zoneCollection.ForEach(x => 
                            {
                                Resume.Add(new ZoneViewModel(x));
                            });
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions from the service reach the constructor's caller unchanged, with their
                // stack trace kept.
                throw;
            }
        }
    }
}
