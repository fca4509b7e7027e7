// Stub (maker's library): the public SDK engine, wrapping the internal engine (Lantedor.Sdk.Engine, a stand-in).
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Lantedor.Sdk.Media.Bridge")]

namespace Lantedor.Sdk.Bridge
{
    public interface IEngine
    {
        IAsyncResult BeginLogOn(string server, string username, string password);

        bool EndLogOn(IAsyncResult asyncResult);
    }

    public class Engine : IEngine
    {
        public Engine() : this(new Lantedor.Sdk.Engine()) { }

        public Engine(Lantedor.Sdk.Engine instance)
        {
            EngineInstance = instance;
        }

        protected internal Lantedor.Sdk.Engine EngineInstance { get; protected set; }

        public IAsyncResult BeginLogOn(string server, string username, string password)
        {
            return EngineInstance.BeginLogOn(server, username, password);
        }

        public bool EndLogOn(IAsyncResult asyncResult)
        {
            return EngineInstance.EndLogOn(asyncResult);
        }
    }
}
