// The library's example: one form showing an editor of each kind on the properties of one object,
// created the way a property grid creates them.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace torsalin.Example
{
    /// <summary>
    /// Field initializers run before the constructor body, so the constructor can already read this
    /// object's property descriptors.
    /// </summary>
    public class LaserSettings
    {
        public DoubleWithUnit Wavelength { get; set; } = new DoubleWithUnit(193.1, unitofmeasure.THz);

        public DoubleWithUnitStep SweepStep { get; set; } = new DoubleWithUnitStep(4, unitofmeasure.channelstep);

        public IntegerWithUnit Heterodyne { get; set; } = new IntegerWithUnit(5, unitofmeasure.GHz);

        public int Averages { get; set; } = 16;
    }

    public class EditorsForm : Form
    {
        public readonly LaserSettings Settings = new LaserSettings();
        public readonly ucDoubleUnitEditor Wavelength;
        public readonly ucDoubleWithUnitStepEditor SweepStep;
        public readonly ucIntegerWithUnitEditor Heterodyne;
        public readonly ucIntegerEditor Averages = new ucIntegerEditor();

        public EditorsForm()
        {
            Text = "torsalin editors";
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            Controls.Add(panel);
            // The indexer finds a descriptor by property name and gives null for an unknown name,
            // so the strings below must match the properties of LaserSettings.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Settings);

            // Each unit editor is built the way a property grid builds it: the units it offers,
            // the descriptor of the property it edits, and the object that owns that property.
            Wavelength = new ucDoubleUnitEditor(DoubleWithUnit.GetValidUnitsOfMeasure(unitlisttype.wavelength), properties["Wavelength"], Settings);
            Wavelength.UnitListType = unitlisttype.wavelength;
            SweepStep = new ucDoubleWithUnitStepEditor(DoubleWithUnit.GetValidUnitsOfMeasure(unitlisttype.step), properties["SweepStep"], Settings);
            SweepStep.UnitListType = unitlisttype.step;
            Heterodyne = new ucIntegerWithUnitEditor(IntegerWithUnit.GetValidUnitsOfMeasure(unitlisttype.heterodyne), properties["Heterodyne"], Settings);
            // the input's range, in the property's unit: the editor converts it with the value
            Heterodyne.ValueControl.MinValue = 0;
            Heterodyne.ValueControl.MaxValue = 1000;
            // Averages has no unit and no descriptor, so its value is copied in here and written
            // back on Validated. An empty input gives null there, and ?? then keeps the old count.
            Averages.EditValue = Settings.Averages;
            Averages.Validated += (sender, e) => Settings.Averages = (int?)Averages.EditValue ?? Settings.Averages;

            // Added in this order, the top-down panel stacks the editors one under another.
            panel.Controls.AddRange(new Control[] { Wavelength, SweepStep, Heterodyne, Averages });
        }
    }

    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on its UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new EditorsForm());
        }
    }
}
