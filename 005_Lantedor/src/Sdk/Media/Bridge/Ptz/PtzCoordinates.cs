/*
 * Read-only bridge view of internal PTZ coordinates: the coordinate type, converted to the bridge
 * PtzCoordinatesType, plus pan, tilt and zoom as doubles read straight from the wrapped instance.
 * Nothing is stored locally; every getter goes to the internal object, and an internal
 * SdkException becomes the bridge SdkException. There is no public constructor, so callers receive
 * instances rather than creating them.
 */
using System;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge.Ptz
{
    public class PtzCoordinates : IDisposable
    {
        private bool m_disposed;

        protected internal Lantedor.Sdk.Media.Ptz.PtzCoordinates PtzCoordinatesInstance { get; protected set; }

        public PtzCoordinatesType CoordinatesType
        {
            get
            {
                try { return PtzCoordinatesInstance.CoordinatesType.ToBridge(); }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Pan, Tilt and Zoom pass values through unchanged; this wrapper applies no range check or
        /// unit conversion.
        /// </summary>
        public double Pan
        {
            get
            {
                try { return PtzCoordinatesInstance.Pan; }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        public double Tilt
        {
            get
            {
                try { return PtzCoordinatesInstance.Tilt; }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        public double Zoom
        {
            get
            {
                try { return PtzCoordinatesInstance.Zoom; }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal PtzCoordinates()
        {

        }

        internal PtzCoordinates(Lantedor.Sdk.Media.Ptz.PtzCoordinates instance)
        {
            PtzCoordinatesInstance = instance;
        }

        ~PtzCoordinates()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Once this runs, CoordinatesType, Pan, Tilt and Zoom all throw NullReferenceException
        /// because the wrapped instance is null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                PtzCoordinatesInstance = null;
                m_disposed = true;
            }
        }
    }
}
