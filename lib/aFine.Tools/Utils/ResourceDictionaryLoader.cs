using System;
using System.Windows;

namespace MinoTia.aFine.Tools.Utils
{
    public static class ResourceDictionaryLoader
    {
        /// <summary>
        /// Merges the editor's resources, among them the validation summary's storyboards, into
        /// the element's resources.
        /// </summary>
        public static void LoadMainEditorDictionary(FrameworkElement element)
        {
            Uri uri = new Uri("/aFine.Tools;component/Utils/MainEditorDictionary.xaml", UriKind.Relative);
            element.Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(uri));
        }
    }
}
