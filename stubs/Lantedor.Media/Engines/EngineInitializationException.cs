// Stub (maker's library): a media engine that could not be created or initialized.
using System;

namespace Lantedor.Media.Engines
{
    [Serializable]
    public class EngineInitializationException : Exception
    {
        public EngineInitializationException(string message)
            : base(message)
        {
        }
    }
}
