/*
 * Loads a network's inputs from InputService and wraps each one in an InputViewModel inside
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

namespace Evolution.ViewModel.Screens
{
    public class InputCollectionViewModel : INotifyPropertyChanged
    {
        private string _description = String.Empty;
        private ObservableCollection<InputViewModel> _ListInput;

        /// <summary>
        /// Stays null under the parameterless constructor and is passed unchanged to the service
        /// query in GetInputList.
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

        public ObservableCollection<InputViewModel> ListElems
        {
            get { return this._ListInput; }
            set
            {
                // Assigning the same collection again raises no notice.
                if (this._ListInput != value)
                {
                    this._ListInput = value;
                    this.RaisePropertyChanged("ListElems");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        public InputCollectionViewModel() 
        {
            Description = "Inputs";
            ListElems = new ObservableCollection<InputViewModel>();
            GetInputList();
        }
        /// <summary>
        /// Constructor con parametros
        /// </summary>
        /// <param name="_networkModelParam"></param>
        public InputCollectionViewModel(Network _networkModelParam) 
        {
            Description = "Inputs";
            // With a null network, neither ListElems nor the inputs are set.
            if (_networkModelParam != null)
            {
                _networkModel = _networkModelParam;
                ListElems = new ObservableCollection<InputViewModel>();
                GetInputList();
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
        /// Obtenemos las inpust de la base de datos y le popoulamos la coleccion
        /// </summary>
        private void GetInputList()
        {
            InputService service = new InputService();
            List<Input> listInputs = service.GetInputCollection(_networkModel);
            // Each Input gets its own InputViewModel, in the order the service returns them;
            // ListElems must exist before this runs.
            foreach (Input _input in listInputs)
            {
                InputViewModel inputVM = new InputViewModel();
                inputVM.InputModel = _input;
                ListElems.Add(inputVM);
            }
        }
    }
}
