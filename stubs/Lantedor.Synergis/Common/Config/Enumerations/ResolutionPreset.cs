// Stub (maker's library): the video resolution presets of the maker's configuration enumerations.
namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public enum ResolutionPreset
    {
        HighResolution,
        MediumResolution,
        LowResolution,
    }
}
