using System;
using System.Collections.Generic;
using MinoTia.aFine.Templates;

namespace MinoTia.aFine.Tools
{
    /// <summary>
    /// A template package whose types are the forms it holds.
    /// </summary>
    public class FormularPackage : TemplatePackage
    {
        public override List<Type> GetTypes()
        {
            List<Type> types = base.GetTypes();
            return types == null ? null : types.FindAll(type => type.IsSubclassOf(typeof(Formular)));
        }
    }
}
