/*
 * Holds an integer value with a unit of measure and converts between frequency units with integer
 * truncation. Setting UnitOfMeasure converts the stored Value into the new unit. The constructor
 * writes the field directly, so it never converts. Convert normalises the source to kHz as a
 * double, then divides or multiplies into the target and casts to int. GetValidUnitsOfMeasure
 * supplies the unit and label choices for each kind of list.
 */
#region Using directives
using System;
using System.Collections.Generic;

#endregion

namespace torsalin
{
    [Serializable]
    public class IntegerWithUnit
    {
        #region Class Variables

        #region Static Members
        /// <summary>
        /// The UnitOfMeasure setter reads DoubleWithUnit.isDeserializing, not this field.
        /// </summary>
        public static bool isDeserializing = false;
        #endregion

        #endregion
        // adding data member to bypass serialization problems
        protected unitofmeasure unitOfMeasure;

        #region Methods

        #region Public Methods

        /// <summary>
        /// Returns a new dictionary on each call, mapping units to display labels. Any list type
        /// not named here gets only nm.
        /// </summary>
        public static Dictionary<unitofmeasure, string> GetValidUnitsOfMeasure(unitlisttype unitListType)
        {
            var unitsOfMeasure = new Dictionary<unitofmeasure, string>();
            switch (unitListType)
            {
                case unitlisttype.heterodyne:
                    unitsOfMeasure.Add(unitofmeasure.GHz, "GHz");
                    unitsOfMeasure.Add(unitofmeasure.KHz, "KHz");
                    break;
                case unitlisttype.wavelength:
                    unitsOfMeasure.Add(unitofmeasure.nm, "nm");
                    unitsOfMeasure.Add(unitofmeasure.THz, "THz");
                    unitsOfMeasure.Add(unitofmeasure.channel, "Channel");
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

        public int Value { get; set; }
        /// <summary>
        /// Value is converted before the field changes, because Convert reads the old unit from the
        /// field. For example, 3 GHz set to MHz becomes 3000. Conversion is skipped while
        /// DoubleWithUnit.isDeserializing is true, so stored values are restored as they are.
        /// </summary>
        public unitofmeasure UnitOfMeasure
        {
            get { return unitOfMeasure; }
            set
            {
                if (unitOfMeasure != value && !DoubleWithUnit.isDeserializing)
                {
                    Value = Convert(value);
                }
                unitOfMeasure = value;
            }
        }
        #endregion

        #region Static Constructor
        static IntegerWithUnit()
        {
        }
        #endregion

        #region Constructor/Init
        public IntegerWithUnit()
        {
        }

        /// <summary>
        /// Assigns the field rather than the property, so the value is taken as already being in
        /// this unit.
        /// </summary>
        public IntegerWithUnit(int value, unitofmeasure unitofmeasure)
        {
            unitOfMeasure = unitofmeasure;
            Value = value;
        }
        #endregion

        #region Other Convertions

        public int As(unitofmeasure unitOfMeasure)
        {
            return Convert(unitOfMeasure);
        }

        /// <summary>
        /// The cast truncates toward zero. For example, 1500 MHz is 1.5 × 10^6 kHz, which becomes
        /// 1.5 GHz and then 1. Only KHz, MHz, GHz and THz are handled as sources.
        /// </summary>
        public virtual int Convert(unitofmeasure unitOfMeasure, double channel1Frequency = double.NaN, double gridSpacing=double.NaN)
        {
            // no conversion necessary
            if (this.unitOfMeasure == unitOfMeasure)
            {
                return Value;
            }
            var temp = double.NaN;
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
            }
            switch (unitOfMeasure)
            {
                case unitofmeasure.THz:
                    return (int) (temp / Math.Pow(10, 9));
                case unitofmeasure.GHz:
                    return (int) (temp / Math.Pow(10, 6));
                case unitofmeasure.MHz:
                    return (int) (temp / Math.Pow(10, 3));
                case unitofmeasure.Hz:
                    return (int) (temp * Math.Pow(10, 3));
                default:
                    return (int) temp;
            }
        }

        #endregion

        #endregion
    }
}
