/*
 * Checks the unit value types, their channel arithmetic and tune info, with every test starting
 * from the same plan. The base constructor sets back the statics that DoubleWithUnit keeps, since
 * a test such as a new reference laser changes them for every later value. It also makes the
 * culture invariant, so decimal points in formatted and parsed text do not depend on the machine.
 * The expected numbers follow from that plan, as traced below.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;

// DoubleWithUnit keeps its channel plan in static fields, and Windows Forms wants one UI thread
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torsalin.Tests
{
    /// <summary>
    /// Each test starts on the default channel plan: 191.5 - 196.25 THz on a 12.5 GHz grid
    /// </summary>
    public abstract class ChannelPlanTests
    {
        protected ChannelPlanTests()
        {
            DoubleWithUnit.defaultChannel1Frequency = 191.5;
            DoubleWithUnit.defaultGridSpacing = 0.0125;
            DoubleWithUnit.defaultMinimumFrequency = 191.5;
            DoubleWithUnit.defaultMaximumFrequency = 196.25;
            DoubleWithUnit.defaultMaximumFineTune = 0.01;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }
    }

    public class UnitTests : ChannelPlanTests
    {
        [Fact]
        public void ConvertsBetweenUnits()
        {
            // Wavelength and frequency convert through the speed of light, so 1550 nm and
            // 193.414489 THz map both ways. Units of the same kind scale by powers of 1000, and a
            // channel step is one grid spacing: 50 / 12.5 = 4.
            Assert.Equal(193.414489, new DoubleWithUnit(1550, unitofmeasure.nm).As(unitofmeasure.THz), 6);
            Assert.Equal(1550, new DoubleWithUnit(193.414489032258, unitofmeasure.THz).As(unitofmeasure.nm), 6);
            Assert.Equal(1.55, new DoubleWithUnit(1550, unitofmeasure.nm).As(unitofmeasure.um), 9);
            Assert.Equal(193100, new DoubleWithUnit(193.1, unitofmeasure.THz).As(unitofmeasure.GHz), 6);
            Assert.Equal(12500000, new DoubleWithUnit(12.5, unitofmeasure.MHz).As(unitofmeasure.Hz), 6);
            Assert.Equal(12.5, new DoubleWithUnit(12500, unitofmeasure.KHz).As(unitofmeasure.MHz), 9);
            Assert.Equal(4, new DoubleWithUnit(50, unitofmeasure.GHz).As(unitofmeasure.channelstep));
            Assert.Equal(50, new DoubleWithUnit(4, unitofmeasure.channelstep).As(unitofmeasure.GHz), 6);
        }

        [Fact]
        public void FrequencyToChannelAndBackOnTheGrid()
        {
            // (193.1 - 191.5) / 0.0125 + 1 = 129, and back again. Below, 193.11 THz gives 128.8,
            // cut to 128 before the + 1. With channel 1 at 191.3 THz, 0.1 / 0.0125 + 1 = 9.
            Assert.Equal(129, new DoubleWithUnit(193.1, unitofmeasure.THz).As(unitofmeasure.channel));
            Assert.Equal(193.1, new DoubleWithUnit(129, unitofmeasure.channel).As(unitofmeasure.THz), 9);
            // between two channels: the channel below
            Assert.Equal(129, new DoubleWithUnit(193.11, unitofmeasure.THz).As(unitofmeasure.channel));
            // on the grid of a channel 1 at 191.3 THz, and a step of exactly 81 channels
            Assert.Equal(9, new DoubleWithUnit(191.4, unitofmeasure.THz) { Channel1Frequency = 191.3 }.As(unitofmeasure.channel));
            Assert.Equal(81, new DoubleWithUnit(1012.5, unitofmeasure.GHz).As(unitofmeasure.channelstep));
        }

        [Fact]
        public void UnitSetterConvertsUnlessDeserializing()
        {
            var value = new DoubleWithUnit(193.1, unitofmeasure.THz);
            // Changing the unit converts the value, so 193.1 THz becomes channel 129. With the
            // static isDeserializing flag set, the unit is only relabelled, so 129 stays and now
            // reads as GHz. Finally clears the flag, which every later value would otherwise see.
            value.UnitOfMeasure = unitofmeasure.channel;
            Assert.Equal(129, value.Value);
            try
            {
                DoubleWithUnit.isDeserializing = true;
                value.UnitOfMeasure = unitofmeasure.GHz;
                Assert.Equal(129, value.Value);
            }
            finally
            {
                DoubleWithUnit.isDeserializing = false;
            }
        }

        [Fact]
        public void ShowsValueWithUnit()
        {
            // The decimals depend on the unit: three for THz, none for channels, six for um.
            Assert.Equal("193.100 THz", new DoubleWithUnit(193.1, unitofmeasure.THz).AsString());
            Assert.Equal("129 Channel", new DoubleWithUnit(129, unitofmeasure.channel).AsString());
            Assert.Equal("1.550000 um", new DoubleWithUnit(1.55, unitofmeasure.um).AsString());
        }

        [Fact]
        public void ArithmeticAcrossUnits()
        {
            // 12.5 GHz added to 193.1 THz gives 193.1125 THz. A channel plus channel steps stays a
            // channel: 129 + 2 = 131.
            var sum = new DoubleWithUnit(193.1, unitofmeasure.THz) + new DoubleWithUnit(12.5, unitofmeasure.GHz);
            Assert.Equal(193.1125, sum.As(unitofmeasure.THz), 9);
            var channels = new DoubleWithUnit(129, unitofmeasure.channel) + new DoubleWithUnit(2, unitofmeasure.channelstep);
            Assert.Equal(unitofmeasure.channel, channels.UnitOfMeasure);
            Assert.Equal(131, channels.Value);
            // 193100 - 193087.5 = 12.5 GHz. Dividing by a number scales the value, while dividing
            // by another value gives a plain ratio: 25 GHz / 12.5 GHz = 2.
            var difference = new DoubleWithUnit(193.1, unitofmeasure.THz) - new DoubleWithUnit(193087.5, unitofmeasure.GHz);
            Assert.Equal(12.5, difference.As(unitofmeasure.GHz), 6);
            Assert.Equal(12.5, (new DoubleWithUnit(25, unitofmeasure.GHz) / 2).As(unitofmeasure.GHz), 9);
            Assert.Equal(2, (new DoubleWithUnit(25, unitofmeasure.GHz) / new DoubleWithUnit(12500, unitofmeasure.MHz)).Value, 9);
        }

        [Fact]
        public void ComparesAcrossUnits()
        {
            var channel = new DoubleWithUnit(129, unitofmeasure.channel);
            var frequency = new DoubleWithUnit(193.1, unitofmeasure.THz);
            var higher = new DoubleWithUnit(193.1125, unitofmeasure.THz);
            // Channel 129 is the frequency 193.1 THz, so the two compare equal across units.
            // 193.1125 THz is one grid step higher.
            Assert.True(channel == frequency && channel <= frequency && channel >= frequency);
            Assert.True(channel != higher && channel < higher && higher > channel);
            Assert.False(channel != frequency || channel < frequency || channel > frequency);
            // channel against channel compares the channel numbers
            Assert.True(new DoubleWithUnit(129.000001, unitofmeasure.channel) == channel);
            DoubleWithUnit none = null;
            // The operators take null on either side: two nulls are equal, and a value and null
            // are not.
            Assert.True(none == null && channel != null && !(channel == null) && !(none != null));
        }

        [Fact]
        public void TuneInfoForEachTuneDirection()
        {
            var value = new DoubleWithUnit(193.109, unitofmeasure.THz);
            // 193.109 THz lies 9 GHz above channel 129 and 3.5 GHz below channel 130. Middle and
            // up give 130 at -3500, and down gives 129 at +9000.
            LaserTuneInfo middle = value.AsLaserTuneInfo(191.5, 0.0125);
            LaserTuneInfo up = value.AsLaserTuneInfo(191.5, 0.0125, tunedirection.up);
            LaserTuneInfo down = value.AsLaserTuneInfo(191.5, 0.0125, tunedirection.down);
            Assert.Equal(130, middle.Channel);
            Assert.Equal(-3500, middle.FineTune);
            Assert.Equal(130, up.Channel);
            Assert.Equal(-3500, up.FineTune);
            Assert.Equal(129, down.Channel);
            Assert.Equal(9000, down.FineTune);
            Assert.True(down < up && up > down);
            // A fourth argument of 1000 takes 1000 off the down fine tune, from 9000 to 8000. A
            // value given on channel 129 itself has a fine tune of 0.
            Assert.Equal(8000, value.AsLaserTuneInfo(191.5, 0.0125, tunedirection.down, 1000).FineTune);
            Assert.Equal(0, value.ConvertToLaserTuneInfo(tunedirection.middle, 129, unitofmeasure.channel).FineTune);
            // the top channel of a plan with channel 1 at 191.3 THz
            var top = new DoubleWithUnit(196.25, unitofmeasure.THz);
            // (196.25 - 191.3) / 0.0125 + 1 = 397 exactly, so up and down agree on the grid.
            Assert.Equal(397, top.AsLaserTuneInfo(191.3, 0.0125, tunedirection.up).Channel);
            Assert.Equal(397, top.AsLaserTuneInfo(191.3, 0.0125, tunedirection.down).Channel);
        }

        [Fact]
        public void TuneInfosOrderByChannelThenFineTune()
        {
            var low = new LaserTuneInfo { Channel = 129, FineTune = 100 };
            var high = new LaserTuneInfo { Channel = 129, FineTune = 200 };
            var next = new LaserTuneInfo { Channel = 130, FineTune = -5000 };
            // The channel decides first, so channel 130 at -5000 is above channel 129 at 200. On
            // the same channel the fine tune decides, and equal ones are neither less nor greater.
            Assert.True(low < high && high > low && high < next && next > high);
            var same = new LaserTuneInfo { Channel = 129, FineTune = 100 };
            Assert.False(low < same || low > same);
        }

        [Fact]
        public void FollowsNewReferenceLaser()
        {
            var wavelength = new DoubleWithUnit(1550, unitofmeasure.nm);
            wavelength.OnReferenceLaserChanged(new ReferenceLaserEventArgs(191.0, 197.0, 191.0, 0.025, 20000));
            // The reference laser's fifth argument, 20000, comes back as a maximum fine tune of
            // 0.02. In nm the limits swap ends, so the maximum comes from the lowest frequency,
            // 191.0 THz.
            Assert.Equal(0.02, wavelength.MaximumFineTune, 9);
            Assert.Equal(Constants.speedOfLight / 191.0, wavelength.MaximumValue, 6);
            Assert.Equal(Constants.speedOfLight / 197.0, wavelength.MinimumValue, 6);
            // the new plan is every new value's plan
            Assert.Equal(1, new DoubleWithUnit(191.0, unitofmeasure.THz).As(unitofmeasure.channel));
            Assert.Equal(197.0, new DoubleWithUnit(0, unitofmeasure.THz).MaximumFrequency);
        }

        [Fact]
        public void ChannelValuesKeepTheirFrequencyOnNewGridSpacing()
        {
            var channel = new DoubleWithUnit(129, unitofmeasure.channel);
            var step = new DoubleWithUnitStep(4, unitofmeasure.channelstep);
            var frequency = new DoubleWithUnit(193.1, unitofmeasure.THz);
            var spacing = new DoubleWithUnit(25, unitofmeasure.GHz);
            channel.OnGridSpacingChanged(spacing);
            step.OnGridSpacingChanged(spacing);
            frequency.OnGridSpacingChanged(spacing);
            // Channel 129 keeps its 193.1 THz and is renumbered: 1.6 / 0.025 + 1 = 65. Four steps
            // of 12.5 GHz are two of 25 GHz, and a frequency keeps its value and only takes the
            // new spacing.
            Assert.Equal(65, channel.Value, 9);
            Assert.Equal(193.1, channel.As(unitofmeasure.THz), 9);
            Assert.Equal(2, step.Value, 9);
            Assert.Equal(193.1, frequency.Value);
            Assert.Equal(0.025, frequency.GridSpacing);
        }

        [Fact]
        public void StepInWavelengthAgainstFrequencyAtMinimumFrequency()
        {
            double nm = Constants.speedOfLight * 0.05 / (191.5 * 191.5);
            // A step in wavelength is taken at the plan's lowest frequency: speed of light × 0.05
            // / 191.5², where 0.05 THz comes both from 50 GHz and from 4 channel steps.
            Assert.Equal(nm, new DoubleWithUnitStep(50, unitofmeasure.GHz).As(unitofmeasure.nm), 9);
            Assert.Equal(nm, new DoubleWithUnitStep(4, unitofmeasure.channelstep).As(unitofmeasure.nm), 9);
            Assert.Equal(50, new DoubleWithUnitStep(nm / 1000, unitofmeasure.um).As(unitofmeasure.GHz), 6);
            Assert.Equal(4, new DoubleWithUnitStep(nm, unitofmeasure.nm).As(unitofmeasure.channelstep), 6);
            Assert.Equal(4, new DoubleWithUnitStep(50, unitofmeasure.GHz).As(unitofmeasure.channelstep));
            // A 1 GHz step may span at most the plan's width, 196.25 - 191.5 = 4.75 THz, which is
            // 4750 GHz.
            Assert.Equal(4750, new DoubleWithUnitStep(1, unitofmeasure.GHz).MaximumValue, 6);
        }

        [Fact]
        public void WholeNumberValuesWithUnits()
        {
            var heterodyne = new IntegerWithUnit(5, unitofmeasure.GHz);
            // 5 GHz is 5,000,000 KHz and 5000 MHz. Below, 1,500,000 KHz is 1.5 GHz and comes out
            // as 1, cut rather than rounded.
            Assert.Equal(5000000, heterodyne.As(unitofmeasure.KHz));
            Assert.Equal(5000, heterodyne.As(unitofmeasure.MHz));
            heterodyne.UnitOfMeasure = unitofmeasure.KHz;
            Assert.Equal(5000000, heterodyne.Value);
            Assert.Equal(1, new IntegerWithUnit(1500000, unitofmeasure.KHz).As(unitofmeasure.GHz));
        }

        [Fact]
        public void UnitsOfferedForEachKindOfField()
        {
            // The keys are compared in order, so the order in which units are offered is part of
            // what is checked.
            Assert.Equal(new[] { unitofmeasure.um, unitofmeasure.nm, unitofmeasure.THz, unitofmeasure.channel },
                DoubleWithUnit.GetValidUnitsOfMeasure(unitlisttype.wavelength).Keys.ToArray());
            Assert.Equal("Ch Step", DoubleWithUnit.GetValidUnitsOfMeasure(unitlisttype.step)[unitofmeasure.channelstep]);
            Assert.Equal(new[] { unitofmeasure.GHz, unitofmeasure.KHz },
                IntegerWithUnit.GetValidUnitsOfMeasure(unitlisttype.heterodyne).Keys.ToArray());
            Assert.Equal(new[] { unitofmeasure.nm }, IntegerWithUnit.GetValidUnitsOfMeasure(unitlisttype.gridspacing).Keys.ToArray());
        }
    }
}
