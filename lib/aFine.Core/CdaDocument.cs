using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace MinoTia.aFine.CDATranslator
{
    /// <summary>
    /// What the translators and the narrative generator share: an HL7 CDA document holds one
    /// section for each Simp object, found by the code that names its type, and one observation
    /// entry in it for each public read/write property.
    /// </summary>
    internal static class CdaDocument
    {
        internal static readonly XNamespace Hl7 = "urn:hl7-org:v3";

        /// <summary>
        /// A null or empty document gives a new ClinicalDocument with an empty structuredBody.
        /// </summary>
        internal static XDocument Parse(string document)
        {
            if (string.IsNullOrEmpty(document))
            {
                return new XDocument(new XElement(Hl7 + "ClinicalDocument",
                    new XElement(Hl7 + "component", new XElement(Hl7 + "structuredBody"))));
            }
            return XDocument.Parse(document);
        }

        internal static XElement FindSection(XDocument document, Type type)
        {
            return document.Descendants(Hl7 + "section")
                .FirstOrDefault(section => Code(section) == type.Name);
        }

        /// <summary>
        /// The code of a section or an observation: the name of a Simp type or of a property.
        /// </summary>
        internal static string Code(XElement element)
        {
            return (string)element.Elements(Hl7 + "code").Attributes("code").FirstOrDefault();
        }

        internal static PropertyInfo[] Properties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                .ToArray();
        }
    }
}
