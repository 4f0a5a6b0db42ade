/*
 * Reverses the first nLen bytes of a buffer in place, flipping the byte order of a value.
 */
namespace DataProcessing
{
    using System;
    
    using System.Windows;

    partial class FileProcessing
    {
        internal static void ChangeEndian(Byte[] pData, int nLen)
        {
            Byte byTemp = 0;
            // Stopping at the midpoint keeps each pair from swapping back; with nLen 3, bytes 0
            // and 2 swap and byte 1 stays put.
            for (int i = 0; i < (nLen / 2); i++)
            {
                byTemp = pData[i];
                pData[i] = pData[nLen - i - 1];
                pData[nLen - i - 1] = byTemp;
            }
        }
    }
}
