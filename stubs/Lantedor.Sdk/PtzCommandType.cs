// Stub (maker's library): the SDK's PTZ command type; its values are converted from the directory's command
// type by number (EnumerationConverter), no member being named.
namespace Lantedor.Sdk
{
    public enum PtzCommandType
    {
    }
}
