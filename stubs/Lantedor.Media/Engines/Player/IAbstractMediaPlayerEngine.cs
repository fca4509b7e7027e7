// Stub (maker's library): the media host API's base of player engines.
namespace Lantedor.Media.Engines.Player
{
    public interface IAbstractMediaPlayerEngine
    {
    }
}
