// Stands in for Prism 4's Microsoft.Practices.Prism.MefExtensions.MefServiceLocatorAdapter (Prism 4 is not served by any
// registry here): this project's own replacement, holding only what the repo calls.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Lets <see cref="ServiceLocator"/> resolve from the MEF container. A key is a MEF contract name; asked for
    /// <see cref="object"/> with a key, any export under that contract name answers (this is how navigation finds a view
    /// by its name).
    /// </summary>
    internal sealed class MefServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly CompositionContainer _container;

        public MefServiceLocatorAdapter(CompositionContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.GetExports(serviceType, null, key).Single().Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.GetExports(serviceType, null, null).Select(export => export.Value);
        }
    }
}
