/*
 * Bridge contract for an ActiveX video control: given a live URL, engine and WPF Canvas, it
 * reports capabilities and cleans up.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Video
{
    using Lantedor.Sdk.Bridge;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public interface IActiveXControlExtension : IMediaExtension, IDisposable
    {
        ActiveXCapabilities Capabilities { get; }
        bool Initialize(string liveUrl, IEngine engine, Canvas videoContainer);
        void Clean();
    }
}
