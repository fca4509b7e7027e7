using System;
using Lantedor.Sdk.Media.Extension.Bridge;
using Lantedor.Sdk.Media.Extension.Bridge.Contract;

namespace SampleMediaExtension
{
    /// <summary>
    /// What every sample extension shares: the members of IMediaExtension. A custom message that
    /// another extension of the same session propagated is printed with its sender.
    /// </summary>
    public abstract class SampleExtension : IMediaExtension
    {
        public string FriendlyName { get; set; }

        public IHostingContext HostingContext { get; set; }

        public bool IsHostedRemotely { get; set; }

        public virtual void InitializeExtension()
        {
        }

        public virtual void ResetState()
        {
        }

        public virtual void ReceiveCustomMessage(CustomMessage message)
        {
            Console.WriteLine("{0} ({1}): message '{2}' from {3}", GetType().Name, FriendlyName, message.GetContent<object>(), message.Source.Name);
        }

        public virtual void Dispose()
        {
        }
    }
}
