/*
 * Provides a version helper whose method adds locally declared codes that are all set to zero, so
 * it returns 0 whatever bytes are passed.
 */
namespace DataType
{
    public class DevVersionUtils
    {
        /// <summary>
        /// 获取当前版本(4个字节)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static double GetDevTotalVersion(byte[] data)
        {
            double maigcCode = 0, modelCode = 0, slaveCode = 0, dataCode = 0, firareCode = 0;
            return firareCode + slaveCode + modelCode + dataCode;
        }

    }
}
