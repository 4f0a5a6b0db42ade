using System.Configuration;
using DataType;

namespace BranoVik
{
    /// <summary>
    /// Settings kept in the program's own config file (appSettings); a key is added when absent.
    /// </summary>
    public class ZALDANOConfigurationManager
    {
        /// <summary>
        /// The stored login (ZALDANOUserEntity as JSON).
        /// </summary>
        public const string zaldanoUserEntity = "zaldanoUserEntity";

        /// <summary>
        /// The account and password, AES-encrypted; LoginView writes them under these names.
        /// </summary>
        public const string zaldanoUser = "jmdphone";
        public const string zaldanoPassword = "jmdpass";

        /// <summary>
        /// The login token; LoginView writes it under this name.
        /// </summary>
        public const string zaldanoToken = "ZALDANO_Token";

        public const string zaldanoAdCRC = "zaldanoAdCRC";
        public const string zaldanoAdShowSetting = "zaldanoAdShowSetting";

        /// <summary>
        /// The value of a key, "" when unset.
        /// </summary>
        public static string GetSettingString(string key)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            KeyValueConfigurationElement element = config.AppSettings.Settings[key];
            return element?.Value ?? "";
        }

        public static void UpdateSettingString(string key, string value)
        {
            lock (typeof(ZALDANOConfigurationManager))
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (config.AppSettings.Settings[key] == null)
                    config.AppSettings.Settings.Add(key, value);
                else
                    config.AppSettings.Settings[key].Value = value;
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
        }

        public static void SetZALDANOUserEntity(ZALDANOUserEntity entity)
        {
            UpdateSettingString(zaldanoUserEntity, ZALDANOJsonManager.SwitchToJSON(entity));
        }

        /// <summary>
        /// Forgets the stored login; the argument is not used.
        /// </summary>
        public static void SetZALDANOUserEntityNull(object entity)
        {
            UpdateSettingString(zaldanoUserEntity, "");
        }
    }

    public class GetLoginInfoManager
    {
        /// <summary>
        /// The stored login, or null when nobody is logged in. The area names the caller; there is
        /// one login for all.
        /// </summary>
        public static ZALDANOUserEntity GetLoginInfo(string area)
        {
            string json = ZALDANOConfigurationManager.GetSettingString(ZALDANOConfigurationManager.zaldanoUserEntity);
            return json == "" ? null : ZALDANOJsonManager.ParseJSON<ZALDANOUserEntity>(json, null);
        }
    }
}
