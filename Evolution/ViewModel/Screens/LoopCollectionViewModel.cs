/*
 * Holds the loops of one network as LoopViewModel items, labelled by Description. Construction
 * fetches the loops from LoopService for the stored network and wraps each one in a LoopViewModel.
 * Each LoopViewModel's LoopModel setter in turn loads that loop's points. Replacing ListElems
 * raises PropertyChanged, but changing Description raises nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using EvolutionData.Model;
using EvolutionData.Services.LoopService;

namespace Evolution.ViewModel.Screens
{
    public class LoopCollectionViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<LoopViewModel> _ListLoop;
        private string _description = string.Empty;
        /// <summary>
        /// The network whose loops are listed. The parameterless constructor leaves it null, so
        /// GetLoopList then passes null to the service.
        /// </summary>
        private Network _networkModel;

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                }
            }
        }

        public ObservableCollection<LoopViewModel> ListElems
        {
            get { return _ListLoop; }
            set
            {
                if (_ListLoop != value)
                {
                    _ListLoop = value;
                    RaisePropertyChanged("ListElems");
                }
            }
        }

        #region Constructors

        public LoopCollectionViewModel()
        {
            Description = "Loops";
            ListElems = new ObservableCollection<LoopViewModel>();
            // GetLoopList adds to ListElems, so the collection has to be created before the call.
            GetLoopList();
        }

        public LoopCollectionViewModel(Network _networkModelParam)
        {
            Description = "Loops";
            // With a null network neither the collection nor the loop list is built, so ListElems
            // stays null.
            if (_networkModelParam != null)
            {
                _networkModel = _networkModelParam;
                ListElems = new ObservableCollection<LoopViewModel>();
                GetLoopList();
            }
        }

        #endregion Constructors

        #region Methods

        #region ObservableCollection related methods

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the handler to a local means a subscriber that unsubscribes between the null
            // check and the call cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion ObservableCollection related methods

        private void GetLoopList()
        {
            // The service is disposed once the loops have been read. Each Loop becomes a
            // LoopViewModel through its LoopModel setter, which also loads that loop's points.
            using (LoopService _service = new LoopService())
            {
                List<Loop> lisLoops = _service.GetLoopCollection(_networkModel);

                foreach (Loop loop in lisLoops)
                {
                    ListElems.Add(new LoopViewModel { LoopModel = loop });
                }
            }
        }

        #endregion Methods
    }
}
