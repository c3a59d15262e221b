/*
 * Scans for annotated classes under the given namespaces, passed as zero or more strings through
 * params, and exposes a settable Assembly.
 */
using System.Reflection;
using strange.framework.api;
using strange.extensions.mediation.api;
using strange.extensions.dispatcher.api;

namespace strange.extensions.implicitBind.api
{
    public interface IImplicitBinder
    {
        void ScanForAnnotatedClasses(params string[] usingNamespaces);
        Assembly Assembly { get; set; }
    }
}
