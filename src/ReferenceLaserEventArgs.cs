/*
 * Bundles reference-laser limits as DoubleWithUnit values for
 * DoubleWithUnit.OnReferenceLaserChanged, which reads four of them back in THz. The constructor
 * takes plain doubles; the three frequencies and grid spacing are tagged THz, while maximum fine
 * tune is tagged MHz.
 */
#region using
using System;
#endregion

namespace torsalin
{
    public class ReferenceLaserEventArgs : EventArgs
    {
        public DoubleWithUnit MinimumFrequency
        {
            get;
            set;
        }

        public DoubleWithUnit MaximumFrequency
        {
            get;
            set;
        }

        public DoubleWithUnit Channel1Frequency
        {
            get;
            set;
        }

        public DoubleWithUnit GridSpacing
        {
            get;
            set;
        }

        public DoubleWithUnit MaximumFineTune
        {
            get;
            set;
        }

        public ReferenceLaserEventArgs(double minimumFrequency, double maximumFrequency, double channel1Frequency, double gridSpacing, double maximumFineTune)
        {
            MinimumFrequency = new DoubleWithUnit(minimumFrequency, unitofmeasure.THz);
            MaximumFrequency = new DoubleWithUnit(maximumFrequency, unitofmeasure.THz);
            Channel1Frequency = new DoubleWithUnit(channel1Frequency, unitofmeasure.THz);
            GridSpacing = new DoubleWithUnit(gridSpacing, unitofmeasure.THz);
            // Callers must pass this in MHz, e.g. 10000 here reads back as 0.01 THz.
            MaximumFineTune = new DoubleWithUnit(maximumFineTune, unitofmeasure.MHz);
        }
    }
}
