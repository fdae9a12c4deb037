/*
 * Backs a loop page that lists a loop's points and handles point deletion. Resume is the same
 * ListPoint collection as the given LoopViewModel's, so removals here also show in the loop's own
 * list. Deleting a point unlinks it, hands its device back to the loop's inventory, saves the loop
 * and then raises PointDeleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using EvolutionData.Model;
using EvolutionData.Services.PointService;

namespace Evolution.ViewModel.Screens
{
    public class PagLoopViewModel : INotifyPropertyChanged
    {
        #region Fields

        private ObservableCollection<PointViewModel> _resume;

        #endregion Fields

        /// <summary>
        /// The loop whose points are shown; DeletePoint uses it to update the inventory and to save
        /// the loop.
        /// </summary>
        public LoopViewModel ViewModelToUse
        {
            get;
            set;
        }

        public ObservableCollection<PointViewModel> Resume
        {
            get
            { return _resume; }
            set
            {
                if (_resume != value)
                {
                    _resume = value;
                    RaisePropertyChanged("Resume");
                }
            }
        }

        #region Constructors

        public PagLoopViewModel(LoopViewModel _loopViewModel)
        {
            ViewModelToUse = _loopViewModel;
            SetResume(_loopViewModel);
        }
        #endregion Constructors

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

        #region Methods

        /// <summary>
        /// Builds a separate list from PointService's resume query. With no loop model it returns
        /// an empty list. On any exception it returns null instead of a partial list.
        /// </summary>
        private List<PointViewModel> GetResume(LoopViewModel _loopViewModel)
        {
            List<PointViewModel> _lstPointViewModel = new List<PointViewModel>();
            if (_loopViewModel.LoopModel != null)
            {
                try
                {
                    using (PointService _pointService = new PointService())
                    {
                        foreach (Point _point in _pointService.GetPointResumeCollection(_loopViewModel.LoopModel))
                        {
                            PointViewModel _pointViewModel = new PointViewModel();
                            _pointViewModel.PointModel = _point;
                            _lstPointViewModel.Add(_pointViewModel);
                        }
                    }
                }
                catch (Exception)
                {
                    _lstPointViewModel = null;
                }
            }
            return _lstPointViewModel;
        }

        private void SetResume(LoopViewModel _loopViewModel)
        {
            // Shares the collection instead of copying it, so Resume and the loop's ListPoint hold
            // the same items.
            Resume = _loopViewModel.ListPoint;
        }

        public void DeletePoint(PointViewModel _pointToDelete)
        {
            // The point is removed from the list and unlinked (zone cleared, loop id set) before
            // the inventory and the loop are saved, and listeners are told last.
            Resume.Remove(_pointToDelete);
            _pointToDelete.Delete();
            // Passes the point's type id to AddDeviceToInventory, which maps it to an inventory
            // type and gives one used object back.
            ViewModelToUse.AddDeviceToInventory(_pointToDelete.PointType.pointTypeId);
            ViewModelToUse.Update();
            if (PointDeleted != null)
            {
                PointDeleted(this, EventArgs.Empty);
            }
        }

        #endregion Methods

        /// <summary>
        /// Raised by DeletePoint after the point is deleted.
        /// </summary>
        public EventHandler PointDeleted;
    }
}
