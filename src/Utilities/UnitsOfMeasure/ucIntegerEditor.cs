/*
 * Uses the integer input control directly as a property value editor. EditValue maps onto the
 * control's nullable ValueObject, while focus and font are passed through to the control's own
 * members.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Drawing;

namespace torsalin
{
    /// <summary>
    /// IPropertyValueEditor 
    /// </summary>
    public class ucIntegerEditor : DevComponents.Editors.IntegerInput, DevComponents.DotNetBar.IPropertyValueEditor
    {
        public object EditValue
        {
            get
            {
                return base.ValueObject;
            }
            set
            {
               // Null clears the input instead of setting a number.
               if (value == null)
               {
                  base.ValueObject = null;
               }
               else
               {
                  // The boxed value is unboxed straight to int, so a boxed long or other numeric
                  // type throws InvalidCastException.
                  Value = (int) value;
               }
            }
        }

        public event EventHandler EditValueChanged;
        private void OnEditValueChanged(EventArgs e)
        {
            EventHandler eh = EditValueChanged;
            if(eh != null)
                eh(this, e);
        }


        public void FocusEditor()
        {
            Focus();
        }


        public bool IsEditorFocused
        {
            get
            {
                return Focused;
            }
        }

        public System.Drawing.Font EditorFont
        {
            get { 
                return Font;
            }
            set {
                Font = value;
            }
        }
    }
}
