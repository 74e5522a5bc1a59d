/*
 * A WPF control that loads a form from a template and edits a document in place, without a dialog
 * host. Initialize wraps the template in a FormularPackage, loads its dependencies, creates the
 * form from the package's first type, gives it the context and package, and swaps it into the
 * grid. Edit then parses the document into objects limited to the form's section types.
 * ValidateFormular checks those objects, and SaveDocument writes them back into Document. Close
 * disposes the template package.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MinoTia.aFine.Templates;
using System.Windows.Controls.Primitives;
using MinoTia.aFine.CommonSmartparts;
using MinoTia.aFine.Tools;
using MinoTia.DocumentManagement;
using Microsoft.Win32;
using MinoTia.aFine.Tools.Utils;
using System.Collections.ObjectModel;
using MinoTia.aFine.Interfaces;
using MinoTia.aFine.Interfaces.Validation;
using MinoTia.aFine.CDATranslator;

namespace MinoTia.aFine.MainEditor
{
    /// <summary>
    /// Interaction logic for FormularEditorLiteWindow.xaml
    /// </summary>
    public partial class FormularEditorLiteWindow : UserControl
    {
        private DMContext _context;
        private ITemplate _template;
        private Formular _formular;
        private TemplatePackage _templatePackage;
        private ObservableCollection<ValidationMessage> validationResult;
        /// <summary>
        /// Read only inside RenderForm, so a change takes effect on the next Initialize or
        /// RenderForm() call.
        /// </summary>
        private bool _showPatientBanner = false ;

        public ObservableCollection<ValidationMessage> ValidationResult
        {
            get { return validationResult; }
            set { validationResult = value; }
        }


        /// <summary>
        /// Starts empty. Edit replaces it, and SaveDocument rewrites it through a ref parameter.
        /// </summary>
        private string _document = string.Empty ;

        public FormularEditorLiteWindow()
        {
            InitializeComponent();
            
            // With no form yet, RenderForm re-adds the XAML placeholder editor and applies banner
            // visibility. No patient is loaded because _context is still null.
            RenderForm(null);
        }

        public void Initialize(DMContext data, ITemplate template)
         {
            this._context = data;
            this._template = template;
            this._templatePackage = new FormularPackage();
            this._templatePackage.Initialize(template);
            _templatePackage.LoadDependencies();
            this._formular = CreateFormular();

            this._formular.SetContext(_context, _templatePackage);
            RenderForm(_formular);

        }

        /// <summary>
        /// Requires Initialize first, because the form's section list decides which object types
        /// are generated from the document.
        /// </summary>
        public void Edit(string document)
        {
            this._document = document;
            List<Type> allowedTypes = _formular.GetSectionList();
            _formular.SimpList = TranslatorCDAToSimp.GenerateObjectsList(this._document, allowedTypes, true);
        }

        /// <summary>
        /// Method for document validations
        /// </summary>
        /// <returns> return false if validations fail, else return true</returns>
        public bool ValidateFormular()
        {
            // The result is kept in ValidationResult as well as shown in the summary. The method
            // returns true only for an empty list.
            validationResult = _formular.ValidateContent();
            validationSummary.UpdateValidation(validationResult);
            return validationResult.Count == 0;
        }

        /// <summary>
        /// Method for save document
        /// </summary>
        public void SaveDocument()
        {
            // The form's edits are converted back into _document, then narratives built from the
            // same objects are attached to the updated text. BeforeSave and AfterSave wrap both
            // steps.
            _formular.BeforeSave();
            List<object> objects = _formular.SimpList;
            TranslatorSimpToCDA.SaveSimps(ref _document, objects, true);
            Narrative.Generator.NarrativeGenerator.AttachNarratives(ref _document, objects);
            _formular.AfterSave();  
        }

        #region Helpers

        /// <summary>
        /// Only the first type returned by the package is used. It must derive from Formular and
        /// have a parameterless constructor, or the cast or Activator throws. The method returns
        /// null when there is no assembly or no types.
        /// </summary>
        private Formular CreateFormular()
        {
            Formular formular=null;
                    if(_templatePackage!=null && _templatePackage.Assembly!=null)
                    {
                List<Type> types = _templatePackage.GetTypes();

                if (types != null && types.Count > 0)
                {
                    formular = (Formular)Activator.CreateInstance(types[0]);
                }
                
            }

            return formular;
        }

        public void RenderForm()
        {
            RenderForm(_formular);
        }

        /// <summary>
        /// The new form takes the placeholder's grid row. A null form leaves the current editor in
        /// place and only re-adds it.
        /// </summary>
        private void RenderForm(Formular form)
        {
            //Get the row of the old editor
            int row = Grid.GetRow(editor);
            
            _gridEdit.Children.Remove(editor);

            if (form != null)
            {
                    editor = form;
            }

            _gridEdit.Children.Add(editor);
            Grid.SetRow(editor, row);
            _gridEdit.UpdateLayout();

            //PatientBanner
            _patientBanner.Visibility = (ShowPatientBanner ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
            // The patient is loaded only when the banner is visible and a context has been set.
            if (_context != null && _patientBanner.Visibility != System.Windows.Visibility.Collapsed)
              {
                _patientBanner.LoadPatient(_context.RecordTarget);
            }
        }
        #endregion


        public bool ShowPatientBanner
        {
            set{ _showPatientBanner = value;}
            get{ return _showPatientBanner;}
        }


        public string Document
        {
            set { _document = value; }
            get { return _document; }
        }

        /// <summary>
        /// Method to close the editor.
        /// </summary>
        /// <remarks>
        /// So far, it only disposes the Template package.
        /// </remarks>
        public void Close()
        {
            // Only the package is released. The form and document fields are left as they are, and
            // nothing happens before Initialize.
            if (_templatePackage != null)
            {
                _templatePackage.Dispose();
            }
        }
    }
}
