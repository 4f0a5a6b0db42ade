using DataType;
using NorviVo;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        [Fact]
        public void ParseJSON_ReadsGoodInput_KeepsTOnNull_AndDropsTrailingText()
        {
            ZALDANOBaseEntity t = new ZALDANOBaseEntity();

            Assert.Equal(1, ZALDANOJsonManager.ParseJSON("{\"status\":1,\"error_msg\":\"ok\"}", t).status);
            // Both null and unparseable input give back the very instance passed as the default,
            // not a new object.
            Assert.Same(t, ZALDANOJsonManager.ParseJSON<ZALDANOBaseEntity>(null, t));
            Assert.Same(t, ZALDANOJsonManager.ParseJSON("not json", t));

            // Text after a complete JSON object is ignored, so the fields before it still parse.
            ZALDANOBaseEntity trailing = ZALDANOJsonManager.ParseJSON("{\"status\":2,\"error_msg\":\"ok\"} <html>", t);
            Assert.Equal(2, trailing.status);
            Assert.Equal("ok", trailing.error_msg);
        }

        [Fact]
        public void CheckCode_TurnsTheSerialIdentFrameIntoThreeNumbers()
        {
            byte[] frame = { 0xE7, 0x12, 0xEE, 0x29, 0, 0, 0, 0, 0, 0, 0, 0x71, 0xAA, 0x83, 0x39, 1, 2, 3, 0xFF, 0 };

            Assert.Equal("41-0-964930161", GetDevNumberCode.checkCode(frame));
            // A frame that is only the three-byte header gives an empty string.
            Assert.Equal("", GetDevNumberCode.checkCode(new byte[] { 0xE7, 0x12, 0xEE }));
        }

        [Fact]
        public void InitLangType_ReadsLanguagesAndModuleTitlesFromTheResource()
        {
            LangTypeMoudules modules = new LangTypeMoudules();
            modules = modules.InitLangType(modules);

            Assert.Equal("English", modules.modudlesLangType.EnglishText);
            Assert.Equal("WG Upgrade", modules.modulesInfo.wgMoudlue.titleName.EnglishText);
            Assert.NotNull(modules.modulesInfo.dnaRepairMoudlue.tooltipStr.ChineseText);
        }

        [Fact]
        public void GetLangType_KeepsAConfiguredKnownCode()
        {
            // App.config sets LANGTYPE to 416, one of the codes LiteralPool's stand-in gives.
            Assert.Equal("416", new LangStringBase().getLangType());
            Assert.Equal("416", LangStringBase.getLangue());
        }

        /// <summary>
        /// Valid here means at least six characters, a letter first, and only letters and digits.
        /// </summary>
        [Theory]
        [InlineData("abc123", true)]
        [InlineData("abc12", false)]
        [InlineData("1abcdef", false)]
        [InlineData("abc_123", false)]
        public void UserAccountV_ChecksLengthFirstLetterAndCharacters(string account, bool valid)
        {
            string msg;
            Assert.Equal(valid, RegisterEntity.UserAccountV(account, out msg));
            // msg is empty exactly when the account is valid.
            Assert.Equal(valid, msg == "");
        }

        [Theory]
        [InlineData("user.name@mail.example.com", true)]
        [InlineData("user.mail.example.com", false)]
        public void EmailV_ChecksTheAddress(string email, bool valid)
        {
            string msg;
            Assert.Equal(valid, RegisterEntity.EmailV(email, out msg));
        }
    }
}
