/*
 * Converts a bridge object to its internal type; TInternal is covariant (out).
 */
namespace Lantedor.Sdk.Media.Extension.Bridge
{
    internal interface IToInternalable<out TInternal>
    {
        TInternal ToInternal();
    }
}
