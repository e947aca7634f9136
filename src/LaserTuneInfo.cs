/*
 * Orders laser tune settings by Channel first, then by FineTune when the channels are equal. For
 * example, (5, 10) > (4, 99) is true because the channel decides. Two settings with equal Channel
 * and FineTune make both > and < return false. The operators read the properties of both operands,
 * so a null operand throws.
 */
using System;

namespace torsalin
{
    public class LaserTuneInfo
    {
        public Int32 Channel { get; set; }
        public Int16 FineTune { get; set; }

        public static bool operator >(LaserTuneInfo laserTune1, LaserTuneInfo laserTune2)
        {
            if (laserTune1.Channel > laserTune2.Channel)
            {
                return true;
            }
            else if (laserTune1.Channel < laserTune2.Channel)
            {
                return false;
            }
            else
            {
                if (laserTune1.FineTune > laserTune2.FineTune)
                {
                    return true;
                }
                return false;
            }
        }

        public static bool operator <(LaserTuneInfo laserTune1, LaserTuneInfo laserTune2)
        {
            if (laserTune1.Channel < laserTune2.Channel)
            {
                return true;
            }
            else if (laserTune1.Channel > laserTune2.Channel)
            {
                return false;
            }
            else
            {
                if (laserTune1.FineTune < laserTune2.FineTune)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
