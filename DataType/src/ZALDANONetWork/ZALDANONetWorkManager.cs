using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using BranoVik;
using DataType;
using Log;
using PriraVik;
using ZALDANONetWork;

namespace DraleRix
{
    /// <summary>
    /// HTTP client of the vendor web service. The setting ServiceUrl, when set, sends every request
    /// to that base with the path and query of the URL the caller gives (absolute or relative).
    /// </summary>
    public class ZALDANONetWorkManager
    {
        /// <summary>
        /// Outcome of a request.
        /// </summary>
        public enum UpdateStatus
        {
            /// <summary>The server answered and the reply was read.</summary>
            SUCCESS,
            /// <summary>The server could not be reached or did not answer in time.</summary>
            INTERNT_ERROR,
            /// <summary>The server answered with an HTTP error status.</summary>
            ERROR_SERVER,
            /// <summary>The request could not be made.</summary>
            ERROR_REQUEST,
            /// <summary>A download was answered without a file; the entity's errorCode says why.</summary>
            NO_VERSION,
            /// <summary>The request was aborted.</summary>
            USER_CANCELL
        }

        public delegate void ZALDANONetWorkOperationFeedback(ZALDANOErrorCode type, string msg);

        /// <summary>
        /// Raised with the result of ReLoginZALDANO, and with DevNeedDisableErrorCode or
        /// DevDisableErrorCode when any reply carries one.
        /// </summary>
        public static event ZALDANONetWorkOperationFeedback mZALDANONetWorkOperationFeedback;

        private const string updateResultUrl = "/api/firmware/update/result";

        /// <summary>
        /// The URL a request goes to: the caller's URL, or its path and query on ServiceUrl.
        /// </summary>
        public static string GetRequestUrl(string url)
        {
            string serviceUrl = ZALDANOConfigurationManager.GetSettingString("ServiceUrl");
            if (string.IsNullOrEmpty(serviceUrl))
                return url;
            Uri uri;
            string pathAndQuery = Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Scheme.StartsWith("http") ? uri.PathAndQuery : url;
            return serviceUrl.TrimEnd('/') + "/" + pathAndQuery.TrimStart('/');
        }

        private static UpdateStatus Post(string url, string body, string contentType, string token, ref string response)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GetRequestUrl(url));
                request.Method = "POST";
                request.ContentType = contentType;
                request.Timeout = 30000;
                if (token != null)
                    request.Headers["token"] = token;
                byte[] data = Encoding.UTF8.GetBytes(body ?? "");
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(data, 0, data.Length);
                using (HttpWebResponse reply = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(reply.GetResponseStream(), Encoding.UTF8))
                    response = reader.ReadToEnd();
                ZALDANOBaseEntity entity = ZALDANOJsonManager.ParseJSON<ZALDANOBaseEntity>(response, null);
                if (entity != null && (entity.error_code == ZALDANOErrorCode.DevNeedDisableErrorCode || entity.error_code == ZALDANOErrorCode.DevDisableErrorCode))
                    mZALDANONetWorkOperationFeedback?.Invoke(entity.error_code, entity.error_msg);
                return UpdateStatus.SUCCESS;
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
                return GetStatus(ex);
            }
        }

        private static UpdateStatus GetStatus(Exception ex)
        {
            WebException we = ex as WebException;
            if (we == null)
                return UpdateStatus.ERROR_REQUEST;
            switch (we.Status)
            {
                case WebExceptionStatus.ProtocolError:
                    return UpdateStatus.ERROR_SERVER;
                case WebExceptionStatus.RequestCanceled:
                    return UpdateStatus.USER_CANCELL;
                default:
                    return UpdateStatus.INTERNT_ERROR;
            }
        }

        public UpdateStatus httpPost(string url, string body, ref string response)
        {
            return Post(url, body, "application/x-www-form-urlencoded", null, ref response);
        }

        public UpdateStatus httpPostForApi(string url, string json, ref string response)
        {
            return Post(url, json, "application/json", null, ref response);
        }

        public static UpdateStatus httpPostForApp(string url, string json, ref string response)
        {
            return Post(url, json, "application/json", null, ref response);
        }

        public UpdateStatus httpPostForToken(string url, string body, string token, ref string response)
        {
            return Post(url, body, "application/json", token ?? "", ref response);
        }

        /// <summary>
        /// Posts a download request; the reply carries the file with its length and MD5, or an
        /// errorCode that says why there is none.
        /// </summary>
        public static UpdateStatus httpDownload(string url, string json, ref DownloadEntity entity)
        {
            string response = null;
            UpdateStatus status = Post(url, json, "application/json", null, ref response);
            if (status != UpdateStatus.SUCCESS)
                return status;
            entity = ZALDANOJsonManager.ParseJSON<DownloadEntity>(response, entity);
            return entity != null && entity.errorCode == 0 && entity.fileData != null ? UpdateStatus.SUCCESS : UpdateStatus.NO_VERSION;
        }

        /// <summary>
        /// Downloads a file; progress and completed get an HTTPDownloadEntity as sender, error gets
        /// null. The body is read on a worker thread.
        /// </summary>
        public static void DownFileData(string url, EventHandler progress, EventHandler completed, EventHandler error, ref HttpWebRequest request, ref HttpWebResponse response)
        {
            try
            {
                request = (HttpWebRequest)WebRequest.Create(GetRequestUrl(url));
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
                error?.Invoke(null, EventArgs.Empty);
                return;
            }
            HttpWebResponse reply = response;
            new Thread(() =>
            {
                try
                {
                    HTTPDownloadEntity entity = new HTTPDownloadEntity();
                    entity.totalBytes = reply.ContentLength;
                    MemoryStream data = new MemoryStream();
                    using (Stream stream = reply.GetResponseStream())
                    {
                        byte[] buffer = new byte[4096];
                        int n;
                        while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            data.Write(buffer, 0, n);
                            entity.curentBytes += n;
                            progress?.Invoke(entity, EventArgs.Empty);
                        }
                    }
                    reply.Close();
                    entity.fileData = data.ToArray();
                    completed?.Invoke(entity, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    ZALDANOLog.WriteLog(ex);
                    error?.Invoke(null, EventArgs.Empty);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Downloads a file with WebClient; a failed or cancelled download goes to error instead
        /// of completed.
        /// </summary>
        public static void WebClientDownLoadForData(string url, DownloadProgressChangedEventHandler progress, DownloadDataCompletedEventHandler completed, EventHandler error)
        {
            try
            {
                WebClient client = new WebClient();
                client.DownloadProgressChanged += progress;
                client.DownloadDataCompleted += (sender, e) =>
                {
                    if (e.Error != null || e.Cancelled)
                        error?.Invoke(sender, e);
                    else
                        completed?.Invoke(sender, e);
                    client.Dispose();
                };
                client.DownloadDataAsync(new Uri(GetRequestUrl(url)));
            }
            catch (Exception ex)
            {
                ZALDANOLog.WriteLog(ex);
                error?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reports the result of a firmware update for a device.
        /// </summary>
        public void sendUpdateResult(int result, string devid, string devVersion)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("devVersion", devVersion);
            dic.Add("devid", devid);
            dic.Add("result", result);
            string response = "";
            httpPostForApi(updateResultUrl, ZALDANOJsonManager.SwitchToJSON(dic), ref response);
        }

        /// <summary>
        /// Logs in again with the stored account and keeps the new login. The result comes back
        /// through mZALDANONetWorkOperationFeedback: NORMAL_VERSION_NOVIP when logged in (the
        /// membership is not bought), InternetErrorCode with the server's message when refused,
        /// NoResultErrorCode when there is no answer.
        /// </summary>
        public static void ReLoginZALDANO(string user, string password)
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            info.Add("jmdphone", user);
            info.Add("jmdpass", AESUtil.GetMd5Hash(password).ToUpper());
            info.Add("jmdlangtype", LangStringBase.getLangue());
            string response = "";
            if (httpPostForApp(PriraVik.Net.GetUserLoginInfo, ZALDANOJsonManager.SwitchToJSON(info), ref response) != UpdateStatus.SUCCESS)
            {
                mZALDANONetWorkOperationFeedback?.Invoke(ZALDANOErrorCode.NoResultErrorCode, "");
                return;
            }
            ZALDANOUserEntity entity = ZALDANOJsonManager.ParseJSON<ZALDANOUserEntity>(response, null);
            if (entity == null || entity.status != 1 || entity.error_code != ZALDANOErrorCode.USER_LOGIN_REAL || entity.contentData == null)
            {
                mZALDANONetWorkOperationFeedback?.Invoke(ZALDANOErrorCode.InternetErrorCode, entity?.error_msg);
                return;
            }
            entity.username = AESUtil.AesEncrypt(user, MyStrings.aesStr);
            entity.password = AESUtil.AesEncrypt(password, MyStrings.aesStr);
            ZALDANOConfigurationManager.SetZALDANOUserEntity(entity);
            ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoUser, entity.username);
            ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoPassword, entity.password);
            ZALDANOConfigurationManager.UpdateSettingString(ZALDANOConfigurationManager.zaldanoToken, entity.contentData.jmdtoken);
            ZALDANOConfigurationManager.UpdateSettingString("UUID", entity.contentData.uuid);
            mZALDANONetWorkOperationFeedback?.Invoke(ZALDANOErrorCode.NORMAL_VERSION_NOVIP, "");
        }
    }

    /// <summary>
    /// A file downloaded by DownFileData, with its progress.
    /// </summary>
    public class HTTPDownloadEntity
    {
        public byte[] fileData;
        public long totalBytes;
        public long curentBytes;
    }
}
