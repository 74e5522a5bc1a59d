/*
 * A WPF editor control embedded in FormularEditorHost, which forwards the template package,
 * document, context and mode into it. Edit loads the package dependencies, creates the form from
 * the package's first type, swaps it into the grid and fills it with objects parsed from the
 * document. The save button sets the host's SaveForm flag and closes the host, which then
 * validates and calls SaveDocument to write the objects back into Document. The print preview
 * button saves directly, closes the host and raises PrintPreviewClicked. In LITE mode, the print
 * preview row and panel are removed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MinoTia.aFine.Templates;
using System.Windows.Controls.Primitives;
using MinoTia.aFine.Utils;
using MinoTia.aFine.Tools;
using MinoTia.DocumentManagement;
using MinoTia.aFine.CommonSmartparts;
using Microsoft.Win32;
using MinoTia.aFine.Tools.Utils;
using System.Collections.ObjectModel;
using MinoTia.aFine.Interfaces;
using MinoTia.aFine.Interfaces.Validation;
using MinoTia.aFine.CDATranslator;

namespace MinoTia.aFine.MainEditor
{
    /// <summary>
    /// Interaction logic for FormularEditorWindow.xaml
    /// </summary>
    public partial class FormularEditorWindow : UserControl, IDisposable
    {
        /// <summary>
        /// Back-reference to the owning dialog. It is set in the constructor, used by the button
        /// handlers to close the dialog and cleared in Dispose.
        /// </summary>
        private FormularEditorHost _formularEditorHost;
        private Formular _formular;
        private TemplatePackage _templatePackage;
        private string _document;
        private DMContext _context;
        private RuntimeMode _runtimeMode;

        internal FormularEditorWindow(FormularEditorHost formularEditorHost)
        {
            // Loaded before InitializeComponent so the XAML can resolve resources from this
            // dictionary when it loads.
            Tools.Utils.ResourceDictionaryLoader.LoadMainEditorDictionary(this);        
            InitializeComponent();
            _formularEditorHost = formularEditorHost;
        }

        internal TemplatePackage TemplatePackage
        {
            get { return _templatePackage; }
            set { _templatePackage = value; }
        }


        internal string Document
        {
            get { return _document; }
            set { _document = value; }
        }

        internal DMContext Context 
        { 
            get { return _context; }
            set
            {
                _context = value;
                // The banner loads the patient as soon as the context is assigned, so value must
                // not be null.
                _patientBanner.LoadPatient(value.RecordTarget);
            }
        }

        /// <summary>
        /// Method for document validations
        /// </summary>
        /// <returns> return false if validations fail, else return true</returns>
        internal bool ValidateFormular()
        {
            // Unlike the lite window, the result is only shown in the summary and not stored.
            ObservableCollection<ValidationMessage> validationResult = _formular.ValidateContent();
            validationSummary.UpdateValidation(validationResult);
            return validationResult.Count == 0;
        }

        /// <summary>
        /// Method for save document
        /// </summary>
        internal void SaveDocument()
        {
            // Objects are converted into _document first, then narratives from the same objects
            // are attached to that updated text.
            _formular.BeforeSave();
            List<object> objects = _formular.SimpList;
            TranslatorSimpToCDA.SaveSimps(ref _document, objects, true);
            Narrative.Generator.NarrativeGenerator.AttachNarratives(ref _document, objects);
            _formular.AfterSave();
        }

        internal RuntimeMode Mode {
            get { return _runtimeMode; }
            set { _runtimeMode = value; }
        }
        /// <summary>
        /// Method to initialize a form
        /// </summary>
        internal void Edit()
        {

            // Expects TemplatePackage, Context, Document and Mode to be set, since RenderForm
            // reads Mode and SetContext uses the context.
            _templatePackage.LoadDependencies();
            _formular = CreateFormular();
            _formular.SetContext(_context, _templatePackage);
            RenderForm(_formular);

            List<Type> allowedTypes = _formular.GetSectionList();
            // Parsing happens after the form exists because its section list limits which object
            // types are generated.
            List<object> objects = TranslatorCDAToSimp.GenerateObjectsList(this._document, allowedTypes, true);
            _formular.SimpList = objects;

         

        }


        #region Helpers

        /// <summary>
        /// Uses only the first type from the package. It needs a parameterless Formular subclass,
        /// and the method returns null without an assembly or types.
        /// </summary>
        private Formular CreateFormular()
        {
            Formular form = null;
            if (_templatePackage != null && _templatePackage.Assembly != null)
            {
                List<Type> types = _templatePackage.GetTypes();
                if (types != null && types.Count > 0)
                {
                    form = (Formular)Activator.CreateInstance(types[0]);
                }
            }

            return form;
        }

        /// <summary>
        /// Method to clean the form and add all the child controls to the formular.
        /// </summary>
        /// <param name="form">The formular to be displayed.</param>
        private void RenderForm(Formular form)
        {
            //This form is swapped for the main editor toghether with some UI (print preview button...);

            //Get the row, columnspan and rowspan of the old editor
            int row = Grid.GetRow(editor);
            // The placeholder's row and spans are captured so the new form occupies exactly its
            // cell.
            int colspan = Grid.GetColumnSpan(editor);
            int rowspan = Grid.GetRowSpan(editor);
            grid.Children.Remove(editor);

            //Swap the old editor for the new one
            editor = form;
            // Height is fixed at 200 below the control's height at render time and is not
            // recalculated here on resize.
            form.Height = this.Height - 200;
            grid.Children.Add(form);
            Grid.SetRow(form, row);
            Grid.SetColumnSpan(form, colspan);
            Grid.SetRowSpan(form, rowspan);

            //Get the row, columnspan and rowspan of the old patientbanner
            row = Grid.GetRow(_patientBanner);
            colspan = Grid.GetColumnSpan(_patientBanner);
            rowspan = Grid.GetRowSpan(_patientBanner);
            // The banner is removed and re-added so it comes after the form in Children. A Grid
            // draws later children on top, so the banner stays above the form where they overlap.
            grid.Children.Remove(_patientBanner);

            //Re-add the patient banner above the form
            grid.Children.Add(_patientBanner);
            Grid.SetRow(_patientBanner, row);
            Grid.SetColumnSpan(_patientBanner, colspan);
            Grid.SetRowSpan(_patientBanner, rowspan); 

            if (Mode == RuntimeMode.LITE)
            {
               // LITE mode drops both the row definition and the print preview panel, so no print
               // preview can be triggered.
               grid.RowDefinitions.Remove(_rowPrintPreview);               
               grid.Children.Remove(_grdPrintPreview);
            }
            
            // Keeps the banner as wide as the grid whenever the grid resizes.
            grid.SizeChanged += new SizeChangedEventHandler(grid_SizeChanged);

            
        }

        void grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skips the zero width reported before the first layout pass.
            if (grid.ActualWidth > 0)
              _patientBanner.getPatientBanner().Width = grid.ActualWidth;
        }
        #endregion

        #region Event Handlers

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // If validation fails, the host cancels the close and the flag is reset anyway, so the
            // dialog stays open and a later close prompts again.
            _formularEditorHost.SaveForm = true;
            _formularEditorHost.Close();
            _formularEditorHost.SaveForm = false;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // SaveForm is false here, so the host asks the user to confirm cancelling.
            _formularEditorHost.Close();
        }
        #endregion


        /// <summary>
        /// Only drops references. The template package and the host are not disposed here.
        /// </summary>
        public void Dispose()
        {
            _formularEditorHost = null; 
            _formular = null; 
        }

        public event Action PrintPreviewClicked;

        private void _printPreviewButton_Click(object sender, RoutedEventArgs e)
        {
            // Saves without running ValidateFormular, then closes the host with SaveForm still
            // false.
            SaveDocument();
            _formularEditorHost.Close();

            // Raised after Close. The host handles it by setting ShouldPrint.
            if (PrintPreviewClicked != null)
                PrintPreviewClicked();
        }
    }
}
