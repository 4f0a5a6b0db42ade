namespace DataType
{
    /// <summary>
    /// Notice reply.
    /// </summary>
    public class NotityInfoEntity : ZALDANOBaseEntity
    {
        public NotityInfoContent contentData { get; set; }
    }

    /// <summary>
    /// Payload carried in contentData of the notice reply.
    /// </summary>
    public class NotityInfoContent
    {
        public string PCNotice { get; set; }
        public string PCNoticex { get; set; }
    }
}
