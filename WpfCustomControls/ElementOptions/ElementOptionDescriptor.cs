/*
 * Describes one option: its name, the values a user can choose from and the value currently
 * selected, all readable and writable after construction.
 */
using System.Collections.Generic;
namespace WpfCustomControls.ElementOptions
{
    public class ElementOptionDescriptor
    {
        private string _descriptorName;
        private List<object> _values;
        private object _valueSelected;

        /// <summary>
        /// descriptor name
        /// </summary>
        public string DescriptorName
        {
            get { return _descriptorName; }
            set { _descriptorName = value; }
        }

        /// <summary>
        /// available values
        /// </summary>
        public List<object> Values
        {
            get { return _values; }
            set { _values = value; }
        }

        /// <summary>
        /// selected value
        /// </summary>
        public object ValueSelected
        {
            get { return _valueSelected; }
            set { _valueSelected = value; }
        }


        public ElementOptionDescriptor(string _descriptor, List<object> _values, object _selectedValue)
        {
            this.DescriptorName = _descriptor;
            // Keeps the caller's list itself, not a copy, so later changes to that list show
            // through Values. DynamicElementsOption reads Values.Count when choosing a control, so
            // a null list here would fail there.
            this.Values = _values;
            this.ValueSelected = _selectedValue;
        }
    }
}
