namespace MinoTia.aFine.Utils
{
    /// <summary>
    /// FULL shows the print preview, LITE does not.
    /// </summary>
    public enum RuntimeMode
    {
        FULL,
        LITE
    }
}
