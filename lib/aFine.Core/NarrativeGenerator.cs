using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using MinoTia.aFine.CDATranslator;

namespace MinoTia.aFine.Narrative.Generator
{
    /// <summary>
    /// Writes the human-readable text of each object's section.
    /// </summary>
    public static class NarrativeGenerator
    {
        /// <summary>
        /// Each object's section gets one text, after its title, replacing any old one, that
        /// lists "Property: value" for each property.
        /// </summary>
        public static void AttachNarratives(ref string document, List<object> objects)
        {
            XNamespace hl7 = CdaDocument.Hl7;
            XDocument cda = CdaDocument.Parse(document);
            foreach (object simp in objects)
            {
                XElement section = CdaDocument.FindSection(cda, simp.GetType());
                if (section == null)
                {
                    continue;
                }

                XElement list = new XElement(hl7 + "list");
                foreach (PropertyInfo property in CdaDocument.Properties(simp.GetType()))
                {
                    list.Add(new XElement(hl7 + "item",
                        string.Format(CultureInfo.InvariantCulture, "{0}: {1}", property.Name, property.GetValue(simp, null))));
                }
                section.Elements(hl7 + "text").Remove();
                (section.Element(hl7 + "title") ?? section.Element(hl7 + "code")).AddAfterSelf(new XElement(hl7 + "text", list));
            }
            document = cda.ToString();
        }
    }
}
