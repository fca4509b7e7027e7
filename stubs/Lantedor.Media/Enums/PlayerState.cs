// Stub (maker's library): the state a media player engine reports.
namespace Lantedor.Media.Enums
{
    public enum PlayerState
    {
        Stopped,
        Started,
    }
}
