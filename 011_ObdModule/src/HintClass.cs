namespace ObdModule
{
    /// <summary>
    /// Notice carried in the contentData of the OBD app-info reply.
    /// </summary>
    public class HintClass
    {
        public string hint1 { get; set; }
    }
}
