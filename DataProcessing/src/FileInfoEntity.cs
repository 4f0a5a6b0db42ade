namespace DataProcessing
{
    /// <summary>
    /// The file record FileProcessing keeps; nothing reads its fields yet.
    /// </summary>
    public class FileInfoEntity
    {
    }
}
