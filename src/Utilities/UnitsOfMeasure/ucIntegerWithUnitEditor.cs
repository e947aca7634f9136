/*
 * Edits an IntegerWithUnit property of the properties object through its PropertyDescriptor,
 * pairing an integer input with a unit combo box. The constructor turns the unit dictionary into
 * UnitMap items, binds them, loads the current value and only then clears isCreating. Handlers
 * fired during that setup therefore write nothing back. Choosing a unit converts the input's
 * minimum, increment and maximum into that unit. Leaving the number box stores a new
 * IntegerWithUnit built from the number and the selected unit.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace torsalin
{
    public class ucIntegerWithUnitEditor : UserControl, IPropertyValueEditor
    {
        /// <summary>
        /// The object whose property is being edited; every read and write goes through
        /// propertyDescriptor against it.
        /// </summary>
        protected object properties;

        protected System.ComponentModel.PropertyDescriptor propertyDescriptor;

        public DevComponents.Editors.IntegerInput ValueControl
        {
            get
            {
                return iiValue;
            }
        }

        public DevComponents.DotNetBar.Controls.ComboBoxEx UnitOfMeasureControl
        {
            get
            {
                return cbUnitsOfMeasure;
            }
        }

        /// <summary>
        /// Each read asks the descriptor for the current object; writes are dropped while
        /// isCreating is true.
        /// </summary>
        protected IntegerWithUnit Value
        {
            get
            {
                return (IntegerWithUnit)propertyDescriptor.GetValue(properties);
            }

            set
            {
                if (!isCreating)
                {
                    propertyDescriptor.SetValue(properties, value);
                }
            }
        }


        /// <summary>
        /// Stays true until the end of the constructor, so selection changes raised by data binding
        /// and by setting SelectedValue return early.
        /// </summary>
        protected bool isCreating = true;

        /// <summary>
        /// Holds one UnitMap per dictionary entry, with the entry's string as display text and its
        /// unit as value, in dictionary enumeration order.
        /// </summary>
        private ArrayList unitMaps = new ArrayList();

        //constructor - initized a list of valid unit maps
        public ucIntegerWithUnitEditor(Dictionary<unitofmeasure, string> validUnitsOfMeasure, System.ComponentModel.PropertyDescriptor propertyDescriptor, object properties)
        {
            this.properties = properties;
            this.propertyDescriptor = propertyDescriptor;

            // Must run before the binding below, because it creates cbUnitsOfMeasure and iiValue.
            InitializeComponent();

            //create a list of unit maps from the valid units of measure
            foreach (KeyValuePair<unitofmeasure, string> kvp in validUnitsOfMeasure)
            {
                unitMaps.Add(new UnitMap(kvp.Value, kvp.Key));
            }

            //instatiate the combo box with the unit maps and set the value field
            cbUnitsOfMeasure.DataSource = unitMaps;
            // These replace the designer's DisplayMember of "Text" with the UnitMap property
            // names.
            cbUnitsOfMeasure.DisplayMember = "Display";
            cbUnitsOfMeasure.ValueMember = "Value";

            // Assumes the property already holds an IntegerWithUnit; a null value would fail on
            // the next line.
            IntegerWithUnit iwu = (IntegerWithUnit)propertyDescriptor.GetValue(properties);
            iiValue.Value = iwu.Value;
            // Selects the combo entry whose UnitMap value equals the stored unit.
            cbUnitsOfMeasure.SelectedValue = iwu.UnitOfMeasure;
            isCreating = false;
        }
        /// <summary>
        /// Converts the value when a new unit of measure is selected
        /// </summary>
        /// <param name="sender">The combo box that changed</param>
        /// <param name="e"></param>
        public virtual void cbUnitsOfMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isCreating)
                return;

            // The old unit is captured before it is overwritten so that the input's limits can be
            // converted from it.
            unitofmeasure old_unit = Value.UnitOfMeasure;

            //
            // if the selected unit of measure is different than the current - convert and re-display
            //
            if (Value.UnitOfMeasure != ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value)
            {
                Value.UnitOfMeasure = ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value;
            }
            //
            // conversion needed for the control min's and max's 
            //
            iiValue.MinValue = new IntegerWithUnit(iiValue.MinValue, old_unit).As(Value.UnitOfMeasure);
            iiValue.Increment = new IntegerWithUnit(iiValue.Increment, old_unit).As(Value.UnitOfMeasure);
            iiValue.MaxValue = new IntegerWithUnit(iiValue.MaxValue, old_unit).As(Value.UnitOfMeasure);
            // Shows the stored number once the limits are expressed in the new unit.
            iiValue.Value = Value.Value;
            //attempt value set
            Value = Value;
        }

        #region PROPERTY EDITOR INTERFACE
        /// <summary>
        /// The setter casts, so only an IntegerWithUnit or null is accepted.
        /// </summary>
        public object EditValue
        {
            get
            {
                return Value;
            }
            set
            {
                Value = (IntegerWithUnit)value;
            }
        }

        public event EventHandler EditValueChanged;
        private void OnEditValueChanged(EventArgs e)
        {
            EventHandler eh = EditValueChanged;
            if (eh != null)
                eh(this, e);
        }


        /// <summary>
        /// Reads the font from the number box but applies a new font to both the number box and the
        /// combo box.
        /// </summary>
        public Font EditorFont
        {
            get
            {
                return iiValue.Font;
            }
            set
            {
                iiValue.Font = value;
                cbUnitsOfMeasure.Font = value;
            }
        }


        /// <summary>
        /// Focus requests are ignored, and IsEditorFocused always reports false.
        /// </summary>
        public void FocusEditor()
        {
        }


        public bool IsEditorFocused
        {
            get
            {
                return false;
            }
        }
        #endregion

        private void diValue_Validated(object sender, EventArgs e)
        {

        }

        private void iiValue_Validated(object sender, EventArgs e)
        {
            // A fresh object is built rather than mutating the current one, so the descriptor
            // receives a new instance each time the box is left.
            Value = new IntegerWithUnit(iiValue.Value, ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value);
        }

        private void iiValue_ValueChanged(object sender, EventArgs e)
        {


        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbUnitsOfMeasure;
        private DevComponents.Editors.IntegerInput iiValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo box is docked right at a width of 69, and the number box is anchored to
        /// stretch across the remaining width. It wires the selection, value-change and validation
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbUnitsOfMeasure = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.iiValue = new DevComponents.Editors.IntegerInput();
            ((System.ComponentModel.ISupportInitialize)(this.iiValue)).BeginInit();
            this.SuspendLayout();
            // 
            // cbUnitsOfMeasure
            // 
            this.cbUnitsOfMeasure.AutoItemHeight = false;
            this.cbUnitsOfMeasure.DisplayMember = "Text";
            this.cbUnitsOfMeasure.Dock = System.Windows.Forms.DockStyle.Right;
            this.cbUnitsOfMeasure.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbUnitsOfMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitsOfMeasure.EnablePopupResize = false;
            this.cbUnitsOfMeasure.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbUnitsOfMeasure.FormattingEnabled = true;
            this.cbUnitsOfMeasure.IntegralHeight = false;
            this.cbUnitsOfMeasure.ItemHeight = 11;
            this.cbUnitsOfMeasure.Location = new System.Drawing.Point(105, 0);
            this.cbUnitsOfMeasure.Name = "cbUnitsOfMeasure";
            this.cbUnitsOfMeasure.PreservePopupSize = false;
            this.cbUnitsOfMeasure.Size = new System.Drawing.Size(69, 17);
            this.cbUnitsOfMeasure.TabIndex = 1;
            this.cbUnitsOfMeasure.SelectedIndexChanged += new System.EventHandler(this.cbUnitsOfMeasure_SelectedIndexChanged);
            // 
            // iiValue
            // 
            this.iiValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.iiValue.BackgroundStyle.Class = "DateTimeInputBackground";
            this.iiValue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.iiValue.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.iiValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.iiValue.Location = new System.Drawing.Point(0, 0);
            this.iiValue.Margin = new System.Windows.Forms.Padding(1);
            this.iiValue.Name = "iiValue";
            this.iiValue.ShowUpDown = true;
            this.iiValue.Size = new System.Drawing.Size(105, 17);
            this.iiValue.TabIndex = 2;
            this.iiValue.ValueChanged += new System.EventHandler(this.iiValue_ValueChanged);
            this.iiValue.Validated += new System.EventHandler(this.iiValue_Validated);
            // 
            // ucIntegerWithUnitEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbUnitsOfMeasure);
            this.Controls.Add(this.iiValue);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "ucIntegerUnitEditor";
            this.Size = new System.Drawing.Size(174, 16);
            ((System.ComponentModel.ISupportInitialize)(this.iiValue)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
