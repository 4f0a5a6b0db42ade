/*
 * Wraps Newtonsoft.Json to turn text into objects and objects back into text. ParseJSON hands back
 * the caller's fallback value on null input or on failure. ParseJSONList hands back an empty list
 * on failure, and SwitchToJSON serializes with default settings.
 */
using Log;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DataType
{
    public class ZALDANOJsonManager
    {
        public static T ParseJSON<T>(String json_string, T t)
        {
            try
            {
                if (json_string == null)
                    return t;
                return JsonConvert.DeserializeObject<T>(json_string);
            }
            catch (Exception e)
            {
                if (e != null)
                {
                    if (e.Message != null)
                    {
                        // Only input with trailing text after a complete JSON value is retried;
                        // every other failure falls through to the fallback.
                        if (e.Message.Contains("Additional text encountered after finished reading JSON content:"))
                        {
                            try
                            {
                                Dictionary<string, object> mData = new Dictionary<string, object>();
                                // Only the first JSON value is read into the dictionary, so the
                                // trailing text is left out; an exception here is swallowed and t
                                // is returned.
                                mData = JsonSerializer.CreateDefault().Deserialize<Dictionary<string, object>>(new JsonTextReader(new StringReader(json_string)));//json_string为json
                                mData.Remove("Additional text encountered after finished reading JSON content:");
                                // Serializing the dictionary and deserializing it again builds T
                                // from just the first value, with the usual property mapping.
                                return JsonConvert.DeserializeObject<T>(SwitchToJSON(mData));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                return t;
            }
        }

        public static List<T> ParseJSONList<T>(String json_string)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<T>>(json_string);
            }
            catch (Exception e)
            {
                // Any exception becomes a new empty list, so a caller cannot tell bad input from
                // an empty array.
                return new List<T>();
            }
        }

        public static String SwitchToJSON(Object value)
        {

            return JsonConvert.SerializeObject(value);
        }
    }
}
