#pragma warning disable CS1591

namespace WpfCustomControls.DropDownList {
    
    
    /// <summary>
    /// DynamicDropDownList
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class DynamicDropDownList : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
        
        
        #line 26 "..\..\..\DropDownList\DynamicDropDownList.xaml"
        internal System.Windows.Controls.DockPanel mainDock;
        
        #line default
        #line hidden
        
        
        #line 29 "..\..\..\DropDownList\DynamicDropDownList.xaml"
        internal System.Windows.Controls.Label lblDDLTitle;
        
        #line default
        #line hidden
        
        
        #line 31 "..\..\..\DropDownList\DynamicDropDownList.xaml"
        internal System.Windows.Controls.ComboBox lvDDLList;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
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
        private string _controlTitle = "No Title:";

        /// <summary>
        /// SelectedElement from comboBox
        /// </summary>
        public object SelectedElement
        {
            get { return this.lvDDLList.SelectedItem; }
            set { this.SetSelectedElement(value); }
        }
        private object _selectedElement = null;

        /// <summary>
        /// ComboBox ElementCollection
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> ListElements = new System.Collections.ObjectModel.ObservableCollection<object>();

        /// <summary>
        /// Backing field of ControlTitle; its name differs from _controlTitle only by case.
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

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/WpfCustomControls;component/dropdownlist/dynamicdropdownlist.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\DropDownList\DynamicDropDownList.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Ids follow the markup: 1 the dock panel, 2 the title label, 3 the ComboBox.
            switch (connectionId)
            {
            case 1:
            this.mainDock = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 2:
            this.lblDDLTitle = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.lvDDLList = ((System.Windows.Controls.ComboBox)(target));
            return;
            }
            // Reached only for an id none of the cases handles.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore CS1591
