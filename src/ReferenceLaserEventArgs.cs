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

        public ReferenceLaserEventArgs(double minimumFrequency, double maximumFrequency, double cannel1Frequency, double gidSpacing, double maximumFineTune)
        {
            MinimumFrequency = new DoubleWithUnit(minimumFrequency, unitofmeasure.THz);
            MaximumFrequency = new DoubleWithUnit(maximumFrequency, unitofmeasure.THz);
            Channel1Frequency = new DoubleWithUnit(cannel1Frequency, unitofmeasure.THz);
            GridSpacing = new DoubleWithUnit(gidSpacing, unitofmeasure.THz);
            MaximumFineTune = new DoubleWithUnit(maximumFineTune, unitofmeasure.MHz);
        }
    }
}
