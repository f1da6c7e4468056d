// Stands in for Prism 4's Microsoft.Practices.Prism.MefExtensions.Modularity.ModuleExportAttribute (Prism 4 is not
// served by any registry here): this project's own replacement, holding only what the repo calls.
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    /// <summary>
    /// Exports a class to MEF as an <see cref="IModule"/>, so the bootstrapper finds and initializes it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        public ModuleExportAttribute(Type moduleType)
            : base(typeof(IModule))
        {
        }
    }
}
