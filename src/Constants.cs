/*
 * Holds the speed of light in km/s for frequency–wavelength conversions.
 */
#region Using directives


#endregion

namespace torsalin
{
    public class Constants
    {
        public const double speedOfLight = 299792.458;

        public Constants()
        {
            
        }
    }
}
