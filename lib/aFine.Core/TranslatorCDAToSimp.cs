using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace MinoTia.aFine.CDATranslator
{
    /// <summary>
    /// Reads the Simp objects of a form out of a CDA document.
    /// </summary>
    public static class TranslatorCDAToSimp
    {
        /// <summary>
        /// For each allowed type, in order, its section becomes a new object of that type with
        /// the entries' values set on the properties they name. With createMissing, a type
        /// without a section gets an empty object; without it, the type is left out.
        /// </summary>
        public static List<object> GenerateObjectsList(string document, List<Type> allowedTypes, bool createMissing)
        {
            XDocument cda = CdaDocument.Parse(document);
            List<object> objects = new List<object>();
            foreach (Type type in allowedTypes)
            {
                XElement section = CdaDocument.FindSection(cda, type);
                if (section == null && !createMissing)
                {
                    continue;
                }

                object simp = Activator.CreateInstance(type);
                if (section != null)
                {
                    PropertyInfo[] properties = CdaDocument.Properties(type);
                    foreach (XElement observation in section.Elements(CdaDocument.Hl7 + "entry").Elements(CdaDocument.Hl7 + "observation"))
                    {
                        PropertyInfo property = properties.FirstOrDefault(p => p.Name == CdaDocument.Code(observation));
                        if (property != null)
                        {
                            Type valueType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            string value = (string)observation.Element(CdaDocument.Hl7 + "value");
                            property.SetValue(simp, Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture), null);
                        }
                    }
                }
                objects.Add(simp);
            }
            return objects;
        }
    }
}
