/*
 * Loads module and language data from the langTypeModules resource and moves property values
 * between objects and dictionaries by reflection. InitLangType parses the resource into a type the
 * caller chooses. getPropertiesForObj flattens an object's public properties into a dictionary,
 * and DicTrunToEntity builds a new instance from such a dictionary by matching names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataType.Properties;

namespace DataType
{
    public class LangTypeMoudules
    {
        public ModudlesLangType modudlesLangType { get; set; }
        public ModulesInfo modulesInfo { get; set; }

        /**
        * @param t 需要打印的任意对象
        * @return Dictionary
        * @description : 将任意对象中的属性和值放入Dic中
        **/
        public Dictionary<string, object> getPropertiesForObj<T>(T t)
        {
            Dictionary<string, object> Attr = new Dictionary<string, object>();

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
                object value = pi.GetValue(t, null);

                // Null-valued properties are left out, so a round trip through DicTrunToEntity
                // leaves them at the new instance's default values.
                if (value != null)
                {
                    Attr.Add(name, value);
                }
            }
            return Attr;
        }

        /**
        * @param t 解析失败时返回的默认对象
        * @return T
        * @description : 读取资源中的语言类型模块Json并解析为相应的实体类
        **/
        public T InitLangType<T>(T t)
        {
            T result = t;
            try
            {
                // Every exception is swallowed, and the passed default t is then returned as the
                // result.
                result = ZALDANOJsonManager.ParseJSON<T>(Resources.langTypeModules, t);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /**
        * @param dic 属性名与值的字典
        * @return T
        * @description : 将Dic中的值赋给新建实体类的同名属性
        **/
        public T DicTrunToEntity<T>(Dictionary<string, object> dic)
        {
            // T needs a public parameterless constructor; properties are matched by exact name,
            // and SetValue throws when a stored value cannot be assigned to the property's type.
            T returnObj = (T)Activator.CreateInstance(typeof(T));
            PropertyInfo[] properties = returnObj.GetType().GetProperties();
            if (properties.Length > 0 && dic.Count() > 0)
            {
                for (int i = 0; i < properties.Length; ++i)
                {
                    if (dic.ContainsKey(properties[i].Name))
                    {
                        properties[i].SetValue(returnObj, dic[properties[i].Name], null);
                    }
                }
            }
            return returnObj;
        }
    }
}
