using System.Windows;
using System.Windows.Controls;
using MinoTia.DocumentManagement;

namespace MinoTia.aFine.CommonSmartparts
{
    /// <summary>
    /// The banner above a form: the patient's name, id, birth date and gender.
    /// </summary>
    public class PatientBannerControl : UserControl
    {
        private TextBlock _banner;

        public PatientBannerControl()
        {
            _banner = new TextBlock();
            _banner.Padding = new Thickness(5);
            _banner.FontWeight = FontWeights.Bold;
            Content = _banner;
        }

        public void LoadPatient(RecordTarget patient)
        {
            _banner.Text = string.Format("{0}   ID: {1}   Born: {2:d}   Gender: {3}", patient.Name, patient.Id, patient.BirthDate, patient.Gender);
        }

        /// <summary>
        /// The banner's inner element, whose width the editor sets.
        /// </summary>
        public FrameworkElement getPatientBanner()
        {
            return _banner;
        }
    }
}
