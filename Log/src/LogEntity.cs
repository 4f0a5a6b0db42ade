/*
 * Carries a log message together with a file name and file path.
 */
namespace Log
{
    public class LogEntity
    {
        public string fileName;
        public string msg;
        public string filePath;
    }
}
