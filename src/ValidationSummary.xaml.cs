/*
 * Shows a list of validation messages in a panel that animates in and out. Callers pass a full
 * message set to UpdateValidation, which refills the one Errors collection and then picks an
 * animation: hide when empty, appear on the first non-empty update, and blink the title on later
 * ones. The isOpened flag carries that choice between calls and is reset by hiding, either on an
 * empty update or by the hide button. Double-clicking a listed message asks its control to focus
 * the error.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MinoTia.aFine.Interfaces.Validation;
using MinoTia.aFine.Tools.Utils;

namespace MinoTia.aFine.MainEditor
{
    public partial class ValidationSummary : UserControl
    {
        private ObservableCollection<ValidationMessage> _errors;

        #region fields

        /// <summary>
        /// True once the appear animation has started; while true, a further non-empty update
        /// blinks the title instead of replaying the appear animation.
        /// </summary>
        bool isOpened = false; 

        #endregion

        public ValidationSummary()
        {
            ResourceDictionaryLoader.LoadMainEditorDictionary(this);

            InitializeComponent();

            // Bindings on this control resolve against its own properties, such as Errors.
            DataContext = this;

            _errors = new ObservableCollection<ValidationMessage>();

            Visibility = Visibility.Hidden;
        }

        public ObservableCollection<ValidationMessage> Errors
        {
            get { return _errors; }
        }

        public void UpdateValidation(ObservableCollection<ValidationMessage> messages)
        {
            // Refills the existing collection rather than replacing it, so anything bound to
            // Errors keeps the same instance and gets its change notifications.
            _errors.Clear();

            foreach (ValidationMessage message in messages)
            {
                _errors.Add(message);
            }
            AdjustControlVisibility();
        }

        private void AdjustControlVisibility()
        {
            if (_errors.Count == 0)
            {
                var storyboard = FindResource("DisappearStoryboard") as Storyboard;

                if (storyboard != null)
                {
                    storyboard.Begin(this);
                }

                isOpened = false;
            }
            else
            {
                Visibility = Visibility.Visible;

                if (!isOpened)
                {
                    var storyboard = FindResource("AppearStoryboard") as Storyboard;

                    if (storyboard != null)
                    {
                        storyboard.Begin(this);

                        // Set only when the storyboard exists, so without AppearStoryboard every
                        // non-empty update takes this branch again.
                        isOpened = true;
                    }
                }
                else
                {
                    var storyboard = FindResource("BlinkStoryboard") as Storyboard;

                    if (storyboard != null)
                    {
                        storyboard.Begin(Title);
                    }
                }
            }
        }

        private void HideButton_Click(object sender, RoutedEventArgs e)
        {
            var storyboard = FindResource("DisappearStoryboard") as Storyboard;

            if (storyboard != null)
            {
                storyboard.Begin(this);
                isOpened = false;
            }
        }

        private void _errorList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_errorList.SelectedItem == null || !(_errorList.SelectedItem is ValidationMessage))
            {
                return;
            }

            (_errorList.SelectedItem as ValidationMessage).Control.FocusError(); 
        }
    }
}
