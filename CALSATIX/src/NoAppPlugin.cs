/*
 * A second host-facing plugin, built like CALSATIXPlugin. It fills its language list from the
 * noAppFixModule titles and tooltips and marks its panel with moduleType 1. Its ID is an instance
 * field that the constructor sets to the same value as CALSATIXPlugin.PlugID, so a call carrying
 * that ID passes the ID check in both classes. SetLang and UpdateDevInfo call the panel made by
 * Show, so Show must come first. SetMSG forwards messages to the dispatcher that was set last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using DataType;
using PriraVik;

namespace CALSATIX
{
    [Serializable]
    public class NoAppPlugin : MarshalByRefObject   //继承这个类来跨进程  插件类名字随便改
    {
        /// <summary>
        /// Each constructor overwrites this with the newly built instance.
        /// </summary>
        public static NoAppPlugin PluginInstance;

        //固件更新基本信息
        private string PlugID;//ID基本格式620e06ab-24dd-48d5-af53-5147e3939d11

        //语言信息
        private List<PriraVik.LangType> LangList;
        private LangType mCurrentLang;
        //设备信息
        DevInfo mDevInfo;
        //用于通信调用协议
        private MSGDispatchType mMSGDispatchType;

        /// <summary>
        /// Null until Show succeeds, and replaced by each Show.
        /// </summary>
        private HandyBabyUpdate mainFrom;
        /// <summary>
        /// <typecode1,<type2,ShowString>>
        /// type1 0表示按钮上面显示的字符串,1表示升级ui升级消息,2表示进度条信息
        /// </summary>
        LangString langString;

        public TaskbarItemInfo mTaskbarItemInfo;

        public NoAppPlugin()
        {            

            PlugID = ZALDANOCarModulesTypeID.CALSATIX;

            LangList = new List<LangType>();
            langString = new LangString();

            //插件支持的语言列表
            LangTypeMoudules type = new LangTypeMoudules();
            type = type.InitLangType(type);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            Dictionary<string, string> dic_tooltip = new Dictionary<string, string>();
            // A parse failure is swallowed. If the title parse throws, dic stays the empty map and
            // LangList ends up empty.
            try
            {
                dic = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(type.modulesInfo.noAppFixModule.titleName), dic);
                dic_tooltip = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(type.modulesInfo.noAppFixModule.tooltipStr), dic_tooltip);
            }
            catch (Exception)
            {

            }
            // Each title key must also exist in the tooltip map, since it is indexed directly.
            foreach (string key in dic.Keys)
            {
                LangList.Add(new LangType(key, dic[key], dic_tooltip[key]));
            }
           
            PluginInstance = this;
            
        }

        private byte[] LoadImg()
        {
            return null;
        }


        /// <summary>
        /// 固件更新插件自身的基本数据
        /// </summary>
        public ZALDANOPluginCheckData GetInfo()
        {
            // Reinitialised on each call. The result reports LangList, a fixed version, this
            // instance's PlugID and a null image.
            langString = langString.Init(); 

            return new ZALDANOPluginCheckData
            {
                Features = Encoding.UTF8.GetBytes("重置Wi-Fi模块;"),
                NameList = LangList,
                Version = "1.0.0.0",
                ID = PlugID,
                Img = LoadImg()
            };
        }

        //显示
        public void Show( string id, object ParentForm, ShowType show, LangType lang, DevInfo devInfo)
        {
            try
            {
                if (id != PlugID)
                    return;

                mCurrentLang = lang;

                // A parent that is not a Grid gives null here, so Clear throws and the catch
                // leaves the host area as it was.
                Grid vParentForm = ParentForm as Grid;
                vParentForm.Children.Clear();

                mainFrom = new HandyBabyUpdate();
                // Set after the panel is constructed and before it is added to the Grid.
                mainFrom.moduleType = 1;
                vParentForm.Children.Add(mainFrom);
            }
            catch (Exception e)
            {
            }

        }

        //设置语言
        public void SetLang(string id, LangType lang)
        {

            if (id != PlugID)
                return;

            mCurrentLang = lang;

            // Relies on mainFrom having been created by an earlier Show.
            mainFrom.setLang();

        }

        /// <summary>
        /// 更新设备信息
        /// </summary>
        public void UpdateDevInfo(string id, DevInfo devInfo)
        {

            if (id != PlugID)
                return;


            mDevInfo = devInfo;

            // Only the connected and lost states reach the panel; other states just update
            // the stored device info.
            switch (devInfo.connetType)
            {
                case DevStatusType.ConnectNormal:
                    // Passes the just-stored device info to the panel.
                    mainFrom.DevUpdaInfoRefresh(mDevInfo);
                    break;

                
                
                case DevStatusType.ConnectLost:
                   mainFrom.DevOffConnet();
                    break;
                
            }
        }

        /// <summary>
        /// 设置通信协议
        /// </summary>
        public void SetMSGDispather(string id, MSGDispatchType MSGDispatch)
        {

            if (id != PlugID)
                return;
            mMSGDispatchType = MSGDispatch;
        }

        /// <summary>
        /// 设置 接受的协议消息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool SetMSG(MSGType type, object msg)
        {
            try
            {
                
                // A missing dispatcher or dispatch_func skips the call but still returns true;
                // only an exception from the dispatch gives false.
                mMSGDispatchType?.dispatch_func?.Invoke( type,msg);
                return true;
            }
            catch (Exception e)
            {

               
            }
        
            return false;
        }

    }

}
