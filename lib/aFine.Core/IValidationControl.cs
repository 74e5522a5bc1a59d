namespace MinoTia.aFine.Interfaces.Validation
{
    /// <summary>
    /// A form control that checks its own content.
    /// </summary>
    public interface IValidationControl
    {
        /// <returns>the error text, or null when the content is valid</returns>
        string Validate();

        void FocusError();
    }
}
