/*
 * Holds the icon path and caption of an icon button as change-notifying properties, starting from
 * a default transparent icon and the text "No Text". Each setter stores the new value and then
 * raises PropertyChanged with the property's name through OnChangeProperty.
 */
namespace WpfCustomControls.Buttons {
    
    
    public partial class IconText : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged {
        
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
                // Null and empty paths are both ignored, so the icon keeps its last non-empty
                // value: setting "" leaves the previous path in place and raises no event.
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
                // Only null is rejected here; an empty caption is accepted and notified, unlike
                // imgBut.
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
            this.InitializeComponent();
        }

        /// <summary>
        /// when there is a change, sends a notification
        /// </summary>
        /// <param name="pStrName"></param>
        private void OnChangeProperty(string pStrName)
        {
            // Raised only when at least one handler is attached; with none, the change is just
            // stored.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(pStrName));
        }
    }
}
