/*
 * Hosts the WPF FormularEditorWindow inside a Windows Forms dialog through an ElementHost, and
 * forwards TemplatePackage, Document and Context straight to it. Callers set those properties and
 * Mode, then call Edit, which prepares the editor, sets the title from the template name and
 * blocks in ShowDialog. When the form closes, the SaveForm flag decides the outcome: if the
 * editor's save button set it, the document is validated and saved; otherwise the user is asked to
 * confirm cancelling. After Edit returns, ShouldPrint reports whether print preview was requested,
 * and CleanResources releases the editor and host.
 */
using System;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using MinoTia.aFine.Templates;
using MinoTia.DocumentManagement;
using MinoTia.aFine.MainEditor.Properties;
using MinoTia.aFine.Utils;
using MinoTia.aFine.Tools;


namespace MinoTia.aFine.MainEditor
{
    public partial class FormularEditorHost : Form 
    {
        private FormularEditorWindow _editorWindow;
        /// <summary>
        /// The editor's save button sets this to true only for the duration of its Close call, so
        /// OnFormClosing takes the save path instead of the cancel prompt.
        /// </summary>
        private bool _saveForm;
        private ElementHost _host;
        private RuntimeMode _runtimeMode;
        /// <summary>
        /// Reset at the start of each Edit and set by the editor's PrintPreviewClicked event, so it
        /// reflects only the latest dialog session.
        /// </summary>
        private bool _shouldPrint;

        public FormularEditorHost()
            : base()
        {
            InitializeComponent();
            FormClosing += OnFormClosing;
            Deactivate += new EventHandler(FormularEditorHost_Deactivate);
            Activated += new EventHandler(FormularEditorHost_Activated);
            // The editor is built in the constructor because the TemplatePackage, Document and
            // Context accessors use _editorWindow directly and would dereference null before this.
            CreateEditor();
        }

        private void FormularEditorHost_Activated(object sender, EventArgs e)
        {
            // While LocalizedMessageBox.fromLocalizedMessage is set, activation changes are not
            // passed on to Formular.
            if (!LocalizedMessageBox.fromLocalizedMessage)
            {
                Formular.FormActivated();
            }
        }

        private void FormularEditorHost_Deactivate(object sender, EventArgs e)
        {
            if (!LocalizedMessageBox.fromLocalizedMessage)
            {
                Formular.FormDeactivate(); 
            }
            
        }

        private void CreateEditor()
        {
            _host = new ElementHost();
            _host.Dock = DockStyle.Fill;
            _editorWindow = new FormularEditorWindow(this);
            _host.Child = _editorWindow;
            Controls.Add(_host);

        }

        /// <summary>
        /// On the save path, a failed validation cancels the close and the dialog stays open. A
        /// null Document closes without saving.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (_saveForm)
            {
                if (Document != null)
                {
                    if (!_editorWindow.ValidateFormular())
                    {
                        e.Cancel = true;
                        return;
                    }
                    _editorWindow.SaveDocument();
                }
            }
            else
            {
                 string msg = LocalizedMessageBox.Show(Resources.ConfirmCancelCaption, Resources.ConfirmCancelMessage, Resources.YesLabel, Resources.NoLabel); 
                // LocalizedMessageBox.Show returns the label of the clicked button, so the answer
                // is compared with the same resource string that was passed as the No label.
                if (msg == Resources.NoLabel)
                    e.Cancel = true;
            }

            
        }

        public TemplatePackage TemplatePackage
        {
            get { return _editorWindow.TemplatePackage; }
            set { _editorWindow.TemplatePackage = value; }
        }


        public string Document
        {
            get { return _editorWindow.Document; }
            set { _editorWindow.Document = value; }
        }

        public DMContext Context
        {
            get { return _editorWindow.Context; }
            set { _editorWindow.Context = value; }
        }

        /// <summary>
        /// Only stored here. Edit copies it into the editor, so it must be set before Edit.
        /// </summary>
        public RuntimeMode Mode
        {
            get {  return _runtimeMode;}
            set{ _runtimeMode = value;}
        }

        public void Edit()
        {
            _shouldPrint = false;
            _editorWindow.Mode = Mode;
            _editorWindow.Edit();
            // The handler is attached just for this ShowDialog and detached after it, so a later
            // session does not set _shouldPrint twice.
            _editorWindow.PrintPreviewClicked += _editorWindow_PrintPreviewClicked;
            // The title is the template name with a trailing ".afm" removed, so "Intake.afm"
            // becomes "Intake". Without a name, the title stays "Form Editor" from the designer.
            if (TemplatePackage != null && TemplatePackage.Template != null && !string.IsNullOrEmpty(TemplatePackage.Template.Name))
            {
                string docName = TemplatePackage.Template.Name;
                if (string.IsNullOrEmpty(docName))
                    Text = "Report";
                else
                {
                    if (docName.EndsWith(".afm"))
                        docName = docName.Substring(0, docName.Length - 4);
                    Text = docName;
                }
            }
            ShowDialog();
            _editorWindow.PrintPreviewClicked -= _editorWindow_PrintPreviewClicked;
        }

        private void _editorWindow_PrintPreviewClicked()
        {
            _shouldPrint = true;
        }

        public bool ShouldPrint
        {
            get {  return _shouldPrint ;}
        }

        internal bool SaveForm
        {
            set{ _saveForm = value;}
        }

        /// <summary>
        /// Disposes the editor before its host and nulls both fields, so a second call does
        /// nothing. After this, the forwarding properties would dereference null.
        /// </summary>
        public void CleanResources()
        {
            if (_editorWindow != null)
            {
                _editorWindow.Dispose();
                _editorWindow = null;
            }

            if (_host != null)
            {
                _host.Dispose();
                _host = null;
            }
        }

    }
}
