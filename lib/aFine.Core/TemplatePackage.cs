using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MinoTia.aFine.Interfaces;

namespace MinoTia.aFine.Templates
{
    /// <summary>
    /// A template and the compiled assembly that its file holds.
    /// </summary>
    public class TemplatePackage : IDisposable
    {
        private ITemplate _template;
        private Assembly _assembly;

        public ITemplate Template
        {
            get { return _template; }
        }

        public Assembly Assembly
        {
            get { return _assembly; }
        }

        /// <summary>
        /// Keeps the template and loads the assembly at its FilePath; Assembly stays null when
        /// there is no such file.
        /// </summary>
        public void Initialize(ITemplate template)
        {
            _template = template;
            if (File.Exists(template.FilePath))
            {
                _assembly = Assembly.LoadFrom(template.FilePath);
            }
        }

        /// <summary>
        /// Loads each assembly that the template's assembly references and that stands as a .dll
        /// beside the template file.
        /// </summary>
        public void LoadDependencies()
        {
            if (_assembly == null)
            {
                return;
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(_template.FilePath));
            foreach (AssemblyName reference in _assembly.GetReferencedAssemblies())
            {
                string path = Path.Combine(folder, reference.Name + ".dll");
                if (File.Exists(path))
                {
                    Assembly.LoadFrom(path);
                }
            }
        }

        /// <returns>the assembly's exported types, or null without an assembly</returns>
        public virtual List<Type> GetTypes()
        {
            return _assembly == null ? null : new List<Type>(_assembly.GetExportedTypes());
        }

        public void Dispose()
        {
            _template = null;
            _assembly = null;
        }
    }
}
