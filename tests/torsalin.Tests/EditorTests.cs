/*
 * Drives the example form's editors through their inner controls and checks both the settings
 * object and the controls after each step. xUnit builds a new instance for each test and disposes
 * it afterwards, so every test gets its own shown form. The base constructor runs first, so each
 * form is built on the reset channel plan and the invariant culture.
 */
using System;
using System.Windows.Forms;
using torsalin.Example;
using Xunit;

namespace torsalin.Tests
{
    /// <summary>
    /// Drives the editors of the example's form as a user would
    /// </summary>
    public class EditorTests : ChannelPlanTests, IDisposable
    {
        private readonly EditorsForm form;

        public EditorTests()
        {
            form = new EditorsForm();
            // The form is shown and its messages pumped so that the controls get window handles
            // and become visible. Focus has no effect on a control that cannot take focus.
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
        }

        [Fact]
        public void NewUnitConvertsValueAndLimits()
        {
            form.Wavelength.UnitOfMeasureControl.SelectedValue = unitofmeasure.nm;
            Assert.Equal(unitofmeasure.nm, form.Settings.Wavelength.UnitOfMeasure);
            Assert.Equal(Constants.speedOfLight / 193.1, form.Settings.Wavelength.Value, 9);
            Assert.Equal(Constants.speedOfLight / 193.1, form.Wavelength.ValueControl.Value, 9);
            // In nm the limits swap ends: the minimum comes from 196.25 THz, the top of the plan.
            Assert.Equal(Constants.speedOfLight / 196.25, form.Wavelength.ValueControl.MinValue, 9);
            Assert.Equal(Constants.speedOfLight / 191.5, form.Wavelength.ValueControl.MaxValue, 9);
            Assert.Equal("1552.524", form.Wavelength.ValueControl.Text);

            form.Wavelength.UnitOfMeasureControl.SelectedValue = unitofmeasure.channel;
            // (193.1 - 191.5) / 0.0125 + 1 = 129. The limits are channel 1 and 4.75 / 0.0125 + 1 =
            // 381.
            Assert.Equal(129, form.Settings.Wavelength.Value);
            Assert.Equal(1, form.Wavelength.ValueControl.MinValue);
            Assert.Equal(381, form.Wavelength.ValueControl.MaxValue);
            Assert.Equal("129", form.Wavelength.ValueControl.Text);
        }

        [Fact]
        public void TypedValueReachesPropertyWhenFocusLeaves()
        {
            form.Wavelength.ValueControl.Focus();
            form.Wavelength.ValueControl.Text = "193.2";
            // Moving focus raises the value control's validation, which parses the typed text.
            // DoEvents runs any messages still pending.
            form.SweepStep.ValueControl.Focus();
            Application.DoEvents();
            Assert.Equal(193.2, form.Settings.Wavelength.Value, 9);
        }

        [Fact]
        public void FollowsReferenceLaserAndGridSpacing()
        {
            form.Wavelength.OnReferenceLaserChanged(new ReferenceLaserEventArgs(191.0, 197.0, 191.0, 0.0125, 10000));
            Assert.Equal(191.0, form.Wavelength.ValueControl.MinValue);
            Assert.Equal(197.0, form.Wavelength.ValueControl.MaxValue);

            form.Wavelength.UnitOfMeasureControl.SelectedValue = unitofmeasure.channel;
            // Channel 1 is now at 191.0 THz, so 2.1 / 0.0125 + 1 = 169. On a 25 GHz grid the same
            // frequency is 2.1 / 0.025 + 1 = 85, and the top, 197.0 THz, is 6 / 0.025 + 1 = 241.
            Assert.Equal(169, form.Settings.Wavelength.Value);
            form.Wavelength.OnGridSpacingChanged(new DoubleWithUnit(25, unitofmeasure.GHz));
            Assert.Equal(85, form.Settings.Wavelength.Value, 9);
            Assert.Equal(85, form.Wavelength.ValueControl.Value, 9);
            Assert.Equal(241, form.Wavelength.ValueControl.MaxValue, 9);
        }

        [Fact]
        public void StepEditorTurnsChannelStepsIntoNm()
        {
            form.SweepStep.UnitOfMeasureControl.SelectedValue = unitofmeasure.nm;
            // Four steps of 12.5 GHz are 0.05 THz, turned into nm at the plan's lowest frequency,
            // 191.5 THz.
            double nm = Constants.speedOfLight * 0.05 / (191.5 * 191.5);
            Assert.Equal(nm, form.Settings.SweepStep.Value, 9);
            Assert.Equal(nm, form.SweepStep.ValueControl.Value, 9);
            Assert.Equal(0.001, form.SweepStep.ValueControl.MinValue);
        }

        [Fact]
        public void IntegerWithUnitEditorTurnsGHzIntoKHz()
        {
            form.Heterodyne.UnitOfMeasureControl.SelectedValue = unitofmeasure.KHz;
            Assert.Equal(unitofmeasure.KHz, form.Settings.Heterodyne.UnitOfMeasure);
            Assert.Equal(5000000, form.Settings.Heterodyne.Value);
            Assert.Equal(5000000, form.Heterodyne.ValueControl.Value);
            // The form's limit of 1000 GHz reads 1,000,000,000 in KHz.
            Assert.Equal(1000000000, form.Heterodyne.ValueControl.MaxValue);
        }

        [Fact]
        public void IntegerEditorTakesAndGivesBackAnInt()
        {
            Assert.Equal(16, form.Averages.EditValue);
            form.Averages.EditValue = 32;
            Assert.Equal(32, form.Averages.EditValue);
            // Null stands for an empty input and comes back as null, not 0.
            form.Averages.EditValue = null;
            Assert.Null(form.Averages.EditValue);
        }
    }
}
