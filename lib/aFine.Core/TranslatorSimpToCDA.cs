using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace MinoTia.aFine.CDATranslator
{
    /// <summary>
    /// Writes the Simp objects of a form into a CDA document.
    /// </summary>
    public static class TranslatorSimpToCDA
    {
        /// <summary>
        /// Replaces the entries of each object's section by the object's properties; a null value
        /// writes no entry. A missing section is added at the end of the structuredBody with
        /// createMissing, else that object is skipped. Other sections stay as they are.
        /// </summary>
        public static void SaveSimps(ref string document, List<object> objects, bool createMissing)
        {
            XNamespace hl7 = CdaDocument.Hl7;
            XDocument cda = CdaDocument.Parse(document);
            foreach (object simp in objects)
            {
                XElement section = CdaDocument.FindSection(cda, simp.GetType());
                if (section == null)
                {
                    if (!createMissing)
                    {
                        continue;
                    }
                    string name = simp.GetType().Name;
                    section = new XElement(hl7 + "section",
                        new XElement(hl7 + "code", new XAttribute("code", name)),
                        new XElement(hl7 + "title", name));
                    cda.Descendants(hl7 + "structuredBody").First().Add(new XElement(hl7 + "component", section));
                }

                section.Elements(hl7 + "entry").Remove();
                foreach (PropertyInfo property in CdaDocument.Properties(simp.GetType()))
                {
                    object value = property.GetValue(simp, null);
                    if (value != null)
                    {
                        section.Add(new XElement(hl7 + "entry",
                            new XElement(hl7 + "observation", new XAttribute("classCode", "OBS"), new XAttribute("moodCode", "EVN"),
                                new XElement(hl7 + "code", new XAttribute("code", property.Name)),
                                new XElement(hl7 + "value", string.Format(CultureInfo.InvariantCulture, "{0}", value)))));
                    }
                }
            }
            document = cda.ToString();
        }
    }
}
