// Stub (maker's library): the type that the omnp video engine names in a using alias without using it.
namespace System
{
    public static class InternalNameOf
    {
    }
}
