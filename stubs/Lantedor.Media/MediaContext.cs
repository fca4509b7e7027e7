// Stub (maker's library): the media context that groups the engines of one tile; engines of the same context share it.
namespace Lantedor.Media
{
    public class MediaContext
    {
        public MediaContext(int number)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }
}
