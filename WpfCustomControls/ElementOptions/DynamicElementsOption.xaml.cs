/*
 * Builds a list of option controls in lstElements from an ElementOptionCollection, one control per
 * descriptor. SetDescriptors walks the collection's Children and asks CreateDescriptorControl for
 * a control chosen by how many values each descriptor offers: a check box for one, a two-way
 * option button for two, and a drop-down list otherwise. Each generated control gets the
 * descriptor's name as its title and starts from the descriptor's selected value.
 */
namespace WpfCustomControls.ElementOptions {
    
    
    public partial class DynamicElementsOption : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged {
        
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
        private string _ControlTitle = "No Title:";

        /// <summary>
        /// descriptors collection shown by the control
        /// </summary>
        private ElementOptionCollection _descriptors;
        #endregion

        #region Constructors
        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicElementsOption()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Main constructor
        /// </summary>
        public DynamicElementsOption(ElementOptionCollection _descriptors)
        {
            this.InitializeComponent();

            // This must follow InitializeComponent, because SetDescriptors adds the generated
            // controls to lstElements.
            this.SetDescriptors(_descriptors);
        }
        #endregion

        #region Public
        /// <summary>
        /// sets the descriptors collection on StackPanel
        /// </summary>
        /// <param name="_descriptorsCollectionParam"></param>
        public void SetDescriptors(ElementOptionCollection _descriptorsCollectionParam)
        {
            // A null collection or a null Children list is ignored, leaving the current controls
            // and _descriptors unchanged.
            if (_descriptorsCollectionParam != null && _descriptorsCollectionParam.Children != null)
            {
                _descriptors = _descriptorsCollectionParam;
                // Controls are appended without clearing lstElements, so calling SetDescriptors
                // twice shows both sets, while _descriptors keeps only the latest collection.
                _descriptors.Children.ForEach(x => this.lstElements.Children.Add(CreateDescriptorControl(x)));
                this.lstElements.UpdateLayout();
            }
        }
        #endregion


        #region Privates
        /// <summary>
        /// create a specific control depending number of elmente values in ElementDescriptor.Values collection
        /// </summary>
        /// <param name="_descriptorParam"></param>
        /// <returns></returns>
        private System.Windows.Controls.UserControl CreateDescriptorControl(ElementOptionDescriptor _descriptorParam)
        {
            System.Windows.Controls.UserControl _controlReturn = null;

            // Values must not be null here. Example: Values {"On"} gives a check box; {"Yes","No"}
            // gives an option button; {"A","B","C"} or an empty list gives a drop-down, where an
            // empty list leaves nothing selected.
            if (_descriptorParam.Values.Count == 1)
            {
                // Checked when the single value is the selected one.
                _controlReturn = new WpfCustomControls.Checkbox.DynamicCheckBox(_descriptorParam.DescriptorName,
                                                                                            object.Equals(_descriptorParam.Values[0], _descriptorParam.ValueSelected));
            } else if (_descriptorParam.Values.Count == 2)
            {
                // The option button reads only the first two values and uses the descriptor name
                // as its radio group name, so two descriptors with the same name would share one
                // group.
                _controlReturn = new WpfCustomControls.OptionButton.DynamicOptionButton(_descriptorParam.DescriptorName, 
                                                                                            _descriptorParam.Values, _descriptorParam.ValueSelected);
            }
            else
            {
                _controlReturn = new WpfCustomControls.DropDownList.DynamicDropDownList(_descriptorParam.DescriptorName, 
                                                                                            _descriptorParam.Values, _descriptorParam.ValueSelected);
            }
            return _controlReturn;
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
