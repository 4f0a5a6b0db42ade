using System.Collections.Generic;
using System.Linq;
using BranoVik;
using ObdModule;
using Xunit;

namespace Tests
{
    public class ObdTests
    {
        [Fact]
        public void ObdErrorMsg_NamesKnownAndUnknownStatus()
        {
            // Known code: its English table entry, the separator, then the status in hex.
            Assert.Equal("5770" + "5756" + "8001", ObdErrorMessage.ObdErrorMsg(new byte[] { 0x80, 0x01 }));
            // Unknown code: the table's generic entry.
            Assert.Equal("12306" + "5756" + "1234", ObdErrorMessage.ObdErrorMsg(new byte[] { 0x12, 0x34 }));
            // Too short to hold a status: the fallback text.
            Assert.Equal("3230" + "80", ObdErrorMessage.ObdErrorMsg(new byte[] { 0x80 }));
        }

        [Fact]
        public void NameComparer_MergesFileListsByName()
        {
            var local = new List<ListViewEntity> { new ListViewEntity { name = "A_05.1.2_3_4", fData = new byte[] { 1 } } };
            var server = new List<ListViewEntity> { new ListViewEntity { name = "A_05.1.2_3_4" }, new ListViewEntity { name = "B" } };
            var merged = local.Concat(server).Distinct(new NameComparer()).ToList();
            Assert.Equal(new[] { "A_05.1.2_3_4", "B" }, merged.Select(e => e.name));
            Assert.NotNull(merged[0].fData);
        }
    }
}
