/*
 * Converts a DoubleWithUnit value that is a step or span rather than an absolute point. Convert
 * uses the base conversion unless either unit is nm or um. In that case it first turns the value
 * into kHz, then turns that kHz figure into the target unit. Wavelength spans are scaled by the
 * square of minimumFrequency, so nm and um are treated as widths near that frequency.
 * OnGridSpacingChanged rescales channelstep values so they keep their frequency span when the grid
 * changes.
 */
using System;
using System.Windows.Forms;

namespace torsalin
{
    [Serializable]
    public class DoubleWithUnitStep : DoubleWithUnit
    {
        #region CTOR
        public DoubleWithUnitStep()
            : base()
        {
        }

        public DoubleWithUnitStep(double value, unitofmeasure unitOfMeasure)
            : base(value, unitOfMeasure)
        {
        }
        #endregion

        #region Overriden Properties & Methods
        /// <summary>
        /// The value is converted to THz before GridSpacing is replaced, then divided by the new
        /// spacing. For example, 4 steps of 0.05 THz is 0.2 THz, which becomes 2 steps when the
        /// spacing is 0.1 THz. GridSpacing is stored in THz.
        /// </summary>
        public override void OnGridSpacingChanged(DoubleWithUnit newGridSpacing)
        {
            if (UnitOfMeasure == unitofmeasure.channelstep)
            {
                double tHzValue = Convert(unitofmeasure.THz);
                Value = tHzValue / newGridSpacing.As(unitofmeasure.THz);
            }
            GridSpacing = newGridSpacing.As(unitofmeasure.THz);
        }

        /// <summary>
        /// Builds a step object for the MaximumFrequency minus MinimumFrequency span in THz, so the
        /// step conversion rules apply when it is expressed in the current unit.
        /// </summary>
        public override double MaximumValue
        {
            get
            {
                return new DoubleWithUnitStep(MaximumFrequency - MinimumFrequency, unitofmeasure.THz).As(unitOfMeasure);
            }
        }

        /// <summary>
        /// Returns Value unchanged when the units match. Otherwise it goes through kHz, held in
        /// temp. If GridSpacing, or Channel1Frequency for channel, is NaN, it shows a message box
        /// and returns the unconverted number.
        /// </summary>
        public override double Convert(unitofmeasure unitOfMeasure)
        {
            double temp = double.NaN;
            // no conversion necessary
            if (this.unitOfMeasure == unitOfMeasure)
            {
                return Value;
            }
            //conversion handled by base class
            if (unitOfMeasure != unitofmeasure.um
                && unitOfMeasure != unitofmeasure.nm
                && this.unitOfMeasure != unitofmeasure.um
                && this.unitOfMeasure != unitofmeasure.nm)
            {
                return base.Convert(unitOfMeasure);
            }
            // Normalises the source value to kHz. For example, 2 GHz becomes 2 × 10^6 kHz.
            switch (this.unitOfMeasure)
            {
                case unitofmeasure.KHz:
                    temp = Value;
                    break;
                case unitofmeasure.MHz:
                    temp = Value * Math.Pow(10, 3);
                    break;
                case unitofmeasure.GHz:
                    temp = Value * Math.Pow(10, 6);
                    break;
                case unitofmeasure.THz:
                    temp = Value * Math.Pow(10, 9);
                    break;
                case unitofmeasure.nm:
                    // A wavelength span becomes a frequency span proportional to Value times
                    // (minimumFrequency in kHz)², divided by speedOfLight. Here the divisor uses
                    // 10^9 for nm; the um case below uses 10^6.
                    temp = Value * Math.Pow(new DoubleWithUnit(minimumFrequency, unitofmeasure.THz).As(unitofmeasure.KHz), 2) / (Constants.speedOfLight * Math.Pow(10, 9));
                    break;
                case unitofmeasure.um:
                    temp = Value * Math.Pow(new DoubleWithUnit(minimumFrequency, unitofmeasure.THz).As(unitofmeasure.KHz), 2) / (Constants.speedOfLight * Math.Pow(10, 6));
                    break;
                // Channels number from 1. For example, with Channel1Frequency 191.0 THz,
                // GridSpacing 0.05 THz and Value 3, the result is 191.1 THz, which is 1.911 ×
                // 10^11 kHz.
                case unitofmeasure.channel:
                    if (!double.IsNaN(Channel1Frequency) && !double.IsNaN(GridSpacing))
                    {
                        temp = (Channel1Frequency + GridSpacing * (Value - 1)) * Math.Pow(10, 9);
                    }
                    else
                    {
                        MessageBox.Show("Unable to convert from channel unit of measure w/o channel frequency and grid spacing", "Conversion Error");
                        return Value;
                    }
                    break;
                // A step count times GridSpacing gives a THz span. For example, 4 × 0.05 THz = 0.2
                // THz, which is 2 × 10^8 kHz.
                case unitofmeasure.channelstep:
                    if (!double.IsNaN(GridSpacing))
                    {
                        temp = Value * GridSpacing * Math.Pow(10, 9);
                    }
                    else
                    {
                        MessageBox.Show("Unable to convert from channel unit of measure w/o channel frequency and grid spacing", "Conversion Error");
                        return Value;
                    }
                    break;
            }
            // Expresses the kHz figure in the requested unit. The default branch covers KHz
            // itself, so temp is returned as is.
            switch (unitOfMeasure)
            {
                case unitofmeasure.THz:
                    return temp / Math.Pow(10, 9);
                case unitofmeasure.GHz:
                    return temp / Math.Pow(10, 6);
                case unitofmeasure.MHz:
                    return temp / Math.Pow(10, 3);
                case unitofmeasure.nm:
                    // This is the inverse of the nm scaling above, using the same minimumFrequency
                    // squared.
                    return Constants.speedOfLight * temp * Math.Pow(10, 9) / Math.Pow(new DoubleWithUnit(minimumFrequency, unitofmeasure.THz).As(unitofmeasure.KHz), 2);
                case unitofmeasure.um:
                    return Constants.speedOfLight * temp * Math.Pow(10, 6) / Math.Pow(new DoubleWithUnit(minimumFrequency, unitofmeasure.THz).As(unitofmeasure.KHz), 2);
                case unitofmeasure.channel:
                    if (!double.IsNaN(Channel1Frequency) && !double.IsNaN(GridSpacing))
                    {
                        // Converts temp back to THz and applies the inverse of the channel
                        // formula. For example, 191.1 THz with channel 1 at 191.0 THz and a 0.05
                        // THz grid gives (0.1 / 0.05) + 1 = 3.
                        return ((temp * Math.Pow(10, -9) - Channel1Frequency) / (GridSpacing)) + 1;
                    }
                    else
                    {
                        MessageBox.Show("Unable to convert to channel unit of measure w/o channel frequency and grid spacing", "Conversion Error");
                        return temp;
                    }
                case unitofmeasure.channelstep:
                    if (!double.IsNaN(GridSpacing))
                    {
                        // Converts temp to THz and divides by the grid spacing, giving a
                        // fractional step count.
                        return ((temp * Math.Pow(10, -9)) / (GridSpacing));
                    }
                    else
                    {
                        MessageBox.Show("Unable to convert to channel unit of measure w/o channel frequency and grid spacing", "Conversion Error");
                        return temp;
                    }

                // kHz to Hz multiplies by 10^3.
                case unitofmeasure.Hz:
                    return temp * Math.Pow(10, 3);
                default:
                    return temp;
            }
        }
        #endregion
    }
}
