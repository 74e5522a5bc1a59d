using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using MinoTia.aFine.Interfaces;
using MinoTia.aFine.Interfaces.Validation;
using MinoTia.aFine.MainEditor;
using MinoTia.aFine.Tools;
using MinoTia.aFine.Utils;
using MinoTia.DocumentManagement;

namespace Example
{
    /// <summary>
    /// The sample form's one section: a free-text note.
    /// </summary>
    public class Note
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// A text field that must not stay empty.
    /// </summary>
    public class RequiredTextBox : TextBox, IValidationControl
    {
        public string Validate()
        {
            return string.IsNullOrEmpty(Text) ? "The note is required." : null;
        }

        public void FocusError()
        {
            Focus();
        }
    }

    /// <summary>
    /// The sample form: one required field bound to the Note section.
    /// </summary>
    public class NoteForm : Formular
    {
        public NoteForm()
        {
            RequiredTextBox field = new RequiredTextBox();
            field.AcceptsReturn = true;
            field.SetBinding(TextBox.TextProperty, new Binding("[0].Text") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            Content = field;
        }

        public override List<Type> GetSectionList()
        {
            return new List<Type> { typeof(Note) };
        }
    }

    /// <summary>
    /// The template: this program's own assembly, which holds NoteForm.
    /// </summary>
    public class NoteTemplate : ITemplate
    {
        public string Name
        {
            get { return "Note.afm"; }
        }

        public string FilePath
        {
            get { return typeof(NoteTemplate).Assembly.Location; }
        }
    }

    public static class Program
    {
        /// <summary>
        /// Opens the editor dialog on the CDA file named as the first argument, or on a new
        /// document, and prints the document it returns.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            FormularPackage package = new FormularPackage();
            package.Initialize(new NoteTemplate());

            DMContext context = new DMContext();
            context.RecordTarget = new RecordTarget { Id = "0815", Name = "Jane Doe", BirthDate = new DateTime(1970, 5, 1), Gender = "F" };

            FormularEditorHost host = new FormularEditorHost();
            host.TemplatePackage = package;
            host.Context = context;
            host.Document = args.Length > 0 ? File.ReadAllText(args[0]) : string.Empty;
            host.Mode = RuntimeMode.FULL;
            host.Edit();

            Console.WriteLine(host.Document);
            Console.WriteLine("ShouldPrint: " + host.ShouldPrint);
            host.CleanResources();
            package.Dispose();
        }
    }
}
