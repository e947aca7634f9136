/*
 * Hosts a numeric input next to a unit drop-down so one DoubleWithUnit property of another object
 * can be edited through its PropertyDescriptor. Every read fetches the current object from the
 * descriptor, and edits are written back by SetValue after the number is validated or the unit
 * changes. The IsCreating flag blocks those writes, and the unit handler, until the constructor
 * has bound the unit list. In wavelength mode the input's bounds come from the value's frequency
 * limits, and reference-laser and grid-spacing changes feed new limits in from outside.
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
    public class ucDoubleUnitEditor : UserControl, IPropertyValueEditor
    {
        /// <summary>
        /// The object whose property is edited; it is passed to every GetValue and SetValue call on
        /// propertyDescriptor.
        /// </summary>
        protected object properties;

        protected System.ComponentModel.PropertyDescriptor propertyDescriptor;

        public DevComponents.Editors.DoubleInput ValueControl
        {
            get
            {
                return diValue;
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
        /// Only the wavelength value changes behaviour: bounds then come from the value's frequency
        /// limits instead of being converted from the old bounds.
        /// </summary>
        public unitlisttype UnitListType { get; set; }
        //
        // sets the min and max based on the reference laser that is passed and only is it is a wavelength type
        //
        public void OnReferenceLaserChanged(ReferenceLaserEventArgs laserInfo)
        {
            // The DoubleWithUnit is updated first so the MaximumValue and MinimumValue copied
            // below already reflect the new laser.
            Value.OnReferenceLaserChanged(laserInfo);
            //
            //if wavelength type - set the min and max of the control
            //
            if (UnitListType == unitlisttype.wavelength)
            {
                diValue.MaxValue = Value.MaximumValue;
                diValue.MinValue = Value.MinimumValue;
            }
        }


        protected DoubleWithUnit Value
        {
            get
            {
                // Fetches afresh on each access; the cast throws if the property holds anything
                // other than a DoubleWithUnit.
                return (DoubleWithUnit)propertyDescriptor.GetValue(properties);
            }

            set
            {
                // Writes are dropped while IsCreating is true, so binding the combo box in the
                // constructor cannot push a value back into the edited object.
                if (!IsCreating)
                {
                    propertyDescriptor.SetValue(properties, value);
                }
            }
        }
        //
        // sets the value based on the grid spacing (used for C2 / C3 calcs) - as the IL value changes, the value is re-alued
        //
        public void OnGridSpacingChanged(DoubleWithUnit gridSpacing)
        {
            DoubleWithUnit dWU = (DoubleWithUnit)propertyDescriptor.GetValue(properties);

            dWU.OnGridSpacingChanged(gridSpacing);

            if (UnitListType == unitlisttype.wavelength)
            {
                // Only the upper bound follows the grid spacing here; the lower bound keeps its
                // earlier value.
                diValue.MaxValue = dWU.MaximumValue;
            }

            diValue.Value = dWU.Value;
            // The handler fired by this assignment finds the unit already matches the stored
            // value, so no second conversion happens.
            cbUnitsOfMeasure.SelectedValue = dWU.UnitOfMeasure;
        }


        /// <summary>
        /// Stays true until the constructor has read the initial value;
        /// cbUnitsOfMeasure_SelectedIndexChanged also returns early while it is set.
        /// </summary>
        protected bool IsCreating = true;

        /// <summary>
        /// Holds one UnitMap per dictionary entry, in the dictionary's enumeration order, and is
        /// bound as the combo box data source.
        /// </summary>
        private ArrayList unitMaps = new ArrayList();

        //constructor - initized a list of valid unit maps
        public ucDoubleUnitEditor(Dictionary<unitofmeasure, string> validUnitsOfMeasure, System.ComponentModel.PropertyDescriptor propertyDescriptor, object properties)
        {
            this.properties = properties;
            this.propertyDescriptor = propertyDescriptor;

            InitializeComponent();

            //create a list of unit maps from the valid units of measure
            foreach (KeyValuePair<unitofmeasure, string> kvp in validUnitsOfMeasure)
            {
                unitMaps.Add(new UnitMap(kvp.Value, kvp.Key));
            }

            //instatiate the combo box with the unit maps and set the value field
            cbUnitsOfMeasure.DataSource = unitMaps;
            // This replaces the designer's "Text" member; ValueMember "Value" is what lets
            // SelectedValue take an unitofmeasure directly.
            cbUnitsOfMeasure.DisplayMember = "Display";
            cbUnitsOfMeasure.ValueMember = "Value";

            DoubleWithUnit dwu = (DoubleWithUnit)propertyDescriptor.GetValue(properties);
            // Cleared before the assignments below, so NumericValue's setter writes the starting
            // number back through the descriptor.
            IsCreating = false;
            //combo box should already be ready
            NumericValue = dwu.Value;
            UnitOfMeasure = dwu.UnitOfMeasure;
        }



        /// <summary>
        /// Gets/sets the selected unit of measure
        /// </summary>
        public unitofmeasure UnitOfMeasure
        {
            get
            {
                // With no item selected, SelectedItem is null and reading Value throws.
                return ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value;
            }
            set
            {
                cbUnitsOfMeasure.SelectedValue = value;
                SetNewDisplayFormat(value);
            }
        }

        /// <summary>
        /// Gets/sets the unitless numeric value
        /// </summary>
        public double NumericValue
        {
            get
            {
                return diValue.Value;
            }
            set
            {
                diValue.Value = value;
                // Runs the validation handler directly so a value set in code is stored in the
                // property just as a user edit would be.
                diValue_Validated(null, null);
            }
        }

        /// <summary>
        /// Converts the value when a new unit of measure is selected
        /// </summary>
        /// <param name="sender">The combo box that changed</param>
        /// <param name="e"></param>
        public virtual void cbUnitsOfMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsCreating)
                return;

            // The old unit is captured before it is overwritten, because the non-wavelength branch
            // converts the existing bounds from it.
            unitofmeasure old_unit = Value.UnitOfMeasure;

            //
            // if the selected unit of measure is different than the current - convert and re-display
            //
            if (Value.UnitOfMeasure != ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value)
            {
                Value.UnitOfMeasure = ((UnitMap)cbUnitsOfMeasure.SelectedItem).Value;

                //
                // if the conversion is needed to the wavelength based formatt
                //
                if (UnitListType == unitlisttype.wavelength)   //NEW MAX WILL BE THE LARGEST WAVELENGTH AND MIN THE SMALLEST
                {
                    if ((Value.UnitOfMeasure == unitofmeasure.um) ||
                         (Value.UnitOfMeasure == unitofmeasure.nm))
                    {
                        // Wavelength falls as frequency rises, so for um and nm the higher
                        // frequency limit becomes the lower bound and the lower limit the upper
                        // bound.
                        diValue.MinValue = new DoubleWithUnit(Value.MaximumFrequency, unitofmeasure.THz).As(Value.UnitOfMeasure);
                        diValue.MaxValue = new DoubleWithUnit(Value.MinimumFrequency, unitofmeasure.THz).As(Value.UnitOfMeasure);
                    }
                    else
                    {
                        diValue.MinValue = new DoubleWithUnit(Value.MinimumFrequency, unitofmeasure.THz).As(Value.UnitOfMeasure);
                        diValue.MaxValue = new DoubleWithUnit(Value.MaximumFrequency, unitofmeasure.THz).As(Value.UnitOfMeasure);
                    }
                }
                else
                {
                    //
                    // conversion needed for the control min's and max's 
                    //
                    diValue.MinValue = new DoubleWithUnit(diValue.MinValue, old_unit).As(Value.UnitOfMeasure);
                    diValue.MaxValue = new DoubleWithUnit(diValue.MaxValue, old_unit).As(Value.UnitOfMeasure);
                }
                // The bounds are updated before this number is shown, and the number is the one
                // the DoubleWithUnit holds after its unit changed.
                diValue.Value = Value.Value;
                //change the display format
                SetNewDisplayFormat(Value.UnitOfMeasure);
                //attempt property change
                Value = Value;

            }
        }


        /// <summary>
        /// Sets the decimal places, the spin step and the Tag together for each unit. A unit not
        /// listed keeps the previous format. For example, nm uses "F3", so 1550.12345 shows as
        /// 1550.123, and one up-arrow press adds 0.001.
        /// </summary>
        protected void SetNewDisplayFormat(unitofmeasure selectedUnitOfMeasure)
        {
            switch (selectedUnitOfMeasure)
            {
                case unitofmeasure.channel:
                    diValue.DisplayFormat = "F0";
                    diValue.Increment = 1;
                    diValue.Tag = 1;
                    break;
                case unitofmeasure.channelstep:
                    diValue.DisplayFormat = "F0";
                    diValue.Increment = 1;
                    diValue.Tag = 1;
                    break;
                case unitofmeasure.GHz:
                    diValue.DisplayFormat = "F1";
                    diValue.Increment = 0.1;
                    diValue.Tag = 0.1;
                    break;
                case unitofmeasure.Hz:
                    diValue.DisplayFormat = "F0";
                    diValue.Increment = 1;
                    diValue.Tag = 1;
                    break;
                case unitofmeasure.KHz:
                    diValue.DisplayFormat = "F0";
                    diValue.Increment = 1;
                    diValue.Tag = 1;
                    break;
                case unitofmeasure.MHz:
                    diValue.DisplayFormat = "F1";
                    diValue.Increment = 0.1;
                    diValue.Tag = 0.1;
                    break;
                case unitofmeasure.nm:
                    diValue.DisplayFormat = "F3";
                    diValue.Increment = 0.001;
                    diValue.Tag = 0.001;
                    break;
                case unitofmeasure.points:
                    diValue.DisplayFormat = "F0";
                    // Points move in steps of 1000 rather than 1.
                    diValue.Increment = 1000;
                    diValue.Tag = 1000;
                    break;
                case unitofmeasure.THz:
                    diValue.DisplayFormat = "F4";
                    diValue.Increment = 0.001;
                    diValue.Tag = 0.001;
                    break;
                case unitofmeasure.um:
                    diValue.DisplayFormat = "F6";
                    diValue.Increment = 0.000001;
                    diValue.Tag = 0.000001;
                    break;
            }
        }
        #region PROPERTY EDITOR INTERFACE
        public virtual object EditValue
        {
            get
            {
                return Value;
            }
            set
            {
                // The cast throws for anything that is not a DoubleWithUnit.
                Value = (DoubleWithUnit)value;
            }
        }

        public event EventHandler EditValueChanged;
        private void OnEditValueChanged(EventArgs e)
        {
            EventHandler eh = EditValueChanged;
            if (eh != null)
                eh(this, e);
        }


        public Font EditorFont
        {
            get
            {
                return diValue.Font;
            }
            set
            {
                // The same font is applied to both child controls, so the number and its unit
                // match.
                diValue.Font = value;
                cbUnitsOfMeasure.Font = value;
            }
        }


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

       
        /// <summary>
        /// Validated fires after focus leaves the input. The typed number is copied into the
        /// DoubleWithUnit and the object is then written back through the descriptor.
        /// </summary>
        protected virtual void diValue_Validated(object sender, EventArgs e)
        {
            //update the value
            Value.Value = diValue.Value;
            //attempt to set the value
            Value = Value;
        }

        private void diValue_ValueChanged(object sender, EventArgs e)
        {

        }

        private void diValue_ButtonCustomClick(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        protected DevComponents.Editors.DoubleInput diValue;
        protected DevComponents.DotNetBar.Controls.ComboBoxEx cbUnitsOfMeasure;

        protected override void Dispose(bool disposing)
        {
            // Designer pattern: the container is released only on explicit disposal, then the base
            // control is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The constructor later overrides DisplayMember "Text" with "Display" and
        /// binds the data source. The three event hookups here are what wire the unit handler and
        /// the validation write-back.
        /// </summary>
        private void InitializeComponent()
        {
            this.diValue = new DevComponents.Editors.DoubleInput();
            this.cbUnitsOfMeasure = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.diValue)).BeginInit();
            this.SuspendLayout();
            // 
            // diValue
            // 
            this.diValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.diValue.BackgroundStyle.Class = "DateTimeInputBackground";
            this.diValue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.diValue.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.diValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.diValue.Increment = 1D;
            this.diValue.Location = new System.Drawing.Point(0, -1);
            this.diValue.Margin = new System.Windows.Forms.Padding(2);
            this.diValue.Name = "diValue";
            this.diValue.ShowUpDown = true;
            this.diValue.Size = new System.Drawing.Size(109, 17);
            this.diValue.TabIndex = 0;
            this.diValue.ValueChanged += new System.EventHandler(this.diValue_ValueChanged);
            this.diValue.ButtonCustomClick += new System.EventHandler(this.diValue_ButtonCustomClick);
            this.diValue.Validated += new System.EventHandler(this.diValue_Validated);
            // 
            // cbUnitsOfMeasure
            // 
            this.cbUnitsOfMeasure.AutoItemHeight = false;
            this.cbUnitsOfMeasure.DisplayMember = "Text";
            this.cbUnitsOfMeasure.Dock = System.Windows.Forms.DockStyle.Right;
            this.cbUnitsOfMeasure.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbUnitsOfMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitsOfMeasure.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbUnitsOfMeasure.FormattingEnabled = true;
            this.cbUnitsOfMeasure.IntegralHeight = false;
            this.cbUnitsOfMeasure.ItemHeight = 12;
            this.cbUnitsOfMeasure.Location = new System.Drawing.Point(111, 0);
            this.cbUnitsOfMeasure.Margin = new System.Windows.Forms.Padding(1);
            this.cbUnitsOfMeasure.Name = "cbUnitsOfMeasure";
            this.cbUnitsOfMeasure.PreservePopupSize = false;
            this.cbUnitsOfMeasure.Size = new System.Drawing.Size(66, 18);
            this.cbUnitsOfMeasure.TabIndex = 1;
            this.cbUnitsOfMeasure.SelectedIndexChanged += new System.EventHandler(this.cbUnitsOfMeasure_SelectedIndexChanged);
            // 
            // ucDoubleUnitEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbUnitsOfMeasure);
            this.Controls.Add(this.diValue);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "ucDoubleUnitEditor";
            this.Size = new System.Drawing.Size(177, 16);
            ((System.ComponentModel.ISupportInitialize)(this.diValue)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
