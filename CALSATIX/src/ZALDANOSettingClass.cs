/*
 * Generic response envelope holding an error message and code, a status, and a payload of type T.
 */
using PriraVik;
using BranoVik;
using Log;

namespace CALSATIX
{
    public class ZALDANOSettingClass<T>
    {
        public string error_msg { get; set; }
        public T contentData { get; set; }
        public int error_code { get; set; }
        public int status { get; set; }
    }
}
