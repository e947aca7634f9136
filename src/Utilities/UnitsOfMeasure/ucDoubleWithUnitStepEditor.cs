/*
 * Edits a DoubleWithUnitStep property of the properties object through its PropertyDescriptor,
 * reusing the combo box and numeric input of ucDoubleUnitEditor. Picking a new unit stores it on
 * the value object, resets the input's range for that unit and redisplays the number. Leaving the
 * numeric box copies the number into the same object. Both paths then assign Value to itself so
 * that the descriptor's SetValue runs on the owning object. IsCreating suppresses these writes
 * while the control is being built.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Collections.Generic;
using System.ComponentModel;

namespace torsalin
{
    public class ucDoubleWithUnitStepEditor : ucDoubleUnitEditor
    {
        /// <summary>
        /// Each read fetches the current object from the descriptor, so in-place changes affect the
        /// edited property's object; the setter does nothing while IsCreating is true.
        /// </summary>
        protected DoubleWithUnitStep Value
        {
            get
            {
                return (DoubleWithUnitStep)propertyDescriptor.GetValue(properties);
            }

            set
            {
                if (!IsCreating)
                {
                    propertyDescriptor.SetValue(properties, value);
                }
            }
        }

        public ucDoubleWithUnitStepEditor(Dictionary<unitofmeasure, string> validUnitsOfMeasure,
           PropertyDescriptor propertyDescriptor, object properties)
            : base(validUnitsOfMeasure, propertyDescriptor, properties)
        {

        }


        /// <summary>
        /// The number is not converted here: only the unit and the allowed range change, so 5 in
        /// one unit becomes 5 in the next.
        /// </summary>
        public override void cbUnitsOfMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsCreating)
                return;

            // if the selected UOM is different than current
            if (Value.UnitOfMeasure != ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value)
            {
                Value.UnitOfMeasure = ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value;
                if (Value.UnitOfMeasure == unitofmeasure.um)
                {
                    // Every listed unit allows up to 100000; only the minimum differs. A unit
                    // matching none of the four branches keeps the previous limits.
                    diValue.MinValue = 0.000001;
                    diValue.MaxValue = 100000;
                }
                else if (Value.UnitOfMeasure == unitofmeasure.nm)
                {
                    diValue.MinValue = 0.001;
                    diValue.MaxValue = 100000;
                }
                else if (Value.UnitOfMeasure == unitofmeasure.channelstep)
                {
                    diValue.MinValue = 1;
                    diValue.MaxValue = 100000;
                }
                else if (Value.UnitOfMeasure == unitofmeasure.pm)
                {
                    diValue.MinValue = 0.001;
                    diValue.MaxValue = 100000;
                }

                // The stored number is pushed back into the input after its limits have been
                // replaced.
                diValue.Value = Value.Value;
                //change the display format
                SetNewDisplayFormat(Value.UnitOfMeasure);
                //attempt property change
                Value = Value;

            }
        }

        #region PROPERTY EDITOR INTERFACE
        /// <summary>
        /// The setter casts, so any object other than a DoubleWithUnitStep throws
        /// InvalidCastException; null passes through to the descriptor.
        /// </summary>
        public override object EditValue
        {
            get
            {
                return Value;
            }
            set
            {
                Value = (DoubleWithUnitStep)value;
            }
        }

        public event EventHandler EditValueChanged;
        private void OnEditValueChanged(EventArgs e)
        {
            EventHandler eh = EditValueChanged;
            if (eh != null)
                eh(this, e);
        }
        #endregion
        /// <summary>
        /// The shared object is changed in place first, then reassigned so the descriptor's
        /// SetValue is invoked.
        /// </summary>
        protected override void diValue_Validated(object sender, EventArgs e)
        {
            //update the value
            Value.Value = diValue.Value;
            //attempt to set the value
            Value = Value;
        }
    }
}
