/*
 * Tests a buffer for a 20-byte frame whose header is 0xE7 0x12 0xEE.
 */
namespace IxleMex
{
    class SerialCMDUtils
    {
        //设备二维码
        public static void getDevCode(byte[] buffer)
        {
            if(buffer.Length == 20 && buffer[0] == 0xE7 && buffer[1] == 0x12 && buffer[2] == 0xEE)
            {
            }
        }
    }
}
