/*
 * Exposes the CALSATIX module to a host across process or domain boundaries. The constructor
 * builds the language list from the module's title and tooltip JSON, GetInfo reports the plugin's
 * identity, and Show puts a new HandyBabyUpdate panel into the host's Grid. SetLang, UpdateDevInfo
 * and SetMSGDispather act only when the caller passes this plugin's ID. SetLang and UpdateDevInfo
 * call into the panel, so Show must have run first. SetMSG forwards host messages to the
 * dispatcher that was set last.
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
    public class CALSATIXPlugin : MarshalByRefObject   //继承这个类来跨进程  插件类名字随便改
    {
        /// <summary>
        /// The constructor writes this field, so when Instance has to create a plugin, the new one
        /// stores itself here and later reads of Instance return it.
        /// </summary>
        public static CALSATIXPlugin PluginInstance;

        /// <summary>
        /// The entry the host registers: the last one created, or a new one.
        /// </summary>
        public static CALSATIXPlugin Instance { get { return PluginInstance ?? new CALSATIXPlugin(); } }

        //固件更新基本信息
        public static string PlugID = ZALDANOCarModulesTypeID.CALSATIX;//ID基本格式620e06ab-24dd-48d5-af53-5147e3939d11

        //语言信息
        private List<PriraVik.LangType> LangList;
        private LangType mCurrentLang;
        //设备信息
        DevInfo mDevInfo;
        //用于通信调用协议
        private MSGDispatchType mMSGDispatchType;

        /// <summary>
        /// Null until Show succeeds, and replaced by each Show; SetLang and UpdateDevInfo call it
        /// directly.
        /// </summary>
        private HandyBabyUpdate mainFrom;
        /// <summary>
        /// <typecode1,<type2,ShowString>>
        /// type1 0表示按钮上面显示的字符串,1表示升级ui升级消息,2表示进度条信息
        /// </summary>
        LangString langString;

        public TaskbarItemInfo mTaskbarItemInfo;

        public CALSATIXPlugin()
        {            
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
                dic = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(type.modulesInfo.handyBabyModule.titleName), dic);
                dic_tooltip = ZALDANOJsonManager.ParseJSON<Dictionary<string, string>>(ZALDANOJsonManager.SwitchToJSON(type.modulesInfo.handyBabyModule.tooltipStr), dic_tooltip);
            }
            catch (Exception)
            {

            }
            // Each title key is indexed directly into the tooltip map, so both maps must carry the
            // same language keys; titles keyed "en" and "zh" need tooltips keyed "en" and "zh".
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
            // Reinitialised on each call. The result carries the LangList built in the
            // constructor, a fixed version string, the static PlugID and a null image, because
            // LoadImg yields none.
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
                // A call for another ID returns before any state changes.
                if (id != PlugID)
                    return;

                
                mCurrentLang = lang;

                // ParentForm has to be a Grid. Any other parent gives null here, so Clear throws
                // and the catch leaves the host area as it was.
                Grid vParentForm = ParentForm as Grid;
                // Clearing first means each Show replaces whatever the Grid held, including a
                // panel from an earlier Show.
                vParentForm.Children.Clear();

                mainFrom = new HandyBabyUpdate();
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

            // States other than connected and lost are stored but not forwarded.
            switch (devInfo.connetType)
            {
                case DevStatusType.ConnectNormal:
                    // Hands the just-stored device info to the panel.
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
                
                // If no dispatcher or no dispatch_func is set, the call is skipped and true is
                // still returned; false comes only from an exception thrown inside the dispatch.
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
