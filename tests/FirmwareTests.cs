using System.Collections.Generic;
using System.Linq;
using System.Text;
using BranoVik;
using CALSATIX;
using UsbHid;
using Xunit;

namespace Tests
{
    public class FirmwareTests
    {
        static readonly byte[] Sn = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();

        /// <summary>
        /// Frame bytes 1 and 2 hold the whole frame length, big-endian. The payload follows a
        /// 27-byte header and leaves 2 trailing bytes, so a 980-byte chunk plus its 6-byte head
        /// gives n = 1015.
        /// </summary>
        static byte[] Payload(byte[] frame)
        {
            int n = frame[1] << 8 | frame[2];
            return frame.Skip(27).Take(n - 29).ToArray();
        }

        [Fact]
        public void FlashImage_FramesEachChunkWithItsAddress_AndEndsWithTheCheckBlockTheUpdateReads()
        {
            // The 2000 bytes split as 980, 980 and 40. The i * 7 pattern keeps neighbouring chunks
            // different, so a chunk taken from the wrong place fails the comparison.
            byte[] data = Enumerable.Range(0, 2000).Select(i => (byte)(i * 7)).ToArray();
            byte[] image = JMDSerializeFileManager.StartSerializeFile(new ListViewEntity
            {
                curentFlashType = new byte[] { 0xFF, (byte)CommandType.StartWriteData, 0x01 },
                devSN = Sn,
                fData = data,
                address = "00010000"
            });

            // Frames of 980, 980 and 40 data bytes, each zero padded to a 1024-byte page (what the
            // update sends page by page), then the 48-byte check block.
            int framed = image.Length - 48, p = 0;
            Assert.Equal(3 * 1024, framed);
            for (int i = 0; i < 3; i++)
            {
                byte[] frame = image.Skip(p).ToArray();
                // Bytes 24 to 26 of every frame repeat curentFlashType.
                Assert.Equal(new byte[] { 0xFF, 0x24, 0x01 }, frame.Skip(24).Take(3));
                // Each address moves on by the data already sent: 0x10000, then 0x103D4, then
                // 0x107A8.
                int len = i < 2 ? 980 : 40, addr = 0x10000 + i * 980;
                // Four address bytes, then two length bytes, both big-endian.
                byte[] head = { (byte)(addr >> 24), (byte)(addr >> 16), (byte)(addr >> 8), (byte)addr, (byte)(len >> 8), (byte)len };
                Assert.Equal(head.Concat(data.Skip(i * 980).Take(len)), Payload(frame));
                // Skipping zeros stops at the next frame's first byte, so this relies on that byte
                // never being zero.
                for (p += frame[1] << 8 | frame[2]; p < framed && image[p] == 0; p++) { }
            }
            // The last page's padding must end exactly where the check block starts.
            Assert.Equal(framed, p);

            // What HandyBabyIIUpdate checks on a downloaded image, and the fields it sends on.
            byte[] info = image.Skip(framed).ToArray();
            Assert.Equal(UsbCommandData.CRC16_calc(info.Take(46).ToArray()), info.Skip(46));
            Assert.Equal(new byte[] { 0x04, 0x00 }, info.Skip(10).Take(2));
            Assert.Equal(1, info[33]);
            // This CRC covers the padded pages. The one at offset 44 covers only the raw data.
            Assert.Equal(UsbCommandData.CRC16_calc(image.Take(framed).ToArray()), info.Skip(34).Take(2));
            // Start address 0x00010000 and data length 0x07D0 = 2000, both big-endian.
            Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 0, 0x07, 0xD0 }, info.Skip(36).Take(8));
            Assert.Equal(UsbCommandData.CRC16_calc(data), info.Skip(44).Take(2));
        }

        [Fact]
        public void FpgaImage_Sends512ByteBlocksWithoutAddressOrLength()
        {
            byte[] data = Enumerable.Range(0, 600).Select(i => (byte)i).ToArray();
            byte[] image = JMDSerializeFileManager.StartSerializeFile(new ListViewEntity
            {
                curentFlashType = new byte[] { 0xFF, (byte)CommandType.StartWriteFPGA, 0x01 },
                devSN = Sn,
                fData = data,
                address = "00000000"
            });

            // FPGA blocks carry 512 data bytes with no address or length head, so 600 bytes give
            // 512 and then 88.
            Assert.Equal(data.Take(512), Payload(image));
            int next = image[1] << 8 | image[2];
            while (image[next] == 0) next++;
            Assert.Equal(data.Skip(512), Payload(image.Skip(next).ToArray()));
        }

        [Fact]
        public void UpdateFiles_GoInTheOrderOfTheirSortField()
        {
            List<UpdateContent> files = new[] { 3, 1, 2, 1 }.Select((s, i) => new UpdateContent { sort = s, version = "v" + i }).ToList();

            // OrderBy uses UpdateContent's own comparison, which goes by sort. It is stable, so
            // the two sort 1 entries stay in list order, v1 then v3.
            Assert.Equal(new[] { "v1", "v3", "v2", "v0" }, files.OrderBy(c => c).Select(c => c.version));
        }

        [Fact]
        public void XorKey_TakesOneBitOfEachSeedByte_FromTheTableByte11Picks()
        {
            byte[] seed = { 0x7E, 0x08, 0x04, 0x02, 0x01, 0x20, 0x80, 0x80, 0x20, 0x40, 0x10, 0x00 };
            Assert.Equal(0xFF, SerialPortDataCmdUtil.getXorData(seed));
            // Only byte 11 changes here, and the key changes with it, so byte 11 chooses which
            // bits are read.
            seed[11] = 0x80;
            Assert.Equal(0xA0, SerialPortDataCmdUtil.getXorData(seed));
            Assert.Equal(0x7E, SerialPortDataCmdUtil.getRadData(12)[0]);
        }

        [Fact]
        public void DataPackets_MaskTheBlockNumberAndItsComplementWithTheKey()
        {
            const byte key = 0x5A;
            byte[] page = SerialPortDataCmdUtil.getFileDataForPage(0, 1, key, new byte[1024]);
            byte[] last = SerialPortDataCmdUtil.getLastDataPage(1, key, new byte[1024]);

            // Byte 1 is the block number and byte 2 its complement (0xFF - 1 = 0xFE), both XORed
            // with the key.
            Assert.Equal(new byte[] { 1, 0xFE }, new[] { (byte)(page[1] ^ key), (byte)(page[2] ^ key) });
            Assert.Equal(new byte[] { 1, 0xFE }, new[] { (byte)(last[1] ^ key), (byte)(last[2] ^ key) });
        }

        [Fact]
        public void HeaderFrame_PadsWithZerosUpTo130_AndEndsInTheTrailer()
        {
            const byte key = 0x5A;
            // The whole frame is masked with the key, and XORing again gives the plain bytes.
            byte[] frame = SerialPortDataCmdUtil.firstPageData(key, Encoding.ASCII.GetBytes("TEST.hex"), 140000)
                .Select(b => (byte)(b ^ key)).ToArray();

            // The size is written as six ASCII decimal digits at offset 12.
            Assert.Equal(Encoding.ASCII.GetBytes("140000"), frame.Skip(12).Take(6));
            // Bytes 18 to 130 are zero, 113 bytes in all.
            Assert.All(frame.Skip(18).Take(131 - 18), b => Assert.Equal(0, b));
            Assert.Equal(new byte[] { 0x75, 0x2D }, frame.Skip(131));
        }

        [Fact]
        public void FlashCheck_WithNothingToCheck_EndsWithoutSending()
        {
            // The test passes when StartCheck returns. An empty list, and a list holding only an
            // SD entry, leave nothing to check.
            new JMDFlashCheck().StartCheck(new List<UpdateContent>());
            new JMDFlashCheck().StartCheck(new List<UpdateContent> { new UpdateContent { type = UpdateType.UpdateType_SD } });
        }
    }
}
