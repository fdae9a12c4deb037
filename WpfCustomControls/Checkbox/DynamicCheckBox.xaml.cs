/*
 * Shows a titled check box whose title is a change-notifying property. The two-argument
 * constructor sets the title and the initial checked state of cbMain, then makes the control its
 * own DataContext. The parameterless constructor does neither, so a caller using it must set these
 * itself.
 */
namespace WpfCustomControls.Checkbox {
    
    
    public partial class DynamicCheckBox : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged {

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
                // A null title is ignored and the current one is kept; an empty string is
                // accepted.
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
            this.InitializeComponent();

            this.ControlTitle = _title;
            this.cbMain.IsChecked = _checked;

            // Set last, after the title and check state, so the control becomes its own binding
            // source only once those properties already hold their initial values.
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
    }
}
