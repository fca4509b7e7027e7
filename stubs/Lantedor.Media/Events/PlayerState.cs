// Stand-in (media engine): the state of a MediaPlayerProxy.
namespace Lantedor.Media.Events
{
    public enum PlayerState
    {
        Stopped,
        Started,
        Failed,
        End
    }
}
