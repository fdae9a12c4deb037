namespace WpfCustomControls.DropDownList {
    
    
    public partial class DynamicDropDownList : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Property notifier Event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        #region Properties
        /// <summary>
        /// Title
        /// </summary>
        public string ControlTitle
        {
            get
            {
                return _ControlTitle;
            }
            set
            {
                // A null title is ignored and raises no notification; an empty string is accepted.
                if (value != null)
                {
                    _ControlTitle = value;
                    OnChangeProperty("ControlTitle");
                }
            }
        }

        /// <summary>
        /// SelectedElement from comboBox
        /// </summary>
        public object SelectedElement
        {
            get { return this.lvDDLList.SelectedItem; }
            set { this.SetSelectedElement(value); }
        }

        /// <summary>
        /// ComboBox ElementCollection
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> ListElements = new System.Collections.ObjectModel.ObservableCollection<object>();

        /// <summary>
        /// Backing field of ControlTitle.
        /// </summary>
        private string _ControlTitle = "No Text";

        #endregion
        
        #region Constructors
        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicDropDownList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicDropDownList(string _title, System.Collections.Generic.List<object> _elements, object _selected)
        {
            // Must run first: lvDDLList is only assigned by Connect during loading.
            this.InitializeComponent();

            this.ControlTitle = _title;
            this.SetControlElementCollection(_elements);
            // Items are set before the selection, because SetSelectedElement does nothing while
            // the ComboBox is empty.
            this.SetSelectedElement(_selected);

            // Makes the control its own data context, so bindings in its markup with no explicit
            // source resolve against its members.
            this.DataContext = this;
        }
        #endregion

        #region Public
        /// <summary>
        /// sets the collection of element to show in the comboBox
        /// </summary>
        /// <param name="_lstComboElements"></param>
        public void SetControlElementCollection(System.Collections.Generic.List<object> _lstComboElements)
        {
            // Appends to ListElements, so repeated calls accumulate and duplicates are kept; a
            // null list throws NullReferenceException.
            _lstComboElements.ForEach(x => this.ListElements.Add(x));
            // Items come from the observable collection, so later additions to ListElements appear
            // in the ComboBox without setting ItemsSource again.
            this.lvDDLList.ItemsSource = this.ListElements;
        }

        /// <summary>
        /// SetSelectedElement
        /// </summary>
        /// <param name="_selected"></param>
        public void SetSelectedElement(object _selected)
        {
            // Skipped while there are no items; a value the ComboBox does not contain selects
            // nothing.
            if(this.lvDDLList.Items.Count > 0)
            {
                this.lvDDLList.SelectedItem = _selected;
            }
        }

        #endregion

        #region Privates
        /// <summary>
        /// when there is a change, sends a notification
        /// </summary>
        /// <param name="pStrName"></param>
        private void OnChangeProperty(string pStrName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(pStrName));
        }
        #endregion
    }
}
