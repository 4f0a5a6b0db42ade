using System.Linq;

namespace IxleMex
{
    public static class HBIICommentCollecting
    {


        public static byte[] GetSN = new byte[] { 0xFF, 0x01 };
        public static byte[] Reboot = new byte[] { 0xFF, 0x0B };
        public static byte[] SoundSwitch = new byte[] { 0xFF, 0x05 };
        public static byte SoundSwitchOff = 0x00;
        public static byte SoundSwitchOn = 0x01;

        /// <summary>
        /// 数据擦除
        /// </summary>
        public static PriraVik.DataErrorCode.USBDataErrorCode DataWipeOut(byte[] data, ref byte[] outData)
        {
            // When the reply is 23 bytes or shorter, outData is the input as given and the result
            // stays USB_DATA_NULL.
            outData = data;
            PriraVik.DataErrorCode.USBDataErrorCode result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_NULL;
            if (data.Length > 23)
            {
                // The first 23 bytes are dropped and the checks below read the bytes that follow
                // them. For example, a 30-byte reply leaves 7 bytes, and data[0] is the original
                // byte 23.
                data = data.Skip(23).ToArray();
				
				 // A leading 0x60 or 0x20 returns USB_DATA_SUCCESS at once. In that case only, outData
				 // holds the trimmed bytes, not the whole reply.
				 if(data[0] == 0x60 || data[0] == 0x20)
				 {
					outData = data;			 
                    return PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_SUCCESS;					 
				 }
                // 0x7E marks an error reply, and the byte after it selects the error code. Codes
                // outside 0x01 to 0x08, or no byte after it, leave the result as USB_DATA_NULL.
                if (data[0] == 0x7E && data.Length > 1)
                {
                    switch (data[1])
                    {                       
                        case 0x01:
                            result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_01;
                            break;
                        case 0x02:
                            result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_02;
                            break;
                        case 0x03:
                            result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_03;
                            break;
                        case 0x04:
                            result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_04;
                            break;
						case 0x05:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_05;
							break;
						case 0x06:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_06;
							break;
						 case 0x07:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_07;
							break;
						case 0x08:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_08;
							break;
                    }
                }
                return result;
            }
            else
                return result;
        }
        #region 数据擦除回复
        /// <summary>
        /// 数据擦除回复
        /// </summary>
        public static PriraVik.DataErrorCode.USBDataErrorCode DataWipeOutResponse(byte[] data, ref byte[] outData)
        {
            // Decodes the same way as DataWipeOut. A reply of 23 bytes or fewer returns USB_DATA_NULL
            // with outData set to the input.
            outData = data;
            PriraVik.DataErrorCode.USBDataErrorCode result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_NULL;
            if (data.Length > 23)
            {
                // After the 23 leading bytes are skipped, index 0 is the status byte and index 1
                // is the error code.
                data = data.Skip(23).ToArray();
				
				 // 0x20 or 0x60 returns USB_DATA_SUCCESS with the trimmed bytes in outData. Every
				 // other path leaves outData as the full reply.
				 if(data[0] == 0x20 || data[0] == 0x60)
				 {
					outData = data;
                    return PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_SUCCESS;
				 }
				
                // 0x7E followed by an unlisted code, or by nothing, still returns USB_DATA_NULL.
                if (data[0] == 0x7E && data.Length > 1)
                {
                    switch (data[1])
                    {                       
                        case 0x01:
                            result =  PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_01;
                            break;
                        case 0x02:
                            result =  PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_02;
                            break;
                        case 0x03:
                            result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_03;
                            break;
                        case 0x04:
                            result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_04;
                            break;
						 case 0x05:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_05;
							break;
						case 0x06:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_06;
							break;
						 case 0x07:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_07;
							break;
						case 0x08:
							result = PriraVik.DataErrorCode.USBDataErrorCode.USB_DATA_PASSIVE_08;
							break;
                    }
                }
                return result;
            }
            else
                return result;
        }
        #endregion
    }
}
