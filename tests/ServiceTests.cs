using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using BranoVik;
using DataType;
using DraleRix;
using PriraVik;
using Xunit;
using ZALDANONetWork;

namespace Tests
{
    /// <summary>
    /// Starts the stand-in web service (stubs/ServiceStub) on a free port and points the
    /// client's ServiceUrl setting at it.
    /// </summary>
    public class ServiceStubFixture : IDisposable
    {
        readonly Process process;

        public ServiceStubFixture()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped so the stub can bind
            // that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "stubs", "ServiceStub", "bin", "Debug", "ServiceStub.exe"));
            // Under Mono the exe runs through the mono host, with its path quoted ahead of the
            // port.
            bool mono = Type.GetType("Mono.Runtime") != null;
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port) { UseShellExecute = false, RedirectStandardOutput = true });
            // Waits for the stub's first output line as its ready signal, so the first request
            // does not reach a port nobody is listening on.
            process.StandardOutput.ReadLine();
            ZALDANOConfigurationManager.UpdateSettingString("ServiceUrl", "http://127.0.0.1:" + port + "/");
        }

        public void Dispose()
        {
            // Kill throws on a process that has already exited.
            if (!process.HasExited)
                process.Kill();
        }
    }

    /// <summary>
    /// One stub process serves every test of this class and keeps its state between them.
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceStubFixture>
    {
        ZALDANOErrorCode feedback;
        string feedbackMsg;

        /// <summary>
        /// The feedback event is static. Each test removes its handler in finally so later tests
        /// don't receive its calls.
        /// </summary>
        void OnFeedback(ZALDANOErrorCode type, string msg)
        {
            feedback = type;
            feedbackMsg = msg;
        }

        [Fact]
        public void ReLogin_WrongPasswordIsRefused_RightOneStoresTokenAndUser_AndTheTokenOpensPoints()
        {
            ZALDANONetWorkManager.mZALDANONetWorkOperationFeedback += OnFeedback;
            try
            {
                // Start logged out, with a UUID from another account, so the successful login must
                // replace it.
                ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoToken, "");
                ZALDANOConfigurationManager.UpdateSettingString("UUID", "previous-account");
                ZALDANOConfigurationManager.SetZALDANOUserEntityNull(null);

                // A refused login reports the server message through feedback and stores neither a
                // token nor login info.
                ZALDANONetWorkManager.ReLoginZALDANO("13800000000", "654321");
                Assert.Equal(ZALDANOErrorCode.InternetErrorCode, feedback);
                Assert.Equal("wrong password", feedbackMsg);
                Assert.Equal("", ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoToken));
                Assert.Null(GetLoginInfoManager.GetLoginInfo("jmdcarsoft"));

                ZALDANONetWorkManager.ReLoginZALDANO("13800000000", "123456");
                Assert.Equal(ZALDANOErrorCode.NORMAL_VERSION_NOVIP, feedback);
                string token = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoToken);
                Assert.Equal(32, token.Length);
                Assert.Equal("6f1c2a0d9b8e4c37a5d2e1f0b3c4d5e6", GetLoginInfoManager.GetLoginInfo("jmdcarsoft").contentData.uuid);
                Assert.Equal("6f1c2a0d9b8e4c37a5d2e1f0b3c4d5e6", ZALDANOConfigurationManager.GetSettingString("UUID"));
                // The user name is kept AES-encrypted with MyStrings.aesStr.
                Assert.Equal("13800000000", AESUtil.AesDecrypt(ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoUser), MyStrings.aesStr));

                string reply = "";
                Assert.Equal(ZALDANONetWorkManager.UpdateStatus.SUCCESS, new ZALDANONetWorkManager().httpPostForToken("https://api.example/api/points/simplete", "", token, ref reply));
                ZALDANOBaseStringEntity points = ZALDANOJsonManager.ParseJSON<ZALDANOBaseStringEntity>(reply, null);
                Assert.Equal(ZALDANOErrorCode.VictoryGet, points.error_code);
                Assert.Equal("120", points.contentData);
                // An unknown token still gets a reply. The error is in its error_code, and the
                // status is not checked.
                new ZALDANONetWorkManager().httpPostForToken("https://api.example/api/points/simplete", "", "stale", ref reply);
                Assert.Equal(ZALDANOErrorCode.USER_LOGIN_TOKEN_ERROR, ZALDANOJsonManager.ParseJSON<ZALDANOBaseStringEntity>(reply, null).error_code);
            }
            finally
            {
                ZALDANONetWorkManager.mZALDANONetWorkOperationFeedback -= OnFeedback;
            }
        }

        [Fact]
        public void DeviceLookup_RaisesTheDisableFeedback_ForTheDisabledDeviceOnly()
        {
            List<string> raised = new List<string>();
            string device = null;
            // The handler reads device when the event fires, so this relies on the feedback being
            // raised during httpPostForApi.
            ZALDANONetWorkManager.ZALDANONetWorkOperationFeedback handler = (type, msg) => raised.Add(device + " " + type);
            ZALDANONetWorkManager.mZALDANONetWorkOperationFeedback += handler;
            try
            {
                // A registered device, the disabled one of devices.txt, an unknown one.
                foreach (string id in new[] { "E712EE0102030405060708090A0B0C0D0E0F1011", "E712EE0D0D0D0D0D0D0D0D0D0D0D0D0D0D0D0D", "E712EE1111111111111111111111111111111111" })
                {
                    device = id;
                    string reply = "";
                    Assert.Equal(ZALDANONetWorkManager.UpdateStatus.SUCCESS, new ZALDANONetWorkManager().httpPostForApi(Net.GetDevCommentInfo, "{\"deviceInfo\":\"" + AESUtil.AesEncrypt(id, "YOUR_DEVICE_INFO_AES_KEY") + "\"}", ref reply));
                }
                // The registered device and the unknown one raise nothing.
                Assert.Equal(new[] { "E712EE0D0D0D0D0D0D0D0D0D0D0D0D0D0D0D0D DevDisableErrorCode" }, raised);
            }
            finally
            {
                ZALDANONetWorkManager.mZALDANONetWorkOperationFeedback -= handler;
            }
        }

        [Fact]
        public void FirmwareDownload_AnswersUnpaid_UntilTheTestPays_ThenLengthAndMd5Match()
        {
            ZALDANONetWorkManager nm = new ZALDANONetWorkManager();
            string latest = "";
            Assert.Equal(ZALDANONetWorkManager.UpdateStatus.SUCCESS, nm.httpPost("https://update.example/version/en/latest", "", ref latest));
            // The latest-version reply, with a uuid added, becomes the download request.
            Dictionary<string, object> request = ZALDANOJsonManager.ParseJSON(latest, new Dictionary<string, object>());
            request["uuid"] = "test-device";

            DownloadEntity entity = new DownloadEntity();
            // Unpaid gives NO_VERSION, error code 403 and no file data.
            Assert.Equal(ZALDANONetWorkManager.UpdateStatus.NO_VERSION, ZALDANONetWorkManager.httpDownload("https://update.example/download", ZALDANOJsonManager.SwitchToJSON(request), ref entity));
            Assert.Equal(403, entity.errorCode);
            Assert.Null(entity.fileData);

            string reply = "";
            // The paid mark stays in the stub for the rest of the class, so the unpaid check must
            // come before it.
            nm.httpPostForApi("/test/paid", "{\"uuid\":\"test-device\"}", ref reply);
            Assert.Equal(ZALDANONetWorkManager.UpdateStatus.SUCCESS, ZALDANONetWorkManager.httpDownload("https://update.example/download", ZALDANOJsonManager.SwitchToJSON(request), ref entity));
            Assert.Equal(0, entity.errorCode);
            Assert.Equal(entity.fileLeng, entity.fileData.Length);
            // BitConverter gives upper-case hex joined by dashes. With the dashes removed it must
            // match fileMD5 exactly, case included.
            Assert.Equal(entity.fileMD5, BitConverter.ToString(MD5.Create().ComputeHash(entity.fileData)).Replace("-", ""));
        }

        [Fact]
        public void Settings_KeepAValueInTheConfigFile_AndGiveEmptyForAnUnsetKey()
        {
            ZALDANOConfigurationManager.UpdateSettingString("SYSTEM_KEY", "k1");
            // The second write replaces the first.
            ZALDANOConfigurationManager.UpdateSettingString("SYSTEM_KEY", "k2");

            // Reading the config file from disk shows the value was saved, not just held in
            // memory.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            Assert.Contains("key=\"SYSTEM_KEY\" value=\"k2\"", File.ReadAllText(config.FilePath));
            Assert.Equal("k2", ZALDANOConfigurationManager.GetSettingString("SYSTEM_KEY"));
            // An unset key gives an empty string, not null.
            Assert.Equal("", ZALDANOConfigurationManager.GetSettingString("never-set"));
        }
    }
}
