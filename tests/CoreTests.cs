/*
 * Exercises the CDA translators, the narrative generator and TemplatePackage against a small
 * document with two sections. "Other" matches none of the test types, and "Note" holds an entry
 * coded Ghost that names no property. Results come back as strings and are reparsed with XDocument
 * for the checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MinoTia.aFine.CDATranslator;
using MinoTia.aFine.Interfaces;
using MinoTia.aFine.Narrative.Generator;
using MinoTia.aFine.Templates;
using Xunit;

namespace MinoTia.aFine.Tests
{
    /// <summary>
    /// FindSection matches sections by the simple type name, so this class maps to the section
    /// coded "Note". Count is an int, so a save always writes it, even when it is 0.
    /// </summary>
    public class Note
    {
        public string Text { get; set; }

        public int Count { get; set; }
    }

    /// <summary>
    /// There is no Vitals section in Document. The nullable Weight covers null values and
    /// conversion through the underlying double.
    /// </summary>
    public class Vitals
    {
        public double? Weight { get; set; }
    }

    public class CoreTests
    {
        private static readonly XNamespace Hl7 = "urn:hl7-org:v3";

        /// <summary>
        /// The Ghost entry must be ignored on read, and Other must survive a save of Note
        /// unchanged.
        /// </summary>
        private const string Document =
            "<ClinicalDocument xmlns='urn:hl7-org:v3'><component><structuredBody>" +
            "<component><section><code code='Other'/><title>Other</title><entry><observation><code code='Text'/><value>kept</value></observation></entry></section></component>" +
            "<component><section><code code='Note'/><title>Note</title>" +
            "<entry><observation><code code='Text'/><value>old</value></observation></entry>" +
            "<entry><observation><code code='Count'/><value>3</value></observation></entry>" +
            "<entry><observation><code code='Ghost'/><value>x</value></observation></entry>" +
            "</section></component></structuredBody></component></ClinicalDocument>";

        /// <summary>
        /// Single throws unless exactly one section has the code, so each lookup also checks for
        /// duplicates.
        /// </summary>
        private static XElement Section(string document, string code)
        {
            return XDocument.Parse(document).Descendants(Hl7 + "section")
                .Single(s => (string)s.Element(Hl7 + "code").Attribute("code") == code);
        }

        [Fact]
        public void GenerateObjectsList_ReadsAllowedSectionsOnly()
        {
            List<object> objects = TranslatorCDAToSimp.GenerateObjectsList(Document, new List<Type> { typeof(Note) }, false);

            // Only Note is allowed, so Other is skipped even though it also has a Text entry. The
            // value "3" becomes the int 3 through Convert.ChangeType.
            Note note = Assert.IsType<Note>(Assert.Single(objects));
            Assert.Equal("old", note.Text);
            Assert.Equal(3, note.Count);
        }

        [Fact]
        public void GenerateObjectsList_MissingSectionsAndNullDocument()
        {
            List<Type> types = new List<Type> { typeof(Note), typeof(Vitals) };

            // With createMissing, Vitals gets an empty object in allowed-type order, so its Weight
            // stays null.
            Assert.Collection(TranslatorCDAToSimp.GenerateObjectsList(Document, types, true),
                o => Assert.IsType<Note>(o),
                o => Assert.Null(Assert.IsType<Vitals>(o).Weight));
            Assert.IsType<Note>(Assert.Single(TranslatorCDAToSimp.GenerateObjectsList(Document, types, false)));
            // A null document parses as an empty ClinicalDocument. With createMissing this gives
            // one empty object per type, 2 here, and without it none.
            Assert.Equal(2, TranslatorCDAToSimp.GenerateObjectsList(null, types, true).Count);
            Assert.Empty(TranslatorCDAToSimp.GenerateObjectsList(null, types, false));
        }

        [Fact]
        public void SaveSimps_EmptyDocumentBecomesClinicalDocument()
        {
            string document = string.Empty;

            TranslatorSimpToCDA.SaveSimps(ref document, new List<object> { new Note { Text = "new" } }, true);

            XDocument cda = XDocument.Parse(document);
            Assert.Equal(Hl7 + "ClinicalDocument", cda.Root.Name);
            XElement section = cda.Root.Element(Hl7 + "component").Element(Hl7 + "structuredBody").Element(Hl7 + "component").Element(Hl7 + "section");
            Assert.Equal("Note", (string)section.Element(Hl7 + "title"));
            // Count was never set, so its 0 is written as "0" after Text.
            Assert.Equal(new[] { "new", "0" }, section.Descendants(Hl7 + "value").Select(v => v.Value));
        }

        [Fact]
        public void SaveSimps_ReplacesEntriesAndKeepsOtherSections()
        {
            string document = Document;
            string other = Section(Document, "Other").ToString();

            // Text is null, so it writes no entry. Only a Count entry replaces the old Text, Count
            // and Ghost entries.
            TranslatorSimpToCDA.SaveSimps(ref document, new List<object> { new Note { Count = 7 } }, false);

            // Skip(1) drops the section's own code, leaving only the observation codes.
            Assert.Equal(new[] { "Count" }, Section(document, "Note").Descendants(Hl7 + "code").Skip(1).Select(c => (string)c.Attribute("code")));
            Assert.Equal("7", Section(document, "Note").Descendants(Hl7 + "value").Single().Value);
            Assert.Equal(other, Section(document, "Other").ToString());
        }

        [Fact]
        public void SaveSimps_AddsMissingSectionOnlyWithCreateMissing()
        {
            string skipped = Document;
            string added = Document;
            List<object> objects = new List<object> { new Vitals { Weight = 72.5 } };

            TranslatorSimpToCDA.SaveSimps(ref skipped, objects, false);
            TranslatorSimpToCDA.SaveSimps(ref added, objects, true);

            // Without createMissing the Vitals object is skipped. The document is only reparsed
            // and reformatted, so it equals the formatted original.
            Assert.Equal(XDocument.Parse(Document).ToString(), skipped);
            // A created section is appended as the last component of structuredBody.
            Assert.Equal("Vitals", (string)XDocument.Parse(added).Descendants(Hl7 + "structuredBody").Single()
                .Elements(Hl7 + "component").Last().Element(Hl7 + "section").Element(Hl7 + "title"));
        }

        [Fact]
        public void SaveSimps_IsReadBackByGenerateObjectsList()
        {
            string document = null;

            // The value "a < b" checks that XML escaping round-trips. The number 72.5, written in
            // the invariant culture, must convert back into double?.
            TranslatorSimpToCDA.SaveSimps(ref document, new List<object> { new Note { Text = "a < b", Count = 2 }, new Vitals { Weight = 72.5 } }, true);
            List<object> objects = TranslatorCDAToSimp.GenerateObjectsList(document, new List<Type> { typeof(Note), typeof(Vitals) }, false);

            Note note = Assert.IsType<Note>(objects[0]);
            Assert.Equal("a < b", note.Text);
            Assert.Equal(2, note.Count);
            Assert.Equal(72.5, Assert.IsType<Vitals>(objects[1]).Weight);
        }

        [Fact]
        public void AttachNarratives_WritesOneTextAfterTheTitle()
        {
            string document = Document;
            List<object> objects = new List<object> { new Note { Text = "fever", Count = 1 } };

            NarrativeGenerator.AttachNarratives(ref document, objects);
            objects[0] = new Note { Text = "cough", Count = 2 };
            // The second run must replace the first text rather than add another one.
            NarrativeGenerator.AttachNarratives(ref document, objects);

            XElement text = Assert.Single(Section(document, "Note").Elements(Hl7 + "text"));
            // The text is placed after the title, not after the code.
            Assert.Equal(Hl7 + "title", ((XElement)text.PreviousNode).Name);
            Assert.Equal(new[] { "Text: cough", "Count: 2" }, text.Descendants(Hl7 + "item").Select(i => i.Value));
        }

        private class Template : ITemplate
        {
            public string Name { get; set; }

            public string FilePath { get; set; }
        }

        [Fact]
        public void TemplatePackage_LoadsTheTemplateAssembly()
        {
            TemplatePackage package = new TemplatePackage();
            package.Initialize(new Template { Name = "Tests.afm", FilePath = typeof(CoreTests).Assembly.Location });
            package.LoadDependencies();
            // The file "Missing.afm" does not exist, so Initialize leaves Assembly null and
            // LoadDependencies returns at once.
            TemplatePackage missing = new TemplatePackage();
            missing.Initialize(new Template { Name = "Missing.afm", FilePath = "Missing.afm" });
            missing.LoadDependencies();

            Assert.Same(typeof(CoreTests).Assembly, package.Assembly);
            // Note is public, so it is among the test assembly's exported types.
            Assert.Contains(typeof(Note), package.GetTypes());
            Assert.Null(missing.Assembly);
            Assert.Null(missing.GetTypes());
        }
    }
}
