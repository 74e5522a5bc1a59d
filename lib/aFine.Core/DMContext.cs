namespace MinoTia.DocumentManagement
{
    /// <summary>
    /// The context a document is edited in: the patient it belongs to.
    /// </summary>
    public class DMContext
    {
        public RecordTarget RecordTarget { get; set; }
    }
}
