using Lantedor.Sdk.Media.Ptz;
using System;

namespace Lantedor.Sdk.Media.Bridge.Ptz
{
    /// <summary>
    /// Specifies all the normalized ordinates that are available for a moment of time
    /// during a motion.
    /// </summary>
    /// <remarks>
    /// Values of "None" mean that the ordinate is N/A.
    /// </remarks>
    public class PtzNormalizedCoordinates : IDisposable
    {
        /// <summary>
        /// This key string is mapped by the normalized coordinates object to a double that represents
        /// the pan value in the spherical coordinate space. Pan is expected to range from
        /// -π to π.
        /// </summary>
        /// <see cref="PtzSpace.NormalizedSpherical"/>
        /// <see cref="ContainsSphericalSpacePanValue"/>
        /// <see cref="SphericalSpacePanValue"/>
        public const string SphericalSpacePanKey = "SphericalSpacePan";

        /// <summary>
        /// This key string is mapped by the normalized coordinates object to a double that represents
        /// the tilt / elevation value in the spherical coordinate space. Tilt is expected to range from
        /// -0.5 * π to 0.5 * π.
        /// </summary>
        /// <see cref="PtzSpace.NormalizedSpherical"/>
        /// <see cref="ContainsSphericalSpaceTiltValue"/>
        /// <see cref="SphericalSpaceTiltValue"/>
        public const string SphericalSpaceTiltKey = "SphericalSpaceTilt";

        /// <summary>
        /// This key string is mapped by the normalized coordinates object to a double that represents
        /// the zoom factor value in the spherical coordinate space. Zoom is expected to be greater than 0.0.
        /// </summary>
        /// <see cref="PtzSpace.NormalizedSpherical"/>
        /// <see cref="ContainsZoomFactorValue"/>
        /// <see cref="ZoomFactorValue"/>
        public const string ZoomFactorKey = "ZoomFactor";

        /// <summary>
        /// External category of pan ordinates that cannot be mapped to
        /// an internal ordinate.
        /// </summary>
        public const string UnknownSpacePanKey = "UnknownSpacePan";

        /// <summary>
        /// External category of tilt ordinates that cannot be mapped to
        /// an internal ordinate.
        /// </summary>
        public const string UnknownSpaceTiltKey = "UnknownSpaceTilt";

        /// <summary>
        /// External category of zoom ordinates that cannot be mapped to
        /// an internal ordinate.
        /// </summary>
        public const string UnknownSpaceZoomKey = "UnknownSpaceZoom";

        /// <summary>
        /// Guards Dispose(bool) so the clearing step runs only once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Gets or sets the PtzNormalizedCoordinates instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinates PtzNormalizedCoordinatesInstance { get; protected set; }

        /// <summary>
        /// Returns or sets the value for the given key.
        /// </summary>
        ///
        /// <value>
        /// The value for the given key.
        /// </value>
        ///
        /// <param name="coordinateKey">
        /// The coordinates ordinate key to look for.
        /// </param>
        ///
        /// <remarks>
        /// Returns <see langword="null"/> if the key could not be found.
        /// Throws an exception if the key is null.
        /// </remarks>
        public string this[string coordinateKey]
        {
            get
            {
                // The indexer is the only member in this class with no catch block. An
                // SdkException raised by the wrapped object therefore reaches the caller as
                // Lantedor.Sdk.SdkException, not the bridge type. Values travel as strings, not the
                // doubles the typed properties return.
                return this.PtzNormalizedCoordinatesInstance[coordinateKey];
            }

            set
            {
                // As with the getter, a failing write surfaces the wrapped object's own exception
                // type, unwrapped.
                this.PtzNormalizedCoordinatesInstance[coordinateKey] = value;
            }
        }

        /// <summary>
        /// Returns true if the coordinates object contains a value for the
        /// spherical space pan ordinate.
        /// </summary>
        public bool ContainsSphericalSpacePanValue
        {
            get
            {
                try
                {
                    // Every member below follows one pattern: forward to the wrapped object, and
                    // rethrow only Lantedor.Sdk.SdkException as a bridge SdkException built from
                    // the original. Other exceptions pass through unchanged, including the
                    // NullReferenceException thrown once Dispose has cleared the wrapped
                    // reference.
                    return this.PtzNormalizedCoordinatesInstance.ContainsSphericalSpacePanValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the value for the spherical space pan ordinate, this value represents
        /// the angular position of the view on the horizontal plane.
        /// </summary>
        public double SphericalSpacePanValue
        {
            get
            {
                try
                {
                    // Check ContainsSphericalSpacePanValue first; the wrapped getter decides what
                    // happens when no pan is stored. The expected range is −π to π, about −3.1416
                    // to 3.1416 radians, so a quarter turn is about ±1.5708.
                    return this.PtzNormalizedCoordinatesInstance.SphericalSpacePanValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    // The value is handed over as given; this layer does not clamp or check it
                    // against −π..π.
                    this.PtzNormalizedCoordinatesInstance.SphericalSpacePanValue = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Returns true if the coordinates object contains a value for the
        /// spherical space tilt ordinate.
        /// </summary>
        public bool ContainsSphericalSpaceTiltValue
        {
            get
            {
                try
                {
                    return this.PtzNormalizedCoordinatesInstance.ContainsSphericalSpaceTiltValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the value for the spherical space tilt ordinate, this value represents
        /// the angular position of the view on the vertical plane.
        /// </summary>
        public double SphericalSpaceTiltValue
        {
            get
            {
                try
                {
                    // The expected range is −π/2 to π/2, about −1.5708 to 1.5708, half the span of
                    // pan.
                    return this.PtzNormalizedCoordinatesInstance.SphericalSpaceTiltValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    // Passed through as given; no clamping to −π/2..π/2 happens in this layer.
                    this.PtzNormalizedCoordinatesInstance.SphericalSpaceTiltValue = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Returns true if the coordinates object contains a value for the
        /// zoom factor ordinate.
        /// </summary>
        public bool ContainsZoomFactorValue
        {
            get
            {
                try
                {
                    return this.PtzNormalizedCoordinatesInstance.ContainsZoomFactorValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the value for the zoom factor ordinate.
        /// </summary>
        public double ZoomFactorValue
        {
            get
            {
                try
                {
                    // Expected to be greater than 0.0. A zero or negative factor is not rejected
                    // by this layer; any check is up to the wrapped object.
                    return this.PtzNormalizedCoordinatesInstance.ZoomFactorValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    // Written straight through, so 0.0 or a negative value reaches the wrapped
                    // object unchanged.
                    this.PtzNormalizedCoordinatesInstance.ZoomFactorValue = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Returns true if the coordinates object contains a value for the
        /// unknown space pan ordinate.
        /// </summary>
        public bool ContainsUnknownSpacePanValue
        {
            get
            {
                try
                {
                    return this.PtzNormalizedCoordinatesInstance.ContainsUnknownSpacePanValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// An external camera pan value. Use only if ContainsUnknownPanValue returns true.
        /// </summary>
        /// <remarks>
        /// This value is only present if the motion instance was constructed with a raw value for pan
        /// that could not be mapped to Security Center's internal coordinate space.  The format of this
        /// value is currently not specified and will parse as a double currently, but certainly will
        /// not be a camera's pan value factory implementation as it comes out of its factory to
        /// Security Center.
        /// </remarks>
        public double UnknownSpacePanValue
        {
            get
            {
                try
                {
                    // This is a raw value that could not be mapped into the normalized space. It
                    // has no stated unit or range, so it is not comparable with
                    // SphericalSpacePanValue. Check ContainsUnknownSpacePanValue before reading.
                    return this.PtzNormalizedCoordinatesInstance.UnknownSpacePanValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    this.PtzNormalizedCoordinatesInstance.UnknownSpacePanValue = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Returns true if the coordinates object contains a value for the
        /// unknown space tilt ordinate.
        /// </summary>
        public bool ContainsUnknownSpaceTiltValue
        {
            get
            {
                try
                {
                    return this.PtzNormalizedCoordinatesInstance.ContainsUnknownSpaceTiltValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// An external camera tilt value. Use only if ContainsUnknownTiltValue returns true.
        /// </summary>
        /// <remarks>
        /// This value is only present if the motion instance was constructed with a raw value for tilt
        /// that could not be mapped to Security Center's internal coordinate space.  The format of this
        /// value is currently not specified and will parse as a double currently, but certainly will
        /// not be a camera's tilt value factory implementation as it comes out of its factory to
        /// Security Center.
        /// </remarks>
        public double UnknownSpaceTiltValue
        {
            get
            {
                try
                {
                    // A raw tilt outside the normalized space, with no stated unit, so it cannot
                    // be compared with SphericalSpaceTiltValue.
                    return this.PtzNormalizedCoordinatesInstance.UnknownSpaceTiltValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    this.PtzNormalizedCoordinatesInstance.UnknownSpaceTiltValue = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Returns true if the coordinates object contains a value for the
        /// unknown space zoom ordinate.
        /// </summary>
        public bool ContainsUnknownSpaceZoomValue
        {
            get
            {
                try
                {
                    return this.PtzNormalizedCoordinatesInstance.ContainsUnknownSpaceZoomValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// An external camera zoom value.  Use only if ContainsUnknownZoomValue returns true.
        /// </summary>
        /// <remarks>
        /// This value is only present if the motion instance was constructed with a raw value for zoom
        /// that could not be mapped to Security Center's internal coordinate space.  The format of this
        /// value is currently not specified and will parse as a double currently, but certainly will
        /// not be a camera's zoom value factory implementation as it comes out of its factory to
        /// Security Center.
        /// </remarks>
        public double UnknownSpaceZoomValue
        {
            get
            {
                try
                {
                    // A raw zoom outside the normalized space, so it cannot be compared with
                    // ZoomFactorValue.
                    return this.PtzNormalizedCoordinatesInstance.UnknownSpaceZoomValue;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }

            set
            {
                try
                {
                    this.PtzNormalizedCoordinatesInstance.UnknownSpaceZoomValue = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.PtzNormalizedCoordinates instance from a
        /// PtzNormalizedCoordinates instance.
        /// </summary>
        /// <param name="instance">
        /// A PtzNormalizedCoordinates instance.
        /// </param>
        internal PtzNormalizedCoordinates(Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinates instance)
        {
            // Every instance member dereferences this reference. The public constructor always
            // supplies one; an internal caller passing null gets a NullReferenceException on first
            // access.
            this.PtzNormalizedCoordinatesInstance = instance;
        }

        /// <summary>
        /// Creates an empty normalized coordinate set.
        /// </summary>
        public PtzNormalizedCoordinates()
            : this(new Lantedor.Sdk.Media.Ptz.PtzNormalizedCoordinates())
        {
        }

        /// <summary>
        /// Determines whether the PtzNormalizedCoordinates contains the coordinate key.
        /// </summary>
        ///
        /// <param name="coordinateKey">
        /// The coordinate key to look for.
        /// </param>
        ///
        /// <returns>
        /// true if the coordinate key is found; false otherwise.
        /// </returns>
        public bool ContainsKey(string coordinateKey)
        {
            try
            {
                // What happens with a null key is decided by the wrapped ContainsKey. Per the
                // indexer remarks, a null key throws.
                var toReturn = this.PtzNormalizedCoordinatesInstance.ContainsKey(coordinateKey);
                // default(bool) is false, so both branches yield toReturn: the result is exactly
                // what the wrapped ContainsKey returned.
                return Equals(toReturn, false) ? default(bool) : toReturn;
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Gets the value associated with the specified coordinate key.
        /// </summary>
        ///
        /// <param name="coordinateKey">
        /// The coordinate key whose value to get.
        /// </param>
        /// <param name="coordinateValue">
        /// When this method returns, the value associated with the specified ordinate key, if the
        /// ordinate key is found; otherwise, returns <see langword="null"/>. This parameter is passed
        /// uninitialized.
        /// </param>
        ///
        /// <returns>
        /// true if the PtzNormalizedCoordinates contains an element with the specified key;
        /// true if the ordinate key is found; false otherwise.
        /// </returns>
        public bool TryGetValue(string coordinateKey, out string coordinateValue)
        {
            try
            {
                // The out value is whatever the wrapped TryGetValue assigned. Per the parameter
                // docs, it is null when the key is absent.
                var toReturn = this.PtzNormalizedCoordinatesInstance.TryGetValue(coordinateKey, out coordinateValue);
                // As in ContainsKey, both branches return toReturn unchanged.
                return Equals(toReturn, false) ? default(bool) : toReturn;
            }
            catch (Lantedor.Sdk.SdkException ex)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(ex);
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="Lantedor.Sdk.Media.Bridge.Ptz.PtzNormalizedCoordinates"/> class.
        /// </summary>
        ~PtzNormalizedCoordinates()
        {
            // Runs only when Dispose was never called, because Dispose suppresses finalization. It
            // only drops the reference; the wrapped object is not disposed from here.
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this <see cref="Lantedor.Sdk.Media.Bridge.Ptz.PtzNormalizedCoordinates"/>.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Keeps the finalizer from running Dispose(false) a second time after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        ///
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.m_disposed == false)
            {
                // Only the reference is cleared; the wrapped object itself is not disposed. After
                // this, every instance member throws NullReferenceException.
                this.PtzNormalizedCoordinatesInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
