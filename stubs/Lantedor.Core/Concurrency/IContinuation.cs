// Stub (maker's library): a step of a call flow (an enumerator of continuations) that the media thread resumes.
namespace Lantedor.Concurrency
{
    public interface IContinuation
    {
    }
}
