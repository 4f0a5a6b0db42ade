/*
 * Turns an error response, given as raw bytes, into a text message. ObdErrorMsg picks one of two
 * lookup methods from the plugin's current language object. Each lookup method reads the first two
 * bytes as a big-endian code, maps it through a switch to a StringTable entry, and appends a
 * separator entry and a hex dump of the whole array. The class holds no state; its only shared
 * input is the static language object, read on each call. An exception thrown inside either lookup
 * method is swallowed, so the caller gets either the looked-up text or a fallback made of a table
 * prefix and the hex dump.
 */
using System;
using System.Linq;
using BranoVik;

namespace ObdModule
{
    /// <summary>
    /// Internal class with only static members and no fields, so callers use ObdErrorMsg directly
    /// without creating an instance.
    /// </summary>
    class ObdErrorMessage
    {
        /// <summary>
        /// Returns a message for the response bytes in data. The result is first built as a
        /// fallback, then replaced by a lookup method's result only if that method returns without
        /// throwing. Example: with data = {0x80}, the lookup reads data[1] and throws
        /// IndexOutOfRangeException; the empty catch drops it, and the fallback is returned.
        /// </summary>
        public static string ObdErrorMsg(byte[] data)
        {
            // Reads the plugin's static language object once into a local, so the null check and
            // the later getLangType call act on the same reference even if the field changes
            // meanwhile.
            LangString langstring = ZALDANOPlugin.langString;
            // Fallback message: a fixed table prefix followed by the hex dump of every byte in
            // data. It is computed before any lookup, so it is the result whenever a lookup
            // throws, for instance when data has fewer than two bytes.
            string msg = StringTable.Get(3230) + DataType.DataConversionUtils.byteToHexStr(data);
            if(langstring != null)
            {
                // Chooses the lookup by whether the language type contains table entry 3290: if it
                // does not, ErrorMsgEn is used, and if it does, ErrorMsg is used. This call sits
                // outside the try blocks, so an exception from getLangType or Contains reaches the
                // caller instead of producing the fallback.
                if(!langstring.getLangType().Contains(StringTable.Get(3290)))
                {
                    try
                    {
                        // msg is assigned only after ErrorMsgEn returns, so a throw from short
                        // input or from a table lookup leaves the fallback in place rather than a
                        // partly built string.
                        msg = ErrorMsgEn(data);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        // Same pattern as the other branch: on any exception, msg keeps the
                        // fallback built above.
                        msg = ErrorMsg(data);
                    }
                    catch
                    {

                    }
                }
            }
            else
            {
                try
                {
                    // With no language object set, ErrorMsgEn is the lookup used, the same as when
                    // the language type lacks entry 3290.
                    msg = ErrorMsgEn(data);
                }
                catch
                { }
            }
            // msg is now either a lookup result ending in the separator and hex dump, or the
            // fallback; both end with the same hex dump of data.
            return msg;
        }

        /// <summary>
        /// Maps the two-byte code at the start of data to a StringTable entry and returns it,
        /// followed by separator entry 5756 and the hex dump of all of data. ObdErrorMsg chooses it
        /// when the language type contains entry 3290. Requires data.Length &gt;= 2, because
        /// shorter input throws while building codeBytes and the caller catches that.
        /// </summary>
        private static string ErrorMsg(byte[] data)
        {
            // Placeholder only; every path through the switch, including default, assigns str
            // before it is used.
            string str = "";
            // Rebuilds the big-endian two-byte code as a little-endian Int32 for BitConverter,
            // which reads in machine byte order (little-endian on the x86 targets of .NET
            // Framework). Example: a response starting 0x80 0x01 gives codeBytes = {0x01, 0x80, 0, 0},
            // which reads as 0x8001. The two upper bytes are zero, so the value stays in 0x0000 to
            // 0xFFFF and is never negative. Only the first two bytes decide the code. Bytes after
            // them affect only the hex dump.
            byte[] codeBytes = { data[1], data[0], 0, 0 };
            // Case order has no effect on matching, and C# allows no fall-through, so each code
            // reaches exactly one assignment. A duplicate case value fails to compile, so a new
            // code needs a value not already listed. Both lookup methods list the same case
            // values; a code added to only one of them is reported by the other method's default
            // entry.
            switch (BitConverter.ToInt32(codeBytes, 0))
            {
                // Codes with first byte 0x80 and second byte 0x01 through 0x11, seventeen
                // consecutive values, each assigned its own table entry.
                case 0x8001:
                    str = StringTable.Get(3298);
                    break;
                case 0x8002:
                    str = StringTable.Get(3322);
                    break;
                case 0x8003:
                    str = StringTable.Get(3350);
                    break;
                case 0x8004:
                    str = StringTable.Get(3378);
                    break;
                case 0x8005:
                    str = StringTable.Get(3418);
                    break;
                case 0x8006:
                    str = StringTable.Get(3440);
                    break;
                case 0x8007:
                    str = StringTable.Get(3454);
                    break;
                case 0x8008:
                    str = StringTable.Get(3474);
                    break;
                case 0x8009:
                    str = StringTable.Get(3496);
                    break;
                case 0x800A:
                    str = StringTable.Get(3516);
                    break;
                case 0x800B:
                    str = StringTable.Get(3536);
                    break;
                case 0x800C:
                    str = StringTable.Get(3562);
                    break;
                case 0x800D:
                    str = StringTable.Get(3586);
                    break;
                case 0x800E:
                    str = StringTable.Get(3610);
                    break;
                case 0x800F:
                    str = StringTable.Get(3634);
                    break;
                case 0x8010:
                    str = StringTable.Get(3658);
                    break;
                case 0x8011:
                    str = StringTable.Get(3682);
                    break;
                // Three codes with first byte 0x90, 0x9001 to 0x9003; 0x9000 and 0x9004 and above
                // fall to default.
                case 0x9001:
                    str = StringTable.Get(3712);
                    break;
                case 0x9002:
                    str = StringTable.Get(3726);
                    break;
                case 0x9003:
                    str = StringTable.Get(3742);
                    break;
                // A single code, from bytes 0x7F 0x00; any other second byte after 0x7F goes to
                // default.
                case 0x7F00:
                    str = StringTable.Get(3756);
                    break;
                // Codes 0xA001 through 0xA011, seventeen values with first byte 0xA0; 0xA000 and
                // 0xA012 upward reach default.
                case 0xA001:
                    str = StringTable.Get(3776);
                    break;
                case 0xA002:
                    str = StringTable.Get(3792);
                    break;
                case 0xA003:
                    str = StringTable.Get(3812);
                    break;
                case 0xA004:
                    str = StringTable.Get(3828);
                    break;
                case 0xA005:
                    str = StringTable.Get(3852);
                    break;
                case 0xA006:
                    str = StringTable.Get(3868);
                    break;
                case 0xA007:
                    str = StringTable.Get(3884);
                    break;
                case 0xA008:
                    str = StringTable.Get(3922);
                    break;
                case 0xA009:
                    str = StringTable.Get(3948);
                    break;
                case 0xA00A:
                    str = StringTable.Get(3966);
                    break;
                case 0xA00B:
                    str = StringTable.Get(3990);
                    break;
                case 0xA00C:
                    str = StringTable.Get(4026);
                    break;
                case 0xA00D:
                    str = StringTable.Get(4044);
                    break;
                case 0xA00E:
                    str = StringTable.Get(4062);
                    break;
                case 0xA00F:
                    str = StringTable.Get(4084);
                    break;
                case 0xA010:
                    str = StringTable.Get(4100);
                    break;
                case 0xA011:
                    str = StringTable.Get(4114);
                    break;
                // Codes with first byte 0xB0 come in two runs: 0xB001 to 0xB014, then 0xB020 to
                // 0xB044. Values in the gap, 0xB015 to 0xB01F, have no case and return the default
                // entry. Example: data = {0xB0, 0x18} gives 0xB018, which matches nothing here.
                case 0xB001:
                    str = StringTable.Get(4134);
                    break;
                case 0xB002:
                    str = StringTable.Get(4182);
                    break;
                case 0xB003:
                    str = StringTable.Get(4206);
                    break;
                case 0xB004:
                    str = StringTable.Get(4226);
                    break;
                case 0xB005:
                    str = StringTable.Get(4254);
                    break;
                case 0xB006:
                    str = StringTable.Get(4272);
                    break;
                case 0xB007:
                    str = StringTable.Get(4296);
                    break;
                case 0xB008:
                    str = StringTable.Get(4316);
                    break;
                case 0xB009:
                    str = StringTable.Get(4334);
                    break;
                case 0xB00A:
                    str = StringTable.Get(4350);
                    break;
                case 0xB00B:
                    str = StringTable.Get(4366);
                    break;
                case 0xB00C:
                    str = StringTable.Get(4384);
                    break;
                case 0xB00D:
                    str = StringTable.Get(4410);
                    break;
                case 0xB00E:
                    str = StringTable.Get(4440);
                    break;
                case 0xB00F:
                    str = StringTable.Get(4472);
                    break;
                case 0xB010:
                    str = StringTable.Get(4504);
                    break;
                case 0xB011:
                    str = StringTable.Get(4528);
                    break;
                case 0xB012:
                    str = StringTable.Get(4552);
                    break;
                case 0xB013:
                    str = StringTable.Get(4572);
                    break;
                case 0xB014:
                    str = StringTable.Get(4588);
                    break;
                // The second run of 0xB0 codes starts here, with the second byte resuming at 0x20.
                case 0xB020:
                    str = StringTable.Get(4604);
                    break;
                case 0xB021:
                    str = StringTable.Get(4632);
                    break;
                case 0xB022:
                    str = StringTable.Get(4664);
                    break;
                case 0xB023:
                    str = StringTable.Get(4690);
                    break;
                case 0xB024:
                    str = StringTable.Get(4720);
                    break;
                case 0xB025:
                    str = StringTable.Get(4746);
                    break;
                case 0xB026:
                    str = StringTable.Get(4766);
                    break;
                case 0xB027:
                    str = StringTable.Get(4786);
                    break;
                case 0xB028:
                    str = StringTable.Get(4812);
                    break;
                case 0xB029:
                    str = StringTable.Get(4830);
                    break;
                case 0xB02A:
                    str = StringTable.Get(4862);
                    break;
                case 0xB02B:
                    str = StringTable.Get(4884);
                    break;
                case 0xB02C:
                    str = StringTable.Get(4906);
                    break;
                case 0xB02D:
                    str = StringTable.Get(4936);
                    break;
                case 0xB02E:
                    str = StringTable.Get(4952);
                    break;
                case 0xB02F:
                    str = StringTable.Get(4970);
                    break;
                case 0xB030:
                    str = StringTable.Get(4986);
                    break;
                case 0xB031:
                    str = StringTable.Get(5006);
                    break;
                case 0xB032:
                    str = StringTable.Get(5040);
                    break;
                case 0xB033:
                    str = StringTable.Get(5060);
                    break;
                case 0xB034:
                    str = StringTable.Get(5084);
                    break;
                case 0xB035:
                    str = StringTable.Get(5106);
                    break;
                case 0xB036:
                    str = StringTable.Get(5130);
                    break;
                case 0xB037:
                    str = StringTable.Get(5176);
                    break;
                case 0xB038:
                    str = StringTable.Get(5206);
                    break;
                case 0xB039:
                    str = StringTable.Get(5236);
                    break;
                case 0xB03A:
                    str = StringTable.Get(5272);
                    break;
                case 0xB03B:
                    str = StringTable.Get(5304);
                    break;
                case 0xB03C:
                    str = StringTable.Get(5338);
                    break;
                case 0xB03D:
                    str = StringTable.Get(5366);
                    break;
                case 0xB03E:
                    str = StringTable.Get(5462);
                    break;
                case 0xB03F:
                    str = StringTable.Get(5490);
                    break;
                case 0xB040:
                    str = StringTable.Get(5522);
                    break;
                case 0xB041:
                    str = StringTable.Get(5548);
                    break;
                case 0xB042:
                    str = StringTable.Get(5568);
                    break;
                case 0xB043:
                    str = StringTable.Get(5596);
                    break;
                case 0xB044:
                    str = StringTable.Get(4334);
                    break;
                // The one listed code below 0x7F00: bytes 0x05 0x31 give 0x0531. It sits between
                // 0xB044 and 0xB048 in the list, but its position has no effect on matching.
                case 0x0531:
                    str = StringTable.Get(5618);
                    break;
                // 0xB045 to 0xB047 have no case, so the 0xB0 codes continue only at 0xB048 and
                // 0xB049; anything from 0xB04A up goes to default.
                case 0xB048:
                    str = StringTable.Get(5652);
                    break;
                case 0xB049:
                    str = StringTable.Get(5698);
                    break;
                // Any code not listed returns entry 5744 instead of throwing, so unknown codes
                // still yield a message; the appended hex dump still shows the raw bytes, from
                // which the code can be read.
                default:
                    str = StringTable.Get(5744);
                    break;
            }
            // The result is the lookup text, then separator entry 5756, then the hex dump of the
            // entire array, not only the two code bytes. Worked example: data = {0xB0, 0x21, 0x00}
            // selects 0xB021 and entry 4632, and the dump covers all three bytes.
            return str + StringTable.Get(5756) + DataType.DataConversionUtils.byteToHexStr(data);
        }

        /// <summary>
        /// Uses the same decoding, case values and output format as ErrorMsg, but a second set of
        /// table entries. ObdErrorMsg uses it when no language object is set or when the language
        /// type lacks entry 3290. It shares separator entry 5756 with ErrorMsg, so both results
        /// have the same tail.
        /// </summary>
        private static string ErrorMsgEn(byte[] data)
        {
            string str = "";
            // Same byte reordering as in ErrorMsg, with the same need for at least two bytes; for
            // example, {0xA0, 0x0B} becomes {0x0B, 0xA0, 0, 0} and reads as 0xA00B.
            byte[] codeBytes = { data[1], data[0], 0, 0 };
            switch (BitConverter.ToInt32(codeBytes, 0))
            {
                // Each case here matches the case with the same value in ErrorMsg, and keeping
                // both lists in step keeps the two message sets covering the same codes.
                case 0x8001:
                    str = StringTable.Get(5770);
                    break;
                case 0x8002:
                    str = StringTable.Get(5838);
                    break;
                case 0x8003:
                    str = StringTable.Get(5878);
                    break;
                case 0x8004:
                    str = StringTable.Get(5920);
                    break;
                case 0x8005:
                    str = StringTable.Get(5982);
                    break;
                case 0x8006:
                    str = StringTable.Get(6032);
                    break;
                case 0x8007:
                    str = StringTable.Get(6076);
                    break;
                case 0x8008:
                    str = StringTable.Get(6114);
                    break;
                case 0x8009:
                    str = StringTable.Get(6168);
                    break;
                case 0x800A:
                    str = StringTable.Get(6202);
                    break;
                case 0x800B:
                    str = StringTable.Get(6238);
                    break;
                case 0x800C:
                    str = StringTable.Get(6288);
                    break;
                case 0x800D:
                    str = StringTable.Get(6330);
                    break;
                case 0x800E:
                    str = StringTable.Get(6388);
                    break;
                case 0x800F:
                    str = StringTable.Get(6428);
                    break;
                case 0x8010:
                    str = StringTable.Get(6466);
                    break;
                case 0x8011:
                    str = StringTable.Get(6506);
                    break;
                // 0x9001 to 0x9003 only; as in ErrorMsg, 0x9000 itself is not listed and goes to
                // default.
                case 0x9001:
                    str = StringTable.Get(6560);
                    break;
                case 0x9002:
                    str = StringTable.Get(6596);
                    break;
                case 0x9003:
                    str = StringTable.Get(6632);
                    break;
                case 0x7F00:
                    str = StringTable.Get(6664);
                    break;
                // The 0xA0 run, 0xA001 to 0xA011, the same range as in ErrorMsg.
                case 0xA001:
                    str = StringTable.Get(6714);
                    break;
                case 0xA002:
                    str = StringTable.Get(6762);
                    break;
                case 0xA003:
                    str = StringTable.Get(6808);
                    break;
                case 0xA004:
                    str = StringTable.Get(6854);
                    break;
                case 0xA005:
                    str = StringTable.Get(6902);
                    break;
                case 0xA006:
                    str = StringTable.Get(6948);
                    break;
                case 0xA007:
                    str = StringTable.Get(6988);
                    break;
                case 0xA008:
                    str = StringTable.Get(6988);
                    break;
                case 0xA009:
                    str = StringTable.Get(7050);
                    break;
                case 0xA00A:
                    str = StringTable.Get(7110);
                    break;
                case 0xA00B:
                    str = StringTable.Get(7194);
                    break;
                case 0xA00C:
                    str = StringTable.Get(7294);
                    break;
                case 0xA00D:
                    str = StringTable.Get(7334);
                    break;
                case 0xA00E:
                    str = StringTable.Get(7388);
                    break;
                case 0xA00F:
                    str = StringTable.Get(7452);
                    break;
                case 0xA010:
                    str = StringTable.Get(7490);
                    break;
                case 0xA011:
                    str = StringTable.Get(7536);
                    break;
                // First 0xB0 run, 0xB001 to 0xB014; the next listed value is 0xB020, so 0xB015 to
                // 0xB01F reach default here too.
                case 0xB001:
                    str = StringTable.Get(7590);
                    break;
                case 0xB002:
                    str = StringTable.Get(7736);
                    break;
                case 0xB003:
                    str = StringTable.Get(7780);
                    break;
                case 0xB004:
                    str = StringTable.Get(7848);
                    break;
                case 0xB005:
                    str = StringTable.Get(7898);
                    break;
                case 0xB006:
                    str = StringTable.Get(7936);
                    break;
                case 0xB007:
                    str = StringTable.Get(8016);
                    break;
                case 0xB008:
                    str = StringTable.Get(8074);
                    break;
                case 0xB009:
                    str = StringTable.Get(8118);
                    break;
                case 0xB00A:
                    str = StringTable.Get(8156);
                    break;
                case 0xB00B:
                    str = StringTable.Get(8194);
                    break;
                case 0xB00C:
                    str = StringTable.Get(8246);
                    break;
                case 0xB00D:
                    str = StringTable.Get(8300);
                    break;
                case 0xB00E:
                    str = StringTable.Get(8384);
                    break;
                case 0xB00F:
                    str = StringTable.Get(8452);
                    break;
                case 0xB010:
                    str = StringTable.Get(8518);
                    break;
                case 0xB011:
                    str = StringTable.Get(8568);
                    break;
                case 0xB012:
                    str = StringTable.Get(8624);
                    break;
                case 0xB013:
                    str = StringTable.Get(8686);
                    break;
                case 0xB014:
                    str = StringTable.Get(8726);
                    break;
                case 0xB020:
                    str = StringTable.Get(8764);
                    break;
                case 0xB021:
                    str = StringTable.Get(8858);
                    break;
                case 0xB022:
                    str = StringTable.Get(8936);
                    break;
                case 0xB023:
                    str = StringTable.Get(8986);
                    break;
                case 0xB024:
                    str = StringTable.Get(9056);
                    break;
                case 0xB025:
                    str = StringTable.Get(9184);
                    break;
                case 0xB026:
                    str = StringTable.Get(9242);
                    break;
                case 0xB027:
                    str = StringTable.Get(9318);
                    break;
                case 0xB028:
                    str = StringTable.Get(9370);
                    break;
                case 0xB029:
                    str = StringTable.Get(9444);
                    break;
                case 0xB02A:
                    str = StringTable.Get(9564);
                    break;
                case 0xB02B:
                    str = StringTable.Get(9668);
                    break;
                case 0xB02C:
                    str = StringTable.Get(9766);
                    break;
                case 0xB02D:
                    str = StringTable.Get(9888);
                    break;
                case 0xB02E:
                    str = StringTable.Get(9926);
                    break;
                case 0xB02F:
                    str = StringTable.Get(9974);
                    break;
                case 0xB030:
                    str = StringTable.Get(10014);
                    break;
                case 0xB031:
                    str = StringTable.Get(10084);
                    break;
                case 0xB032:
                    str = StringTable.Get(10156);
                    break;
                case 0xB033:
                    str = StringTable.Get(10200);
                    break;
                case 0xB034:
                    str = StringTable.Get(10266);
                    break;
                case 0xB035:
                    str = StringTable.Get(10352);
                    break;
                case 0xB036:
                    str = StringTable.Get(10434);
                    break;
                case 0xB037:
                    str = StringTable.Get(10574);
                    break;
                case 0xB038:
                    str = StringTable.Get(10640);
                    break;
                case 0xB039:
                    str = StringTable.Get(10702);
                    break;
                case 0xB03A:
                    str = StringTable.Get(10788);
                    break;
                case 0xB03B:
                    str = StringTable.Get(10888);
                    break;
                case 0xB03C:
                    str = StringTable.Get(10994);
                    break;
                case 0xB03D:
                    str = StringTable.Get(11116);
                    break;
                case 0xB03E:
                    str = StringTable.Get(11324);
                    break;
                case 0xB03F:
                    str = StringTable.Get(11420);
                    break;
                case 0xB040:
                    str = StringTable.Get(11504);
                    break;
                case 0xB041:
                    str = StringTable.Get(11564);
                    break;
                case 0xB042:
                    str = StringTable.Get(11644);
                    break;
                case 0xB043:
                    str = StringTable.Get(11726);
                    break;
                case 0xB044:
                    str = StringTable.Get(11810);
                    break;
                // Bytes 0x05 0x31, listed among the 0xB0 codes exactly as in ErrorMsg.
                case 0x0531:
                    str = StringTable.Get(11850);
                    break;
                // As in ErrorMsg, 0xB045 to 0xB047 are skipped, and the run ends at 0xB049.
                case 0xB048:
                    str = StringTable.Get(11956);
                    break;
                case 0xB049:
                    str = StringTable.Get(12138);
                    break;
                default:
                    // Unlisted codes return entry 12306 from this method's set, never an
                    // exception.
                    str = StringTable.Get(12306);
                    break;
            }
            // Same tail as ErrorMsg: separator 5756 and the hex dump of all bytes in data.
            return str + StringTable.Get(5756) + DataType.DataConversionUtils.byteToHexStr(data);
        }
    }
}
