// Stub (maker's library): the state a media player engine reports.
namespace Lantedor.Media
{
    public enum PlayerState
    {
        Stopped,
        Started,
    }
}
