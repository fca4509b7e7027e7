// Stub (maker's library): internal media SDK type, new blocking configuration of a camera.
using System;

namespace Lantedor.Sdk.Media
{
    public class BlockCameraUpdatedEventArgs : EventArgs
    {
        public BlockCameraUpdatedEventArgs(MediaBlockingConfiguration configuration)
        {
            Configuration = configuration;
        }

        public MediaBlockingConfiguration Configuration { get; private set; }
    }
}
