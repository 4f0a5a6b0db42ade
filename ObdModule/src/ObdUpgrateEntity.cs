/*
 * Three data-only classes nest in a chain: ObdUpgrateEntity holds ObdContent through contentData,
 * and ObdContent holds ObdFileEntity items in three separate lists named stm32, data and fpga.
 * Each value sits behind a get/set property with no validation, so any assigned value is kept as
 * given. Strings default to empty, numbers to 0, and references to null.
 */
using System.Collections.Generic;
using PriraVik;

namespace ObdModule
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly, unlike the public content classes
    /// it uses.
    /// </summary>
    class ObdUpgrateEntity
    {
        private ObdContent _contentData = null;
        public ObdContent contentData { get => _contentData; set => _contentData = value; }
        private string _errorMsg = "";
        public string error_msg { get => _errorMsg; set { _errorMsg = value; } }
        /// <summary>
        /// Has no initializer, so it starts at the default value of ZALDANOErrorCode. The other two
        /// response classes type error_code as int instead.
        /// </summary>
        private ZALDANOErrorCode _errorCode;
        public ZALDANOErrorCode error_code { get => _errorCode; set => _errorCode = value; }
        private int _status = 0;
        public int status { get => _status; set => _status = value; }
    }

    public class ObdContent
    {
        /// <summary>
        /// Declared as an int, not a bool, so nothing here limits it to 0 or 1.
        /// </summary>
        private int _isSkip = 0;
        public int isSkip { get => _isSkip; set => _isSkip = value; }
        private string _des = "";
        public string des { get => _des; set => _des = value; }
        private string _needEspVersion = "";
        public string needEspVersion { get => _needEspVersion; set => _needEspVersion = value; }
        private string _time = "";
        public string time { get => _time; set => _time = value; }
        private string _versionCode = "";
        public string versionCode { get => _versionCode; set => _versionCode = value; }
        /// <summary>
        /// All three file lists start null, not empty, so each needs its own null check before
        /// iteration.
        /// </summary>
        private List<ObdFileEntity> _stm32 = null;
        public List<ObdFileEntity> stm32 { get => _stm32; set => _stm32 = value; }
        private List<ObdFileEntity> _data = null;
        public List<ObdFileEntity> data { get => _data; set => _data = value; }
        private List<ObdFileEntity> _fpga = null;
        public List<ObdFileEntity> fpga { get => _fpga; set => _fpga = value; }
    }

    public class ObdFileEntity
    {
        private string _path = "";
        public string path { get => _path; set => _path = value; }
        private string _crc = "";
        public string crc { get => _crc; set => _crc = value; }
        /// <summary>
        /// startAddress is an int while length is a long, so a length above 2147483647 fits but an
        /// address of that size does not.
        /// </summary>
        private int _startAddress = 0;
        public int startAddress { get => _startAddress; set => _startAddress = value; }
        private long _length = 0;
        public long length { get => _length; set => _length = value; }
        private string _url = "";
        public string url { get => _url; set => _url = value; }
    }
}
