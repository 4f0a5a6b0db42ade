/*
 * Turns raw device bytes into identifiers made of decimal numbers joined by dashes. Each method
 * cuts a slice of bytes and reverses it. It then hex-encodes the slice with byteToHexStr, splits
 * the hex into 8-digit groups and converts each group with GetHexadecimalValue. Because of the
 * reversal, each 4-byte group reads as a little-endian unsigned value, and the groups come out in
 * their original byte order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataType
{
    public class GetDevNumberCode
    {
        public static string checkCode(byte[] devCode)
        {
            try
            {
                string result = "";//00000029-00000000-3983aa71
                // Skips a 3-byte prefix and keeps the next 12 bytes; a shorter array yields fewer
                // bytes, so a Substring below throws and the catch returns an empty string.
                var codeBytes = devCode.Skip(3).Take(12).ToArray();
                byte[] reversedCode = new byte[codeBytes.Length];
                for (int i = (codeBytes.Length - 1), j = 0; j < codeBytes.Length; i--, j++)
                {
                    reversedCode[j] = codeBytes[i];
                }
                result = byteToHexStr(reversedCode);
                var nounceValueData = result.Substring(16, 8);
                var receiverIdVaule = result.Substring(8, 8);
                var devIdVaule = result.Substring(0, 8);
                // For the slice 01 00 00 00 02 00 00 00 03 00 00 00 the hex is
                // 000000030000000200000001, so the result is 1-2-3.
                result = GetHexadecimalValue(nounceValueData) + "-" + GetHexadecimalValue(receiverIdVaule) + "-" + GetHexadecimalValue(devIdVaule);
                return result;
            }
            catch(Exception ex)
            {
                // Also reached on a null array, since Skip throws for it.
                return "";
            }
        }

        public static string checkCodeForII(byte[] devCode)
        {
            string result = "";//00000029-00000000-3983aa71
           
            // Uses the whole array, with no prefix skip and no catch: only its last 12 bytes reach
            // the three groups, and an array under 12 bytes makes Substring throw to the caller.
            var codeBytes = devCode;
            byte[] reversedCode = new byte[codeBytes.Length];
            for (int i = (codeBytes.Length - 1), j = 0; j < codeBytes.Length; i--, j++)
            {
                reversedCode[j] = codeBytes[i];
            }
            result = byteToHexStr(reversedCode);
            var nounceValueData = result.Substring(16, 8);
            var receiverIdVaule = result.Substring(8, 8);
            var devIdVaule = result.Substring(0, 8);
            result = GetHexadecimalValue(nounceValueData) + "-" + GetHexadecimalValue(receiverIdVaule) + "-" + GetHexadecimalValue(devIdVaule);
            return result;
        }

        /// <summary>
        /// Same steps as the byte[] overload but without a catch, so short or null input throws to
        /// the caller.
        /// </summary>
        public static string checkCode(List<byte> devCode)
        {
            string result = "";//00000029-00000000-3983aa71
            var codeBytes = devCode.Skip(3).Take(12).ToArray();
            byte[] reversedCode = new byte[codeBytes.Length];
            for (int i=(codeBytes.Length-1),j=0;j< codeBytes.Length;i--,j++)
            {
                reversedCode[j] = codeBytes[i];
            }
            result = byteToHexStr(reversedCode);
            var nounceValueData = result.Substring(16, 8);
            var receiverIdVaule = result.Substring(8, 8);
            var devIdVaule = result.Substring(0, 8);
            result = GetHexadecimalValue(nounceValueData) + "-" + GetHexadecimalValue(receiverIdVaule) + "-" + GetHexadecimalValue(devIdVaule);
            return result;
        }
        public static string byteToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // X2 gives two uppercase hex digits per byte; null input returns an empty
                    // string.
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }

        public static double GetHexadecimalValue(string hexString)
        {
            char[] chars = hexString.ToCharArray();
            double result = 0;
            try
            {
                for (int i = 0; i < chars.Length; i++)
                {
                    string digit = chars[i].ToString().ToUpper();
                    // Letters A to F in either case become their decimal text; a character that is
                    // not a hex digit, such as G, makes Convert.ToInt64 throw, and the catch
                    // returns 0.
                    switch (digit)
                    {
                        case "A":
                            digit = "10";
                            break;
                        case "B":
                            digit = "11";
                            break;
                        case "C":
                            digit = "12";
                            break;
                        case "D":
                            digit = "13";
                            break;
                        case "E":
                            digit = "14";
                            break;
                        case "F":
                            digit = "15";
                            break;
                        default:
                            break;
                    }
                    // Each digit is weighted by 16 to the power of its distance from the right
                    // end: 1A gives 1*16 + 10*1 = 26, and an empty string gives 0.
                    var placeValue = Math.Pow(16, chars.Length - i - 1);
                    result = result + Convert.ToInt64(digit) * Convert.ToInt64(placeValue);
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
            return result;
        }

        public static string GetOBDCode(byte[] devCode)
        {
            string result = "";//00000029-00000000-3983aa71
            // Skips 6 bytes and keeps 8, read as two little-endian groups printed in byte order,
            // such as 1-2; with no catch, null input or fewer than 14 bytes throws.
            var codeBytes = devCode.Skip(6).Take(8).ToArray();
            byte[] reversedCode = new byte[codeBytes.Length];
            for (int i = (codeBytes.Length - 1), j = 0; j < codeBytes.Length; i--, j++)
            {
                reversedCode[j] = codeBytes[i];
            }
            result = byteToHexStr(reversedCode);
            var nounceValueData = result.Substring(8, 8);
            var devIdVaule = result.Substring(0, 8);
            result  = GetHexadecimalValue(nounceValueData) + "-" + GetHexadecimalValue(devIdVaule);
            return result;
        }

    }
}
