/*
 * Converts between uint, byte arrays and dotted IPv4 strings, and builds six-byte MAC arrays from
 * text. ToByteArray writes the least significant byte first, while ToUInt32 reads the first byte
 * as most significant. Passing ToByteArray output to ToUInt32 therefore reverses the byte order:
 * 0x01020304 becomes {04, 03, 02, 01}, which reads back as 0x04030201. IPAddressToUInt32 and
 * UInt32ToIPAddress are inverses, with the first octet held in the high byte.
 */
#region Using directives

using System;
using System.Globalization;

#endregion

namespace torsalin
{
    public class PelladorConvert
    {
        public static byte[] ToByteArray(uint inputNumber)
        {
            var convertedByteArray = new byte[4];
            convertedByteArray[3] = (byte)(0xFF & (inputNumber >> 24));
            convertedByteArray[2] = (byte)(0xFF & (inputNumber >> 16));
            convertedByteArray[1] = (byte)(0xFF & (inputNumber >>  8));
            convertedByteArray[0] = (byte)(0xFF & (inputNumber));
            
            return convertedByteArray;
        }

        /// <summary>
        /// Takes the low byte of each of the first six characters. The input is raw characters, not
        /// hex text, and a string shorter than six characters throws.
        /// </summary>
        public static byte[] MacToByteArray(string inputMac)
        {
            return new[]
                {
                    (byte)inputMac[0], (byte)inputMac[1], (byte)inputMac[2], (byte)inputMac[3], 
                    (byte) inputMac[4], (byte)inputMac[5]
                };
        }

        public static uint ToUInt32(byte[] value)
        {
            return ((Convert.ToUInt32(value[0]) << 24) + 
                    (Convert.ToUInt32(value[1]) << 16) + 
                    (Convert.ToUInt32(value[2]) << 8) +
                    (Convert.ToUInt32(value[3])));
        }

        public static uint IPAddressToUInt32(string value)
        {
            string[] tokens = value.Split('.');
            if (tokens.Length < 4)
            {
                return 0;
            }
            else
            {
                return ((Convert.ToUInt32(tokens[0])<<24) + 
                    (Convert.ToUInt32(tokens[1])<<16) + 
                    (Convert.ToUInt32(tokens[2])<<8) +
                    (Convert.ToUInt32(tokens[3])));
            }
        }

        /// <summary>
        /// Parses pairs of hex digits into a fixed six-byte array. A pair that fails to parse
        /// leaves 0. Input longer than twelve characters overruns the array, and an odd length
        /// makes Substring throw.
        /// </summary>
        public static byte[] HexStringToByteArray(string inputNumber)
        {
            var convertedByteArray = new byte[6];
            var i = 0;
            for (var index = 0; index < inputNumber.Length; index+=2)
            {
                var octet = inputNumber.Substring(index, 2);
                Byte.TryParse(octet, NumberStyles.AllowHexSpecifier, new CultureInfo("en-US"), out convertedByteArray[i++]);
            }
            return convertedByteArray;
        }

        public static string UInt32ToIPAddress(uint value)
        {
            return string.Format("{0:d}.{1:d}.{2:d}.{3:d}",
                                   0xFF & (value >> 24),
                                   0xFF & (value >> 16),
                                   0xFF & (value >> 8),
                                   0xFF & (value));
        }
    }
}
