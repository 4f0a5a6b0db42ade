/*
 * Chooses a language code and loads language-specific JSON resources for it. Init appends the code
 * from getLangType to a resource prefix, reads that string resource and hands it to
 * ZALDANOJsonManager.ParseJSON. When that resource is missing or parsing throws, it falls back to
 * the resource for pool entry 380. getLangType and the static getLangue read the LANGTYPE app
 * setting, or the installed UI culture when that setting is empty. setLangType and
 * setUpdateExeVersion write app settings back to the executable's config file. getProperties and
 * Read are separate helpers that build string dictionaries from an object's properties and from a
 * comma-separated file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace DataType
{
    public class LangStringBase
    {
        /**
         * @param t 任意类型数学对象
         * @Param : [t, path]
         * @Return: object
         * @description : 初始化Json 序列化 方法
         **/
        public object Init<T>(T t, string path)
        {
            // The resource name is the prefix followed by the code, so path "Menu" with code X
            // looks up the resource "MenuX"; any new language needs resources named this way.
            string langType = path + getLangType();
            T result = t;
            try
            {
                string json_str = Properties.Resources.ResourceManager.GetObject(langType) as string;
                // A missing resource gives null here, so the lookup falls back to the prefix plus
                // pool entry 380, the same code getLangType returns by default.
                if (json_str == null)
                {
                    json_str = Properties.Resources.ResourceManager.GetObject(path + LiteralPool.Get(380)) as string;
                }
                // t is passed to the parser as the default object, and if the parser yields null
                // the caller gets t back unchanged.
                result = ZALDANOJsonManager.ParseJSON<T>(json_str, t);
                if (result == null)
                {
                    return t;
                }
            }
            catch (Exception)
            {
                // Any failure in the first attempt, including one thrown by the parser, leads to a
                // retry with the pool-entry-380 resource; an exception from this retry is not
                // caught and reaches the caller.
                result = ZALDANOJsonManager.ParseJSON<T>(Properties.Resources.ResourceManager.GetObject(path + LiteralPool.Get(380)) as string, t);
            }

            return result;
        }

        /// <summary>
        /// Returns one code from a fixed set of eight pool entries (408, 380, 416, 424, 434, 450,
        /// 472, 488), with 380 as the result whenever nothing matches or anything throws.
        /// </summary>
        public string getLangType()
        {
            String langType = "";
            try
            {
                langType = ConfigurationManager.AppSettings["LANGTYPE"];
                // An absent or empty LANGTYPE setting means the language is detected from the
                // installed UI culture name instead of from configuration.
                if (langType == null || langType.Equals(""))
                {
                    String cultureName = CultureInfo.InstalledUICulture.Name;
                    // These tests use Contains on the culture name and stop at the first match, so
                    // branch order decides the result when a name holds more than one of the
                    // fragments.
                    if (cultureName.Contains(LiteralPool.Get(408)))
                    {
                        langType = LiteralPool.Get(408);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(380)))
                    {
                        langType = LiteralPool.Get(380);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(416)))
                    {
                        langType = LiteralPool.Get(416);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(424)))
                    {
                        langType = LiteralPool.Get(424);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(434)))
                    {
                        langType = LiteralPool.Get(434);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(442)))
                    {
                        // Here and for fragment 464 the returned code differs from the fragment
                        // tested; the returned entries 450 and 472 are the ones the
                        // configured-value branch below accepts, so both paths yield codes from
                        // the same set.
                        langType = LiteralPool.Get(450);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(464)))
                    {
                        langType = LiteralPool.Get(472);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(488)))
                    {
                        langType = LiteralPool.Get(488);
                    }
                    else
                    {
                        langType = LiteralPool.Get(380);
                    }
                }
                else
                {
                    // A configured value is kept only when it equals one of the eight codes
                    // exactly, since Equals is case-sensitive; any other value, such as a
                    // misspelling, becomes pool entry 380.
                    if (langType.Equals(LiteralPool.Get(408)))
                    {
                        langType = LiteralPool.Get(408);
                    }
                    else if (langType.Equals(LiteralPool.Get(380)))
                    {
                        langType = LiteralPool.Get(380);
                    }
                    else if (langType.Equals(LiteralPool.Get(416)))
                    {
                        langType = LiteralPool.Get(416);
                    }
                    else if (langType.Equals(LiteralPool.Get(424)))
                    {
                        langType = LiteralPool.Get(424);
                    }
                    else if (langType.Equals(LiteralPool.Get(434)))
                    {
                        langType = LiteralPool.Get(434);
                    }
                    else if (langType.Equals(LiteralPool.Get(450)))
                    {
                        langType = LiteralPool.Get(450);
                    }
                    else if (langType.Equals(LiteralPool.Get(472)))
                    {
                        langType = LiteralPool.Get(472);
                    }
                    else if (langType.Equals(LiteralPool.Get(488)))
                    {
                        langType = LiteralPool.Get(488);
                    }
                    else
                    {
                        langType = LiteralPool.Get(380);
                    }
                }
                // Keeps a null or empty code from reaching callers, since Init appends the result
                // straight onto resource names.
                if (langType == null || langType == "")
                    langType = LiteralPool.Get(380);
                return langType;
            }
            catch (Exception)
            {
                langType = LiteralPool.Get(380);
            }
            // Reached only after an exception, for example when reading the configuration fails,
            // and the caller still gets the default code.
            if (langType == null || langType == "")
                langType = LiteralPool.Get(380);
            return langType;
        }

        /// <summary>
        /// Makes the same decision as getLangType, step for step, but is static so it can be called
        /// without an instance.
        /// </summary>
        public static string getLangue()
        {
            String langType = "";
            try
            {
                langType = ConfigurationManager.AppSettings["LANGTYPE"];
                if (langType == null || langType.Equals(""))
                {
                    String cultureName = CultureInfo.InstalledUICulture.Name;
                    if (cultureName.Contains(LiteralPool.Get(408)))
                    {
                        langType = LiteralPool.Get(408);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(380)))
                    {
                        langType = LiteralPool.Get(380);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(416)))
                    {
                        langType = LiteralPool.Get(416);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(424)))
                    {
                        langType = LiteralPool.Get(424);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(434)))
                    {
                        langType = LiteralPool.Get(434);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(442)))
                    {
                        langType = LiteralPool.Get(450);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(464)))
                    {
                        langType = LiteralPool.Get(472);
                    }
                    else if (cultureName.Contains(LiteralPool.Get(488)))
                    {
                        langType = LiteralPool.Get(488);
                    }
                    else
                    {
                        langType = LiteralPool.Get(380);
                    }
                }
                else
                {
                    if (langType.Equals(LiteralPool.Get(408)))
                    {
                        langType = LiteralPool.Get(408);
                    }
                    else if (langType.Equals(LiteralPool.Get(380)))
                    {
                        langType = LiteralPool.Get(380);
                    }
                    else if (langType.Equals(LiteralPool.Get(416)))
                    {
                        langType = LiteralPool.Get(416);
                    }
                    else if (langType.Equals(LiteralPool.Get(424)))
                    {
                        langType = LiteralPool.Get(424);
                    }
                    else if (langType.Equals(LiteralPool.Get(434)))
                    {
                        langType = LiteralPool.Get(434);
                    }
                    else if (langType.Equals(LiteralPool.Get(450)))
                    {
                        langType = LiteralPool.Get(450);
                    }
                    else if (langType.Equals(LiteralPool.Get(472)))
                    {
                        langType = LiteralPool.Get(472);
                    }
                    else if (langType.Equals(LiteralPool.Get(488)))
                    {
                        langType = LiteralPool.Get(488);
                    }
                    else
                    {
                        langType = LiteralPool.Get(380);
                    }
                }
                if (langType == null || langType == "")
                    langType = LiteralPool.Get(380);
                return langType;
            }
            catch (Exception)
            {
                langType = LiteralPool.Get(380);
            }
            if (langType == null || langType == "")
                langType = LiteralPool.Get(380);
            return langType;
        }

        /// <summary>
        /// Writes the code into the LANGTYPE entry of the executable's config file; the entry must
        /// already exist, because a missing key makes the indexer return null and the Value
        /// assignment then throws.
        /// </summary>
        public void setLangType(string langType)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings["LANGTYPE"].Value = langType;
            config.Save();
            // Without this refresh, ConfigurationManager.AppSettings keeps serving its cached
            // copy, so later calls to getLangType would not see the saved value.
            ConfigurationManager.RefreshSection(LiteralPool.Get(498));
        }

        /// <summary>
        /// Returns null when the Version key is absent from the app settings.
        /// </summary>
        public String getUpdateExeVersion()
        {
            return ConfigurationManager.AppSettings["Version"];
        }

        /// <summary>
        /// Follows the same write, save and refresh order as setLangType for the Version key, which
        /// must also already exist.
        /// </summary>
        public void setUpdateExeVersion(string version)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings["Version"].Value = version;
            config.Save();
            ConfigurationManager.RefreshSection(LiteralPool.Get(498));
        }

        /// <summary>
        /// Collects public instance properties whose type is a value type or whose type name starts
        /// with pool entry 544, as name-to-string pairs; an int property Count holding 3 yields
        /// "Count" mapped to "3". Null values are skipped, and a null or property-less object gives
        /// an empty dictionary.
        /// </summary>
        public Dictionary<string, string> getProperties<T>(T t)
        {
            Dictionary<string, string> Attr = new Dictionary<string, string>();

            if (t == null)
            {
                return Attr;
            }

            PropertyInfo[] propertys = t.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            if (propertys.Length <= 0)
            {
                return Attr;
            }

            foreach (PropertyInfo pi in propertys)
            {
                string name = pi.Name;
                // GetValue with no index arguments throws for an indexer property, so objects
                // whose type declares an indexer cannot be passed here.
                object value = pi.GetValue(t, null);

                if (pi.PropertyType.IsValueType || pi.PropertyType.Name.StartsWith(LiteralPool.Get(544)))
                {
                    if (value != null)
                    {
                        Attr.Add(name, value.ToString());
                    }
                }
            }
            return Attr;
        }

        /// <summary>
        /// Parses a UTF-8 file of key,value lines into a dictionary; only the first two
        /// comma-separated fields count, so the line "a,b,c" gives key "a" with value "b".
        /// </summary>
        public Dictionary<string, string> Read(string path)
        {
            using (StreamReader objReader = new StreamReader(path, Encoding.UTF8))
            {
                string sLine;

                Dictionary<string, string> dic = new Dictionary<string, string>();

                while ((sLine = objReader.ReadLine()) != null)
                {
                    String[] parts = sLine.Split(',');
                    // A line without a comma throws IndexOutOfRangeException and a repeated key
                    // throws ArgumentException; on either the reader is closed all the same.
                    dic.Add(parts[0], parts[1]);
                }
                objReader.Close();
                return dic;
            }
        }
    }
}
