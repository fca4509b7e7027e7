// Stub (maker's library): marks a PTZ command that counts as PTZ activity (moves the camera).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PtzActivityAttribute : Attribute
    {
    }
}
