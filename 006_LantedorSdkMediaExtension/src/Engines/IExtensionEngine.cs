/*
 * Engine hooks to reset, attach and detach an extension and set its event dispatcher.
 */
using System.Windows.Threading;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    internal interface IExtensionEngine
    {
        void ResetExtensionState();

        void AttachExtension();

        void DetachExtension();

        void SetEventDispatcher(Dispatcher dispatcher);
    }
}
