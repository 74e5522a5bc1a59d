namespace MinoTia.aFine.Interfaces
{
    /// <summary>
    /// A form template: its file name, such as "Discharge.afm", and the path of that file, which
    /// is the form's compiled assembly.
    /// </summary>
    public interface ITemplate
    {
        string Name { get; }

        string FilePath { get; }
    }
}
