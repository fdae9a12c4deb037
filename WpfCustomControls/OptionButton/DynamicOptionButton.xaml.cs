/*
 * Presents exactly two choices as the radio buttons rb01 and rb02 under a change-notifying title.
 * The three-argument constructor sets the title, fills the buttons from the element list, selects
 * the matching one and then makes the control its own DataContext. SetSelectedElement compares
 * against the buttons' Content, so it only works after SetControlElementCollection has run.
 */
namespace WpfCustomControls.OptionButton {
    
    
    public partial class DynamicOptionButton : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged {
        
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
                if (value != null)
                {
                    _ControlTitle = value;
                    OnChangeProperty("ControlTitle");
                }
            }
        }
        private string _ControlTitle = "No Text";

        /// <summary>
        /// OptionButton selected element
        /// </summary>
        public object SelectedElement;

        /// <summary>
        /// OptionButton ElementCollection
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> ListElements = new System.Collections.ObjectModel.ObservableCollection<object>();
        #endregion

        #region Constructors
        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicOptionButton()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicOptionButton(string _title, System.Collections.Generic.List<object> _elements, object _selected)
        {
            this.InitializeComponent();

            this.ControlTitle = _title;
            this.SetControlElementCollection(_title, _elements);
            this.SetSelectedElement(_selected);

            this.DataContext = this;
        }
        #endregion

        #region Methods

        /// <summary>
        /// sets the collection of element of rabioButtons
        /// </summary>
        /// <param name="_title"></param>
        /// <param name="_lstControlElements"></param>
        public void SetControlElementCollection(string _title, System.Collections.Generic.List<object> _lstControlElements)
        {
            // Using the title as GroupName keeps these two buttons mutually exclusive and apart
            // from the buttons of option controls with other titles; two controls sharing a title
            // would uncheck each other's buttons.
            rb01.GroupName = _title;
            rb02.GroupName = _title;
            
            // The list needs at least two entries or indexing throws ArgumentOutOfRangeException;
            // entries after the second are not shown. The values themselves become each button's
            // Content.
            rb01.Content = _lstControlElements[0];
            rb02.Content = _lstControlElements[1];
        }

        /// <summary>
        /// SetSelectedElement
        /// </summary>
        /// <param name="_selected"></param>
        public void SetSelectedElement(object _selected)
        {
            // rb01 is tested first, so if both contents equal _selected, only rb01 is checked. If
            // neither matches, for example _selected "Maybe" against contents "Yes" and "No", no
            // button is checked and any earlier check stays.
            if (object.Equals(rb01.Content, _selected))
            {
                rb01.IsChecked = true;
            } else if (object.Equals(rb02.Content, _selected))
            {
                rb02.IsChecked = true;
            }
        }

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
