namespace DataType
{
    /// <summary>
    /// Reply whose content is one string.
    /// </summary>
    public class ZALDANOBaseStringEntity : ZALDANOBaseEntity
    {
        public string contentData { set; get; }
    }
}
