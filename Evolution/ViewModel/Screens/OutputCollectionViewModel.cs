/*
 * Loads a network's outputs from OutputService and wraps each one in an OutputViewModel inside
 * ListElems, the collection the screen binds to. Only replacing ListElems raises a change notice;
 * Description does not. The parameterless constructor queries with no network. The network
 * constructor skips loading entirely when given null, which leaves ListElems null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EvolutionData.Services.InputService;
using EvolutionData.Model;
using EvolutionData;
using System.ComponentModel;
using EvolutionData.Services.OutputService;

namespace Evolution.ViewModel.Screens
{
    public class OutputCollectionViewModel : INotifyPropertyChanged
    {
        private string _description = String.Empty;
        private ObservableCollection<OutputViewModel> _ListOutput;
        /// <summary>
        /// Stays null under the parameterless constructor and is passed unchanged to the service
        /// query in GetOutputList.
        /// </summary>
        private Network _networkModel;

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // Equal values are skipped, and changed values raise no notice either.
                if (_description != value)
                {
                    _description = value;
                }
            }
        }

        public ObservableCollection<OutputViewModel> ListElems
        {
            get { return this._ListOutput; }
            set
            {
                // Assigning the same collection again raises no notice.
                if (this._ListOutput != value)
                {
                    this._ListOutput = value;
                    this.RaisePropertyChanged("ListElems");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        public OutputCollectionViewModel()
        {
            Description = "Outputs";
            ListElems = new ObservableCollection<OutputViewModel>();
            GetOutputList();
        }
        /// <summary>
        /// Constructor con parametros
        /// </summary>
        /// <param name="_networkModelParam"></param>
        public OutputCollectionViewModel(Network _networkModelParam)
        {
            Description = "Outputs";
            // With a null network, neither ListElems nor the outputs are set.
            if (_networkModelParam != null)
            {
                _networkModel = _networkModelParam;
                ListElems = new ObservableCollection<OutputViewModel>();
                GetOutputList();
            }
        }
        /// <summary>
        /// Property
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Propert
        /// </summary>
        /// <param name="e"></param>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied to a local before the null check, so a handler removed between
            // the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler property = this.PropertyChanged;
            if (property != null)
            {
                property(this, e);
            }
        }

        /// <summary>
        /// Obtenemos las outputs de la base de datos y le popoulamos la coleccion
        /// </summary>
        private void GetOutputList()
        {
            OutputService service = new OutputService();
            List<Output> listOutputs = service.GetOutputCollection(_networkModel);
            // Each Output gets its own OutputViewModel, in the order the service returns them;
            // ListElems must exist before this runs.
            foreach (Output _output in listOutputs)
            {
                OutputViewModel outputVM = new OutputViewModel();
                outputVM.OutputModel = _output;
                ListElems.Add(outputVM);
            }
        }
    }
}
