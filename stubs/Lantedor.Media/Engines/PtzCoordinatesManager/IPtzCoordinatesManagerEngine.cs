// Stub (maker's library): a PTZ coordinates engine as the media host holds it.
using System;

namespace Lantedor.Media.Engines.PtzCoordinatesManager
{
    public interface IPtzCoordinatesManagerEngine : IDisposable
    {
    }
}
