/*
 * Creates analog monitor controllers through a wrapped inner factory. The engine argument is
 * converted to its inner form, the result is converted to a bridge controller, and inner
 * SdkExceptions are rethrown as bridge SdkExceptions. Disposing only drops the reference to the
 * inner factory.
 */
using System;
using Lantedor.Sdk.Bridge;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge.AnalogMonitor
{
    using Engine = Lantedor.Sdk.Bridge.Engine;

    public class AnalogMonitorControllerFactory : IAnalogMonitorControllerFactory, IDisposable
    {
        private bool m_disposed;

        protected internal Sdk.Media.AnalogMonitor.AnalogMonitorControllerFactory AnalogMonitorControllerFactoryInstance
        {
            get;
            protected set;
        }

        internal AnalogMonitorControllerFactory(Sdk.Media.AnalogMonitor.AnalogMonitorControllerFactory instance)
        {
            AnalogMonitorControllerFactoryInstance = instance;
        }

        /// <summary>
        /// Builds a fresh inner factory, so each instance created this way gets its own.
        /// </summary>
        public AnalogMonitorControllerFactory()
            : this(new Sdk.Media.AnalogMonitor.AnalogMonitorControllerFactory())
        {
        }

        public AnalogMonitorController CreateAnalogMonitorController(Engine engine, Guid pluginRoleGuid)
        {
            try
            {
                Sdk.Media.AnalogMonitor.AnalogMonitorController analogMonitorController = AnalogMonitorControllerFactoryInstance.CreateAnalogMonitorController(engine.ToInternal(), pluginRoleGuid);
                // A null inner result stays null and is not converted.
                return object.Equals(analogMonitorController, null) ? null : analogMonitorController.ToBridge();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        ~ AnalogMonitorControllerFactory()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once, because later calls see m_disposed and return. The inner factory is released
        /// but not disposed, and after this the instance property is null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                AnalogMonitorControllerFactoryInstance = null;
                m_disposed = true;
            }
        }
    }
}
