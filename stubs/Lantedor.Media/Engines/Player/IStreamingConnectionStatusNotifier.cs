// Stub (maker's library): an engine that tells its streaming connection status.
using System;
using Lantedor.Media.CustomEventArgs;

namespace Lantedor.Media.Engines.Player
{
    public interface IStreamingConnectionStatusNotifier
    {
        event EventHandler<StreamingConnectionStatusChangeEventArgs> StreamingStatusChange;
    }
}
