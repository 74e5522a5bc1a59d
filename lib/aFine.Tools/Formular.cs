using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using MinoTia.aFine.Interfaces.Validation;
using MinoTia.aFine.Templates;
using MinoTia.DocumentManagement;

namespace MinoTia.aFine.Tools
{
    /// <summary>
    /// The base of every form in a template package. Its controls bind to SimpList, the Simp
    /// objects read from the document.
    /// </summary>
    public class Formular : UserControl
    {
        private DMContext _context;
        private TemplatePackage _templatePackage;
        private List<object> _simpList;

        /// <summary>
        /// Raised when the window that hosts the form gains or loses focus.
        /// </summary>
        public static event Action Activated;

        public static event Action Deactivated;

        public static void FormActivated()
        {
            if (Activated != null)
                Activated();
        }

        public static void FormDeactivate()
        {
            if (Deactivated != null)
                Deactivated();
        }

        public void SetContext(DMContext context, TemplatePackage templatePackage)
        {
            _context = context;
            _templatePackage = templatePackage;
        }

        protected DMContext Context
        {
            get { return _context; }
        }

        protected TemplatePackage TemplatePackage
        {
            get { return _templatePackage; }
        }

        /// <summary>
        /// The Simp types the form edits; forms override it.
        /// </summary>
        public virtual List<Type> GetSectionList()
        {
            return new List<Type>();
        }

        public List<object> SimpList
        {
            get { return _simpList; }
            set
            {
                _simpList = value;
                DataContext = value;
            }
        }

        /// <summary>
        /// A message for each IValidationControl in the form's logical tree whose content is not
        /// valid.
        /// </summary>
        public virtual ObservableCollection<ValidationMessage> ValidateContent()
        {
            ObservableCollection<ValidationMessage> messages = new ObservableCollection<ValidationMessage>();
            AddMessages(this, messages);
            return messages;
        }

        private static void AddMessages(DependencyObject element, ObservableCollection<ValidationMessage> messages)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                IValidationControl control = child as IValidationControl;
                string error = control == null ? null : control.Validate();
                if (!string.IsNullOrEmpty(error))
                    messages.Add(new ValidationMessage(error, control));

                if (child is DependencyObject)
                    AddMessages((DependencyObject)child, messages);
            }
        }

        public virtual void BeforeSave()
        {
        }

        public virtual void AfterSave()
        {
        }
    }
}
