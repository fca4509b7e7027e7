/*
 * Forwards pan-tilt-zoom commands to the wrapped PTZ extension after translating the command
 * enumeration to the external SDK type; the engine holds nothing of its own to release.
 */
using Lantedor.Media.Video;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    internal sealed class ExtensionVideoPtzEngine : ExtensionVideoEngineBase<IPtzExtension>
    {
        public ExtensionVideoPtzEngine(IPtzExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session, capabilitySet)
        {
        }

        #region ExtensionVideoEngineBase members

        protected override void OnDispose()
        {
        }

        #endregion

        public void ControlPtz(PtzCommandType commandType, int arg1, int arg2)
        {
            // When Extension is null, the command is dropped without error.
            if (Extension != null)
            {
                // arg1 and arg2 pass through unchanged; only the command type is converted.
                Extension.ControlPtz(EnumerationConverter<Sdk.PtzCommandType>.ConvertToExternal(commandType), arg1, arg2);
            }
        }
    }
}
