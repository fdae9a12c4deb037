namespace WpfCustomControls.Checkbox {
    
    
    /// <summary>
    /// DynamicCheckBox
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class DynamicCheckBox : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
        
        
        #line 14 "..\..\..\..\..\Checkbox\DynamicCheckBox.xaml"
        /// <summary>
        /// Assigned by Connect while the XAML loads, so it is null until InitializeComponent has
        /// run.
        /// </summary>
        internal System.Windows.Controls.CheckBox cbMain;
        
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
                // A null title is ignored and raises no notification; an empty string is accepted
                // and shown as is.
                if (value != null)
                {
                    _ControlTitle = value;
                    OnChangeProperty("ControlTitle");
                }
            }
        }
        private string _ControlTitle = "No Text";
        #endregion

        #region Constructors
        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicCheckBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicCheckBox(string _title, bool _checked)
        {
            // Must run first: it loads the markup and assigns cbMain through Connect.
            this.InitializeComponent();

            // Goes through the property setter, so a null title keeps the default text.
            this.ControlTitle = _title;
            this.cbMain.IsChecked = _checked;

            // Makes the control its own data context, so bindings in its markup with no explicit
            // source resolve against its members.
            this.DataContext = this;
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
            System.Uri resourceLocater = new System.Uri("/WpfCustomControls;component/checkbox/dynamiccheckbox.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Checkbox\DynamicCheckBox.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // The markup names only one element, the checkbox, with id 1.
            switch (connectionId)
            {
            case 1:
            this.cbMain = ((System.Windows.Controls.CheckBox)(target));
            return;
            }
            // Reached only for an id other than 1.
            this._contentLoaded = true;
        }
    }
}
