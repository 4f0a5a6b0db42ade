/*
 * Checks a plug-in DLL by loading it into a temporary AppDomain and calling GetInfo on its
 * MSGDispatcher class through a ProxyObject created in that domain. It then unloads the domain,
 * which also unloads the assembly. LoadAssembly must run before Invoke, because Invoke returns
 * false while no assembly is loaded. Any failure yields null.
 */
using System;
using System.Reflection;
using PriraVik;
using Log;

namespace ModuleControler
{
    public class CheckModules : MarshalByRefObject
    {       
        public ZALDANOPluginCheckData GARTEVOCheckModules(String path)
        {
            ZALDANOPluginCheckData PluginCheckData = null;
			AppDomain domain=null;
            try
            {
				domain = AppDomain.CreateDomain("ModuleDomain");
				// The proxy lives in the new domain, so LoadAssembly and Invoke run there and not
				// in the caller's domain.
				ProxyObject proxy = (ProxyObject)domain.CreateInstanceFromAndUnwrap("ModuleControler.dll", "ModuleControler.ProxyObject");
				proxy.LoadAssembly(path);
				string fullClassName = MySettings.ModuleNameSpace + ".MSGDispatcher";
				object result = null;
				// Invoke's bool is ignored: on any failure result stays null, so this method
				// returns null.
				proxy.Invoke(fullClassName,"GetInfo", ref result);
				// The result crosses the domain boundary, so ZALDANOPluginCheckData must be
				// serializable or marshal-by-ref. Otherwise this yields null or throws, and the
				// plug-in is rejected.
				PluginCheckData = result as ZALDANOPluginCheckData;
            }
            catch (Exception)
            {
            }
			finally
			{
				// An exception from Unload is swallowed so that the result, or null, is still
				// returned.
				try
				{
					if(domain!=null)
						AppDomain.Unload(domain);
				}
				catch(Exception)
				{
				}
			}
            return PluginCheckData;
        }
    }

	public class ProxyObject : MarshalByRefObject  
    {  
        Assembly assembly;
		public void LoadAssembly(string path)  
        {  
			try
			{
				assembly = Assembly.LoadFile(path);
			}
			catch(Exception ex)
			{
				ZALDANOLog.WriteLog("LoadAssembly Exception:"+ex);
			}
        }  
  
        public bool Invoke(string fullClassName, string methodName, ref object result)  
        {  
            try
			{
				if (assembly == null)
				{
					return false;
				}
				Type type = assembly.GetType(fullClassName);
				if (type == null)
				{
					return false;
				}
				MethodInfo methodInfo = type.GetMethod(methodName);
				if (methodInfo == null)
				{
					return false;
				}
				object instance = Activator.CreateInstance(type);
				result = methodInfo.Invoke(instance, null);
                return true;
			}
			catch(Exception)
			{
			}
			return false;
        }  
    }
}
