/*
 * Two plain data classes with no behaviour. ObdEvnodor32AuthorEntity carries error_msg, error_code
 * and status next to an optional evnodor32Content. Both classes expose each value through a
 * get/set property over a private field. String fields start empty, int fields at 0 and
 * contentData at null, so an unfilled instance reads as empty rather than null everywhere except
 * contentData.
 */
namespace ObdModule
{
    /// <summary>
    /// Keeps its own copies of most content fields beside contentData. These are separate fields,
    /// so writing evnodor32ID here leaves contentData.evnodor32ID unchanged, and the reverse is
    /// also true.
    /// </summary>
    public class ObdEvnodor32AuthorEntity
    {
        private string _errorMsg = "";
        public string error_msg { get => _errorMsg; set => _errorMsg = value; }
        /// <summary>
        /// This is the only reference-typed field that starts null, so check contentData before
        /// reading through it.
        /// </summary>
        private evnodor32Content _contentData = null;
        public evnodor32Content contentData { get => _contentData; set => _contentData = value; }
        private int _errorCode = 0;
        public int error_code { get => _errorCode; set => _errorCode = value; }
        private int _status = 0;
        public int status { get => _status; set => _status = value; }

        private string _evnodor32ID = "";
        public string evnodor32ID { get => _evnodor32ID; set => _evnodor32ID = value; }

        private string _uuid = "";
        public string uuid { get => _uuid; set => _uuid = value; }

        private string _applyTime = "";
        public string applyTime { get => _applyTime; set => _applyTime = value; }

        private int _applyStates = 0;
        public int applyStates { get => _applyStates; set => _applyStates = value; }

        private string _licence = "";
        public string licence { get => _licence; set => _licence = value; }

        private string _fileUrl = "";
        public string fileUrl { get => _fileUrl; set => _fileUrl = value; }

        private string _obdID = "";
        public string obdID { get => _obdID; set => _obdID = value; }

        /// <summary>
        /// evnodor32Sn exists only on the outer class, while upDataFiles exists only on
        /// evnodor32Content.
        /// </summary>
        private string _evnodor32Sn = "";
        public string evnodor32Sn { get => _evnodor32Sn; set => _evnodor32Sn = value; }
    }

    public class evnodor32Content 
    {
        private string _evnodor32ID = "";
        public string evnodor32ID { get => _evnodor32ID; set => _evnodor32ID = value; }
        private string _uuid = "";
        public string uuid { get => _uuid; set => _uuid = value; }
        private string _applyTime = "";
        public string applyTime { get => _applyTime; set => _applyTime = value; }
        private int _applyStates = 0;
        public int applyStates { get => _applyStates; set => _applyStates = value; }
        private string _licence = "";
        public string licence { get => _licence; set => _licence = value; }
        private string _fileUrl = "";
        public string fileUrl { get => _fileUrl; set => _fileUrl = value; }
        private string _obdID = "";
        public string obdID { get => _obdID; set => _obdID = value; }
        private string _upDataFiles = "";
        public string upDataFiles { get => _upDataFiles; set => _upDataFiles = value; }
    }
}
