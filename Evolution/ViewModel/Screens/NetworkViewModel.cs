/*
 * Wraps one Network (panel) record for the views, exposing its panel id, text, installation, owner
 * and contact phone with change notifications. Assigning NetworkModel rebuilds ListNetworkElem
 * with three child groups for that network: loops, then inputs, then outputs. SaveModel writes the
 * record back through NetworkService. The list is typed as object so that the three different
 * collection view model types can sit in one list.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

using EvolutionData.Model;
using EvolutionData.Services.NetworkService;

namespace Evolution.ViewModel.Screens
{
    public class NetworkViewModel : INotifyPropertyChanged
    {
        #region Fields

        private Network _networkModel;
        /// <summary>
        /// Holds a LoopCollectionViewModel, an InputCollectionViewModel and an
        /// OutputCollectionViewModel, in that order.
        /// </summary>
        private ObservableCollection<object> _lstNetworkElem;

        #region View related fields

        bool _isSelected;
        
        #endregion View related fields

        #endregion Fields

        #region Properties
        
        /// <summary>
        /// Setting a non-null model replaces the three collections with the new model's.
        /// </summary>
        public Network NetworkModel
        {
            get
            {
                return _networkModel;
            }
            set
            {
                // The model is stored before the list is rebuilt because the child groups are
                // built from the field, not from the argument. A null value clears nothing and
                // leaves the previous groups in place.
                _networkModel = value;
                if (_networkModel != null)
                {
                    // Clearing first stops a second assignment from appending a second set of
                    // groups.
                    ListNetworkElem.Clear();
                    GetNetworkElemList();
                }
            }
        }
        public byte PanelId
        {
            get
            {
                // The setters write straight into the shared Network record, so SaveModel later
                // persists these edits. No notification fires when the value is unchanged.
                return NetworkModel.panelId;
            }
            set
            {
                if (NetworkModel.panelId != value)
                {
                    NetworkModel.panelId = value;
                    RaisePropertyChanged("PanelId");
                }
            }
        }
        public string PanelText
        {
            get
            {
                return NetworkModel.panelText;
            }
            set
            {
                if (NetworkModel.panelText != value)
                {
                    NetworkModel.panelText = value;
                    RaisePropertyChanged("PanelText");
                }
            }
        }
        public string Installation
        {
            get
            {
                return NetworkModel.installation;
            }
            set
            {
                if (NetworkModel.installation != value)
                {
                    NetworkModel.installation = value;
                    RaisePropertyChanged("Installation");
                }
            }
        }
        public string Owner
        {
            get
            {
                return NetworkModel.owner;
            }
            set
            {
                if (NetworkModel.owner != value)
                {
                    NetworkModel.owner = value;
                    RaisePropertyChanged("Owner");
                }
            }
        }
        public string ContactPhone
        {
            get
            {
                return NetworkModel.contactPhone;
            }
            set
            {
                if (NetworkModel.contactPhone != value)
                {
                    NetworkModel.contactPhone = value;
                    RaisePropertyChanged("ContactPhone");
                }
            }
        }
        public ObservableCollection<object> ListNetworkElem
        {
            get { return _lstNetworkElem; }
            set
            {
                if (_lstNetworkElem != value)
                {
                    _lstNetworkElem = value;
                    RaisePropertyChanged("ListNetworkElem");
                }
            }
        }

        #region View related properties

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
        public NetworkViewModel()
        {
            // A placeholder network with panel id 0 and empty text keeps the accessors working
            // before a real model is set. It is assigned to the field, so no child groups are
            // built.
            _networkModel = new Network { panelId = 0, panelText = string.Empty };
            ListNetworkElem = new ObservableCollection<object>();
            // The field is set directly, so construction raises no IsSelected notification.
            _isSelected = false;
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
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion ObservableCollection related methods

        private void GetNetworkElemList()
        {
            if (_networkModel != null)
            {
                GetLoopCollection();
                GetInputCollection();
                GetOutputCollection();
            }
        }

        private void GetLoopCollection()
        {
            LoopCollectionViewModel loopCollection = new LoopCollectionViewModel(_networkModel);
            // The collection's constructor sets "Loops"; this overrides it with "Loop".
            loopCollection.Description = "Loop";
            ListNetworkElem.Add(loopCollection);
        }

        private void GetInputCollection()
        {
            InputCollectionViewModel inputCollection = new InputCollectionViewModel(_networkModel);
            inputCollection.Description = "Input";
            ListNetworkElem.Add(inputCollection);
        }

        private void GetOutputCollection()
        {
            OutputCollectionViewModel outputCollection = new OutputCollectionViewModel(_networkModel);
            outputCollection.Description = "Output";
            ListNetworkElem.Add(outputCollection);
        }

        public void SaveModel()
        {
            // The service is disposed after the update, whether or not the update throws.
            using (NetworkService _service = new NetworkService())
            {
                _service.UpdateNetwork(NetworkModel);
            }
        }

        #endregion Methods
    }
}
