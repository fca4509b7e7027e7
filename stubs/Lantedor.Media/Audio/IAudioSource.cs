// Stub (maker's library): a sound source a recorder engine sends, and the factory that makes it.
namespace Lantedor.Media.Audio
{
    public interface IAudioSource
    {
    }

    public interface IAudioSourceFactory
    {
    }
}
