using System;

namespace MinoTia.DocumentManagement
{
    /// <summary>
    /// The patient a document is about, as the patient banner shows it.
    /// </summary>
    public class RecordTarget
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public DateTime BirthDate { get; set; }

        public string Gender { get; set; }
    }
}
