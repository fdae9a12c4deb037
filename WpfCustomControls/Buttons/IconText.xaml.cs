#pragma warning disable CS1591

namespace WpfCustomControls.Buttons {
    
    
    /// <summary>
    /// IconText
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class IconText : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
        
        
        #line 26 "..\..\..\Buttons\IconText.xaml"
        /// <summary>
        /// Set by Connect to the IconText instance named in the markup.
        /// </summary>
        internal WpfCustomControls.Buttons.IconText Button_IconText;
        
        #line default
        #line hidden
        
        
        #line 29 "..\..\..\Buttons\IconText.xaml"
        internal System.Windows.Controls.Image imgButt;
        
        #line default
        #line hidden
        
        
        #line 31 "..\..\..\Buttons\IconText.xaml"
        internal System.Windows.Controls.Label lblText;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// Property notifier Event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        #region Properties
        /// <summary>
        /// image path
        /// </summary>
        public string imgBut
        {
            get
            {
                return _imgBut;
            }
            set
            {
                // Null and empty are both ignored, so the path never becomes empty and keeps its
                // last non-empty value.
                if (value != null)
                {
                    if (value != string.Empty)
                    {
                        _imgBut = value;
                        OnChangeProperty("imgBut");
                    }
                }
            }
        }
        /// <summary>
        /// Component path inside the WpfCustomControls assembly, used until a non-empty path is
        /// assigned.
        /// </summary>
        private string _imgBut = "/WpfCustomControls;component/Resources/img/defaultTraspIcon.png";

        /// <summary>
        /// Button Text
        /// </summary>
        public string strButtonText
        {
            get
            {
                return _strButtonText;
            }
            set
            {
                // Unlike imgBut, only null is ignored here; an empty string is stored and
                // notified.
                if (value != null)
                {
                    _strButtonText = value;
                    OnChangeProperty("strButtonText");
                }
            }
        }
        private string _strButtonText = "No Text";
        #endregion

        /// <summary>
        /// Main constructor
        /// </summary>
        public IconText()
        {
            // Only this constructor exists, so text and image are set afterwards through the
            // properties, each raising PropertyChanged.
            this.InitializeComponent();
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

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/WpfCustomControls;component/buttons/icontext.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Buttons\IconText.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Ids follow the markup: 1 the IconText element, 2 the image, 3 the label.
            switch (connectionId)
            {
            case 1:
            this.Button_IconText = ((WpfCustomControls.Buttons.IconText)(target));
            return;
            case 2:
            this.imgButt = ((System.Windows.Controls.Image)(target));
            return;
            case 3:
            this.lblText = ((System.Windows.Controls.Label)(target));
            return;
            }
            // Reached only for an id none of the cases handles.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore CS1591
