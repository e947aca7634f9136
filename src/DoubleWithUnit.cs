/*
 * Holds a number together with its unit (frequency, wavelength, channel, channel step or points)
 * and converts between units by passing every value through kHz. Channel and channel-step
 * conversions depend on per-instance channel 1 frequency, grid spacing, maximum frequency and
 * maximum fine tune, all in THz. Their property setters also write static defaults that later
 * instances copy in their constructor, so changing one instance's grid reconfigures every instance
 * created afterwards. Arithmetic and comparison operators work in kHz, with comparisons rounded to
 * five decimals, except where both sides are channels. ConvertToLaserTuneInfo maps a frequency
 * onto a channel number plus an MHz fine-tune offset.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace torsalin
{
    /// <summary>
    /// Summary description for DoubleWithUnit
    /// </summary>
    [Serializable]
    public class DoubleWithUnit
    {
        #region Class Variables

        #region Static Members
        /// <summary>
        /// While true, setting UnitOfMeasure only relabels the value instead of converting it; the
        /// flag is static, so it affects every instance at once.
        /// </summary>
        public static bool isDeserializing = false;
        /// <summary>
        /// Display label for each unit, filled once by the static constructor and read by AsString.
        /// </summary>
        protected static Dictionary<unitofmeasure, string> allUnitOfMeasures;

        /// <summary>
        /// Frequencies in THz (0.0125 THz is a 12.5 GHz grid). The parameterless constructor copies
        /// these into each new instance, and the instance property setters overwrite them, so they
        /// track the last value set on any instance.
        /// </summary>
        public static double defaultChannel1Frequency = 191.5,
            defaultGridSpacing = 0.0125,
            defaultMinimumFrequency = 191.5,
            defaultMaximumFrequency = 196.25,
            defaultMaximumFineTune = 0.01;

        #endregion

        #region Protected Members
        /// <summary>
        /// Every instance, including those from the two-argument constructor which chains here,
        /// starts from the current static defaults rather than the literal field initializers.
        /// </summary>
        public DoubleWithUnit()
        {
            channel1Frequency = defaultChannel1Frequency;
            gridSpacing = defaultGridSpacing;
            minimumFrequency = defaultMinimumFrequency;
            maximumFrequency = defaultMaximumFrequency;
            maximumFineTune = defaultMaximumFineTune;
        }

        protected Dictionary<unitofmeasure, string> AllUnitOfMeasures
        {
            get { return allUnitOfMeasures; }
        }

        /// <summary>
        /// Per-instance conversion parameters in THz; on normal construction the literal
        /// initializers are replaced by the static defaults.
        /// </summary>
        protected double channel1Frequency = 191.5,
                         gridSpacing = 0.0125,
                         minimumFrequency = 191.5,
                         maximumFrequency = 196.25,
                         maximumFineTune = 0.01; // 10 GHz

        // adding data member to bypass serialization problems
        protected unitofmeasure unitOfMeasure;
        #endregion

        #endregion

        #region Constructor/Init
        /// <summary>
        /// Stores value as-is in the given unit with no conversion; a channel value is read against
        /// the default channel 1 frequency and grid spacing copied in by this().
        /// </summary>
        public DoubleWithUnit(double value, unitofmeasure unitofmeasure) : this()
        {
            unitOfMeasure = unitofmeasure;
            Value = value;
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Larger of MaximumFrequency and channel 1 frequency expressed in the current unit;
        /// Math.Max is needed because in nm or um the higher frequency gives the smaller number. In
        /// channel units with the defaults this gives 381.
        /// </summary>
        public virtual double MaximumValue
        {
            get
            {
                return Math.Max(new DoubleWithUnit(MaximumFrequency, unitofmeasure.THz).As(unitOfMeasure),
                                new DoubleWithUnit(channel1Frequency, unitofmeasure.THz).As(unitOfMeasure));
            }
        }

        /// <summary>
        /// Smaller of the same two converted bounds; with the defaults, where channel 1 lies below
        /// the maximum frequency, this is the channel 1 value for frequency units and the maximum
        /// frequency for wavelength units.
        /// </summary>
        public virtual double MinimumValue
        {
            get
            {
                return Math.Min(new DoubleWithUnit(MaximumFrequency, unitofmeasure.THz).As(unitOfMeasure),
                                new DoubleWithUnit(channel1Frequency, unitofmeasure.THz).As(unitOfMeasure));
            }
        }

        /// <summary>
        /// Each of these setters writes both the instance field and the matching static default, so
        /// the value also becomes the starting point for every DoubleWithUnit created afterwards.
        /// </summary>
        public double Channel1Frequency
        {
            get { return channel1Frequency; }
            set
            {
                channel1Frequency = value;
                defaultChannel1Frequency = value;
            }
        }

        public double MinimumFrequency
        {
            get { return minimumFrequency; }
            set
            {
                minimumFrequency = value;
                defaultMinimumFrequency = value;
            }
        }

        public double MaximumFrequency
        {
            get { return maximumFrequency; }
            set
            {
                maximumFrequency = value;
                defaultMaximumFrequency = value;
            }
        }

        public double GridSpacing
        {
            get { return gridSpacing; }
            set
            {
                gridSpacing = value;
                defaultGridSpacing = value;
            }
        }

        public double MaximumFineTune
        {
            get { return maximumFineTune; }
            set
            {
                maximumFineTune = value;
                defaultMaximumFineTune = value;
            }
        }

        /// <summary>
        /// Copies the reference laser's limits in THz through the property setters, which also
        /// updates the static defaults. Grid spacing is not copied here; OnGridSpacingChanged sets
        /// it. MaximumFineTune arrives in MHz and is converted, e.g. 10000 MHz becomes 0.01 THz.
        /// </summary>
        public void OnReferenceLaserChanged(ReferenceLaserEventArgs eventArgs)
        {
            Channel1Frequency = eventArgs.Channel1Frequency.As(unitofmeasure.THz);
            MinimumFrequency = eventArgs.MinimumFrequency.As(unitofmeasure.THz);
            MaximumFrequency = eventArgs.MaximumFrequency.As(unitofmeasure.THz);
            MaximumFineTune = eventArgs.MaximumFineTune.As(unitofmeasure.THz);
        }

        /// <summary>
        /// For a channel value, rescales it to keep the same relative position between channel 1
        /// and MaximumFrequency on the new grid; other units need no change. The old ratio must be
        /// computed before GridSpacing is replaced on the last line.
        /// </summary>
        public virtual void OnGridSpacingChanged(DoubleWithUnit newGridSpacing)
        {
            if (UnitOfMeasure == unitofmeasure.channel)
            {
                // With the defaults, (196.25 - 191.5) / 0.0125 = 380 spacings; switching to 0.025
                // gives 190, so channel 381 becomes 380 / 380 * 190 + 1 = 191, channel 1 stays 1,
                // and channel 2 becomes 1.5.
                double oldChannels = (MaximumFrequency - Channel1Frequency)/GridSpacing;
                double newChannels = (MaximumFrequency - Channel1Frequency) / newGridSpacing.As(unitofmeasure.THz);
                Value = (Value - 1) / oldChannels * newChannels + 1;
            }
            GridSpacing = newGridSpacing.As(unitofmeasure.THz);
        }

        /// <summary>
        /// Builds a new dictionary on each call listing the units a given kind of input may be
        /// shown in; unlisted list types fall back to nm only. Callers may modify the result
        /// without affecting other callers.
        /// </summary>
        public static Dictionary<unitofmeasure, string> GetValidUnitsOfMeasure(unitlisttype unitListType)
        {
            var unitsOfMeasure = new Dictionary<unitofmeasure, string>();
            switch (unitListType)
            {
                case unitlisttype.heterodyne:
                    unitsOfMeasure.Add(unitofmeasure.GHz, "GHz");
                    unitsOfMeasure.Add(unitofmeasure.MHz, "MHz");
                    unitsOfMeasure.Add(unitofmeasure.KHz, "KHz");
                    break;
                case unitlisttype.wavelength:
                    unitsOfMeasure.Add(unitofmeasure.um, "um");
                    unitsOfMeasure.Add(unitofmeasure.nm, "nm");
                    unitsOfMeasure.Add(unitofmeasure.THz, "THz");
                    unitsOfMeasure.Add(unitofmeasure.channel, "Channel");
                    break;
                case unitlisttype.step:
                    unitsOfMeasure.Add(unitofmeasure.um, "um");
                    unitsOfMeasure.Add(unitofmeasure.nm, "nm");
                    unitsOfMeasure.Add(unitofmeasure.THz, "THz");
                    unitsOfMeasure.Add(unitofmeasure.channelstep, "Ch Step");
                    break;
                case unitlisttype.gridspacing:
                    unitsOfMeasure.Add(unitofmeasure.THz, "THz");
                    unitsOfMeasure.Add(unitofmeasure.GHz, "GHz");
                    unitsOfMeasure.Add(unitofmeasure.MHz, "MHz");
                    break;
                case unitlisttype.linespacing:
                    unitsOfMeasure.Add(unitofmeasure.MHz, "MHz");
                    unitsOfMeasure.Add(unitofmeasure.KHz, "KHz");
                    break;
                case unitlisttype.oscilloscope:
                    unitsOfMeasure.Add(unitofmeasure.points, "Points");
                    break;
                default:
                    unitsOfMeasure.Add(unitofmeasure.nm, "nm");
                    break;
            }
            return unitsOfMeasure;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Raw number in the current unit; assigning it performs no conversion.
        /// </summary>
        public double Value { get; set; }
        /// <summary>
        /// Changing the unit converts Value first, because Convert reads the old unit from the
        /// field; assigning the field before converting would make Convert return Value unchanged.
        /// </summary>
        public unitofmeasure UnitOfMeasure
        {
            get { return unitOfMeasure; }
            set
            {
                if (unitOfMeasure != value && !isDeserializing)
                {
                    Value = Convert(value);
                }
                unitOfMeasure = value;
            }
        }
        #endregion

        #region Static Constructor
        /// <summary>
        /// Runs once before first use; a unit missing here would make AsString throw
        /// KeyNotFoundException.
        /// </summary>
        static DoubleWithUnit()
        {
            allUnitOfMeasures = new Dictionary<unitofmeasure, string>();
            allUnitOfMeasures.Add(unitofmeasure.Hz,"Hz");
            allUnitOfMeasures.Add(unitofmeasure.KHz,"KHz");
            allUnitOfMeasures.Add(unitofmeasure.MHz,"MHz");
            allUnitOfMeasures.Add(unitofmeasure.GHz,"GHz");
            allUnitOfMeasures.Add(unitofmeasure.THz,"THz");
            allUnitOfMeasures.Add(unitofmeasure.nm,"nm");
            allUnitOfMeasures.Add(unitofmeasure.channel,"Channel");
            allUnitOfMeasures.Add(unitofmeasure.channelstep, "Ch Step");
            allUnitOfMeasures.Add(unitofmeasure.points, "Points");
            allUnitOfMeasures.Add(unitofmeasure.um,"um");
        }

        #endregion

        #region Other Convertions

        /// <summary>
        /// Channels print as whole numbers, um with six decimals and every other unit with three,
        /// e.g. 1550.1234 nm prints as "1550.123 nm".
        /// </summary>
        public string AsString()
        {
            if (unitOfMeasure == unitofmeasure.channel)
            {
                return String.Format("{0:0} {1}",
                    Value, AllUnitOfMeasures[unitOfMeasure]);
            }
            if (unitOfMeasure == unitofmeasure.um)
            {
                return String.Format("{0:0.000000} {1}",
               Value, AllUnitOfMeasures[unitOfMeasure]);
            }
            return String.Format("{0:0.000} {1}",
               Value, AllUnitOfMeasures[unitOfMeasure]);
        }

        /// <summary>
        /// Channel plus channelstep stays in channels, e.g. channel 10 plus 3 steps gives channel
        /// 13. Any other pair, including channelstep plus channel in that order, is summed in kHz,
        /// e.g. 1 MHz + 500 KHz = 1500 KHz. The result takes the current static defaults, not the
        /// operands' channel settings.
        /// </summary>
        public static DoubleWithUnit operator +(DoubleWithUnit a, DoubleWithUnit b)
        {
            // handle special case of laser tune info
            if (a.UnitOfMeasure == unitofmeasure.channel && b.UnitOfMeasure == unitofmeasure.channelstep)
            {
                return new DoubleWithUnit(a.Value + b.Value, unitofmeasure.channel);
            }
            return new DoubleWithUnit(a.As(unitofmeasure.KHz) + b.As(unitofmeasure.KHz),
                                      unitofmeasure.KHz);
        }

        /// <summary>
        /// Always works in kHz, so even two channel operands are turned into absolute frequencies
        /// and the difference comes back in KHz.
        /// </summary>
        public static DoubleWithUnit operator -(DoubleWithUnit a, DoubleWithUnit b)
        {
            return new DoubleWithUnit(a.As(unitofmeasure.KHz) - b.As(unitofmeasure.KHz),
                                      unitofmeasure.KHz);
        }

        /// <summary>
        /// Dividing by zero yields infinity or NaN by double arithmetic rather than throwing.
        /// </summary>
        public static DoubleWithUnit operator /(DoubleWithUnit a, double divisor)
        {
            return new DoubleWithUnit(a.As(unitofmeasure.KHz) / divisor,
                                      unitofmeasure.KHz);
        }
        /// <summary>
        /// The kHz-to-kHz quotient has no dimension but is stored with unit KHz.
        /// </summary>
        public static DoubleWithUnit operator /(DoubleWithUnit a, DoubleWithUnit divisor)
        {
            return new DoubleWithUnit(a.As(unitofmeasure.KHz) / divisor.As(unitofmeasure.KHz),
                                      unitofmeasure.KHz);
        }
        /// <summary>
        /// Both sides are rounded to five decimals, so kHz values closer than about 0.000005 kHz
        /// (0.005 Hz) compare equal. This and the other ordering operators do not check for null,
        /// so a null operand throws NullReferenceException.
        /// </summary>
        public static bool operator <=(DoubleWithUnit a, DoubleWithUnit b)
        {
            // need channel to channel compare to avoid 7 decimal places because of 10 times conversion
            if (a.UnitOfMeasure == unitofmeasure.channel && b.UnitOfMeasure == unitofmeasure.channel)
            {
                return (Math.Round(a.Value,5) <= Math.Round(b.Value,5));
            }
            return (Math.Round(a.As(unitofmeasure.KHz),5) <= Math.Round(b.As(unitofmeasure.KHz),5));
        }

        /// <summary>
        /// Two nulls are equal and a single null is unequal; ReferenceEquals avoids recursing into
        /// this operator.
        /// </summary>
        public static bool operator ==(DoubleWithUnit a, DoubleWithUnit b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            // need channel to channel compare to avoid 7 decimal places because of 10 times conversion
            if (a.UnitOfMeasure == unitofmeasure.channel && b.UnitOfMeasure == unitofmeasure.channel)
            {
                return (Math.Round(a.Value, 5) == Math.Round(b.Value, 5));
            }
            return (Math.Round(a.As(unitofmeasure.KHz), 5) == Math.Round(b.As(unitofmeasure.KHz), 5));
        }

        /// <summary>
        /// Exact negation of ==, with the same null and rounding rules.
        /// </summary>
        public static bool operator !=(DoubleWithUnit a, DoubleWithUnit b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return !ReferenceEquals(a, b);
            }
            // need channel to channel compare to avoid 7 decimal places because of 10 times conversion
            if (a.UnitOfMeasure == unitofmeasure.channel && b.UnitOfMeasure == unitofmeasure.channel)
            {
                return !(Math.Round(a.Value, 5) == Math.Round(b.Value, 5));
            }
            return !(Math.Round(a.As(unitofmeasure.KHz), 5) == Math.Round(b.As(unitofmeasure.KHz), 5));
        }
        public static bool operator >=(DoubleWithUnit a, DoubleWithUnit b)
        {
            // need channel to channel compare to avoid 7 decimal places because of 10 times conversion
            if (a.UnitOfMeasure == unitofmeasure.channel && b.UnitOfMeasure == unitofmeasure.channel)
            {
                return (Math.Round(a.Value, 5) >= Math.Round(b.Value, 5));
            }
            return (Math.Round(a.As(unitofmeasure.KHz), 5) >= Math.Round(b.As(unitofmeasure.KHz), 5));
        }

        public static bool operator >(DoubleWithUnit a, DoubleWithUnit b)
        {
            // need channel to channel compare to avoid 7 decimal places because of 10 times conversion
            if (a.UnitOfMeasure == unitofmeasure.channel && b.UnitOfMeasure == unitofmeasure.channel)
            {
                return (Math.Round(a.Value, 5) > Math.Round(b.Value, 5));
            }
            return (Math.Round(a.As(unitofmeasure.KHz), 5) > Math.Round(b.As(unitofmeasure.KHz), 5));
        }

        public static bool operator <(DoubleWithUnit a, DoubleWithUnit b)
        {
            // need channel to channel compare to avoid 7 decimal places because of 10 times conversion
            if (a.UnitOfMeasure == unitofmeasure.channel && b.UnitOfMeasure == unitofmeasure.channel)
            {
                return (Math.Round(a.Value, 5) < Math.Round(b.Value, 5));
            }
            return (Math.Round(a.As(unitofmeasure.KHz), 5) < Math.Round(b.As(unitofmeasure.KHz), 5));
        }

        /// <summary>
        /// Returns this value in the requested unit without changing the instance.
        /// </summary>
        public double As(unitofmeasure unitOfMeasure)
        {
            return Convert(unitOfMeasure);
        }

        /// <summary>
        /// Overwrites this instance's channel 1 frequency and grid spacing fields, not the static
        /// defaults, before converting, so a channel value is read against the new grid. The value
        /// is taken in MHz and relativeFrequencyError, also in MHz, is subtracted before the
        /// channel search.
        /// </summary>
        public LaserTuneInfo AsLaserTuneInfo(
            double Channel1Frequency,
            double GridSpacing,
            tunedirection tuneDirection =tunedirection.middle,
            short relativeFrequencyError = 0)
        {
            this.channel1Frequency = Channel1Frequency;
            this.gridSpacing = GridSpacing;
            return ConvertToLaserTuneInfo(tuneDirection, As(unitofmeasure.MHz)-relativeFrequencyError, unitofmeasure.MHz);
        }

        /// <summary>
        /// down scans upward for the first channel whose frequency plus maximumFineTune reaches the
        /// target; up scans downward for the first whose frequency minus maximumFineTune is at or
        /// below it; middle rounds to the nearest channel.
        /// </summary>
        public LaserTuneInfo ConvertToLaserTuneInfo(tunedirection tuneDirection, double value, unitofmeasure inputUnitOfMeasure)
        {
            // kHzValue stays NaN for units without a case here, such as Hz or points, which makes
            // the down and up searches find no channel.
            double  kHzValue = double.NaN,
                    tHzValue;
            LaserTuneInfo laser = new LaserTuneInfo();
            switch (inputUnitOfMeasure)
            {
                case unitofmeasure.KHz:
                    kHzValue = value;
                    break;
                case unitofmeasure.MHz:
                    kHzValue = value * Math.Pow(10, 3);
                    break;
                case unitofmeasure.GHz:
                    kHzValue = value * Math.Pow(10, 6);
                    break;
                case unitofmeasure.THz:
                    kHzValue = value * Math.Pow(10, 9);
                    break;
                case unitofmeasure.nm:
                    kHzValue = Constants.speedOfLight * Math.Pow(10, 9) / value;
                    break;
                case unitofmeasure.um:
                    kHzValue = Constants.speedOfLight * Math.Pow(10, 6) / value;
                    break;
                case unitofmeasure.channel:
                    kHzValue = (Channel1Frequency + GridSpacing * (value - 1)) * Math.Pow(10, 9);
                    break;
                case unitofmeasure.channelstep:
                    kHzValue = GridSpacing * Math.Pow(10,9);
                    break;
            }
            tHzValue = kHzValue / Math.Pow(10, 9);
            // With the defaults and target 191.52 THz, down stops at channel 2 because 191.5125 +
            // 0.01 >= 191.52, with fine tune 7500 MHz; up stops at channel 3 because 191.525 -
            // 0.01 <= 191.52, with -5000; middle rounds 1.6 to 2, also giving channel 3 and -5000.
            if (tuneDirection == tunedirection.down)
            {
                // Grid steps up to MaximumFrequency plus one, e.g. 4.75 / 0.0125 = 380 gives 381;
                // rounding to five decimals before truncation keeps 379.9999999 from becoming 379.
                int channels = (Int32)Math.Round((MaximumFrequency - channel1Frequency)/GridSpacing, 5) + 1;
                // If no channel passes the test, the LaserTuneInfo is returned as constructed,
                // with Channel and FineTune never assigned.
                for (int i = 1; i <= channels; i++)
                {
                    if (channel1Frequency + (i - 1)*GridSpacing + maximumFineTune >= tHzValue)
                    {
                        laser.Channel = i;
                        // A THz difference times 1000000 is MHz; the Int16 cast limits the offset
                        // to whole MHz between -32768 and 32767.
                        laser.FineTune = (Int16)Math.Round((tHzValue - ((laser.Channel - 1) * GridSpacing) - Channel1Frequency) * 1000000);
                        break;
                    }
                }
            }
            else if (tuneDirection == tunedirection.up)
            {
                int channels = (Int32)Math.Round((MaximumFrequency - channel1Frequency) / GridSpacing, 5) + 1;
                for (int i = channels; i >= 1; i--)
                {
                    if (channel1Frequency + (i - 1)*GridSpacing - maximumFineTune <= tHzValue)
                    {
                        laser.Channel = i;
                        laser.FineTune = (Int16)Math.Round((tHzValue - ((laser.Channel - 1) * GridSpacing) - Channel1Frequency) * 1000000);
                        break;
                    }
                }
            }
            else
            {
                // Math.Round uses banker's rounding, so a target exactly halfway between two
                // channels goes to the even step count.
                laser.Channel = ((Int32)Math.Round(((tHzValue - Channel1Frequency) / GridSpacing))) + 1;
                laser.FineTune = (Int16)Math.Round((tHzValue - ((laser.Channel - 1) * GridSpacing) - Channel1Frequency) * 1000000);
            }
            return laser;
        }

        /// <summary>
        /// The first switch turns Value into kHz (temp), the second turns kHz into the target. KHz
        /// and points as targets fall to the default and return the kHz figure itself. Value and
        /// the unit are not modified.
        /// </summary>
        public virtual double Convert(unitofmeasure unitOfMeasure)
        {
            // no conversion necessary
            if (this.unitOfMeasure == unitOfMeasure)
            {
                return Value;
            }
            // temp stays NaN when the source unit has no case, such as points, so frequency and
            // wavelength targets come out NaN.
            double temp = double.NaN;
            switch (this.unitOfMeasure)
            {
                case unitofmeasure.Hz:
                    temp = Value * Math.Pow(10, -3);
                    break;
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
                    // Wavelength becomes frequency as Constants.speedOfLight over the wavelength;
                    // nm and um differ only in the power of ten.
                    temp = Constants.speedOfLight * Math.Pow(10, 9) / Value;
                    break;
                case unitofmeasure.um:
                    temp = Constants.speedOfLight * Math.Pow(10, 6) / Value;
                    break;
                case unitofmeasure.channel:
                    // Channel n lies n - 1 grid spacings above channel 1, e.g. channel 129 = 191.5
                    // + 0.0125 * 128 = 193.1 THz. If either parameter is NaN the user gets a
                    // message box and Value returns unconverted.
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
                case unitofmeasure.channelstep:
                    if (!double.IsNaN(GridSpacing))
                    {
                        // A step count becomes a frequency offset, e.g. 4 steps * 0.0125 THz =
                        // 0.05 THz, which is 5e7 kHz.
                        temp = Value * GridSpacing * Math.Pow(10,9);
                    }
                    else
                    {
                        MessageBox.Show("Unable to convert from channel unit of measure w/o channel frequency and grid spacing", "Conversion Error");
                        return Value;
                    }
                    break;
            }
            switch (unitOfMeasure)
            {
                case unitofmeasure.THz:
                    return temp / Math.Pow(10, 9);
                case unitofmeasure.GHz:
                    return temp / Math.Pow(10, 6);
                case unitofmeasure.MHz:
                    return temp / Math.Pow(10, 3);
                case unitofmeasure.nm:
                    // Reciprocal of the nm and um source cases, so nm to THz and back returns the
                    // starting wavelength up to rounding.
                    return Constants.speedOfLight / (temp * Math.Pow(10, -9));
                case unitofmeasure.um:
                    return Constants.speedOfLight / (temp * Math.Pow(10, -6));
                case unitofmeasure.channel:
                    if (!double.IsNaN(Channel1Frequency) && !double.IsNaN(GridSpacing))
                    {
                        // The int cast truncates, so above channel 1 a frequency between grid
                        // points maps to the channel at or below it, e.g. 193.11 THz gives 128.8,
                        // then 128, then channel 129.
                        return (int)Math.Round((temp * Math.Pow(10, -9) - Channel1Frequency) / (GridSpacing), 5) + 1;
                    }
                    else
                    {
                        MessageBox.Show("Unable to convert to channel unit of measure w/o channel frequency and grid spacing", "Conversion Error");
                        // With parameters missing, the kHz figure is returned rather than a
                        // channel number.
                        return temp;
                    }
                case unitofmeasure.channelstep:
                    if (!double.IsNaN(GridSpacing))
                    {
                        // Whole grid steps, truncated, with no +1 because a step count is an
                        // offset rather than a position.
                        return (int)Math.Round((temp * Math.Pow(10, -9)) / (GridSpacing), 5);
                    }
                    else
                    {
                        MessageBox.Show("Unable to convert to channel unit of measure w/o channel frequency and grid spacing", "Conversion Error");
                        return temp;
                    }

                case unitofmeasure.Hz:
                    return temp * Math.Pow(10, 3);
                default:
                    return temp;
            }
        }

        #endregion

        #endregion
    }
}
