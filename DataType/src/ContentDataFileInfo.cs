namespace DataType
{
    /// <summary>
    /// The firmware data of DevUpdateInfoEntity; nothing reads its fields.
    /// </summary>
    public class ContentDataFileInfo
    {
    }
}
