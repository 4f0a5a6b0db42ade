/*
 * Three data-only classes nest in a chain: ObdFemRepairFileEntity holds ObjectContent through
 * contentData, and ObjectContent holds RepairFileEntity items in fileEntityList. Each value sits
 * behind a get/set property over a private field. Strings default to empty, ints to 0, and both
 * references to null.
 */
using System.Collections.Generic;


namespace ObdModule
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly, while the two classes it reaches
    /// are public.
    /// </summary>
    class ObdFemRepairFileEntity
    {
        private string _errorMsg = "";
        public string error_msg { get => _errorMsg; set => _errorMsg = value; }
        private ObjectContent _contentData = null;
        public ObjectContent contentData { get => _contentData; set => _contentData = value; }
        private int _errorCode = 0;
        public int error_code { get => _errorCode; set => _errorCode = value; }
        private int _status = 0;
        public int status { get => _status; set => _status = value; }
    }

    public class ObjectContent
    {
        /// <summary>
        /// Starts null rather than empty, so iterating it without a null check throws
        /// NullReferenceException when nothing has assigned it.
        /// </summary>
        private List<RepairFileEntity> _fileEntityList = null;
        public List<RepairFileEntity> fileEntityList { get => _fileEntityList; set => _fileEntityList = value; }
        private string _baseUrl = "";
        public string baseUrl { get => _baseUrl; set => _baseUrl = value; }
    }

    public class RepairFileEntity
    {
        private string _fileName = "";
        public string fileName { get => _fileName; set => _fileName = value; }
        /// <summary>
        /// md5 and crc16 are stored as plain strings and are not parsed or checked here.
        /// </summary>
        private string _md5 = "";
        public string md5 { get => _md5; set => _md5 = value; }
        private string _crc16 = "";
        public string crc16 { get => _crc16; set => _crc16 = value; }
        private string _fileUrl = "";
        public string fileUrl { get => _fileUrl; set => _fileUrl = value; }
    }
}
