namespace MinoTia.aFine.MainEditor
{
    /// <summary>
    /// a delegate for calling a callback hook function
    /// </summary>
    public delegate void VoidDelegate();

    /// <summary>
    /// a delegate for calling a callback hook function
    /// </summary>
    /// <param name="obj">callback argument</param>
    public delegate void VoidDelegateObject(object obj);
}
