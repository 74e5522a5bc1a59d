/*
 * Pairs an error text with the IValidationControl that reported it, as Formular.ValidateContent
 * collects them, so FocusError can be called on the right control.
 */
namespace MinoTia.aFine.Interfaces.Validation
{
    /// <summary>
    /// One validation error and the control it belongs to.
    /// </summary>
    public class ValidationMessage
    {
        private string _message;
        private IValidationControl _control;

        public ValidationMessage(string message, IValidationControl control)
        {
            _message = message;
            _control = control;
        }

        public string Message
        {
            get { return _message; }
        }

        public IValidationControl Control
        {
            get { return _control; }
        }

        /// <summary>
        /// Returns only the text, so a message shown without a template displays just the error.
        /// </summary>
        public override string ToString()
        {
            return _message;
        }
    }
}
