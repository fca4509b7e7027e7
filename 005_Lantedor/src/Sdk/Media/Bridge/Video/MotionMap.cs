using System;

namespace Lantedor.Sdk.Media.Bridge.Video
{
    /// <summary>
    /// Represents the movement detected in an object.
    /// </summary>
    public class MotionMap : IDisposable
    {
        /// <summary>
        /// Set by Dispose; repeated Dispose calls and the finalizer then do nothing.
        /// </summary>
        private bool m_disposed;
        /// <summary>Gets the internal instance of the underlying object.</summary>
        protected internal Lantedor.Sdk.Media.Video.MotionMap MotionMapInstance { get; protected set; }

        /// <summary>
        /// Gets or sets the error status of the motion detection process associated to this instance.
        /// </summary>
        /// <value>
        /// The error of the motion detection process.
        /// </value>
        public Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError Error
        {
            get
            {
                try
                {
                    // The error status is converted between the inner and bridge enumerations on
                    // every read and write; nothing is cached here.
                    return MotionMapInstance.Error.ToBridge();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    MotionMapInstance.Error = value.ToInternal();
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the height of the video frame before being divided into the macroblocks.
        /// </summary>
        public int Height
        {
            get
            {
                try
                {
                    return MotionMapInstance.Height;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // Forwarded with no check here. Keeping it consistent with the macroblock size
                    // and the bit array is left to the inner map.
                    MotionMapInstance.Height = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of each macroblock.
        /// </summary>
        public byte MacroBlockHeight
        {
            get
            {
                try
                {
                    return MotionMapInstance.MacroBlockHeight;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    // Stored by the inner map as given; this wrapper does not check it against the
                    // frame dimensions.
                    MotionMapInstance.MacroBlockHeight = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }
        /// <summary>
        /// Gets or sets the width of each macroblock.
        /// </summary>
        public byte MacroBlockWidth
        {
            get
            {
                try
                {
                    return MotionMapInstance.MacroBlockWidth;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    MotionMapInstance.MacroBlockWidth = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the total number of blocks in the object (width x height).
        /// </summary>
        public int TotalBlockCount
        {
            get
            {
                try
                {
                    // Read from the inner map on every access; this wrapper adds no caching.
                    return MotionMapInstance.TotalBlockCount;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the number of bits set to 'true' in the object, which represents a motion.
        /// </summary>
        public int TotalMotionBlockCount
        {
            get
            {
                try
                {
                    return MotionMapInstance.TotalMotionBlockCount;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets the values contained in the bitmap of the motion map in a BitArray.
        /// </summary>
        public System.Collections.BitArray Values
        {
            get
            {
                try
                {
                    // Returns the bit array exposed by the inner map, with no conversion in this
                    // wrapper.
                    return MotionMapInstance.Values;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the width of the video frame before being divided into the macroblocks.
        /// </summary>
        public int Width
        {
            get
            {
                try
                {
                    return MotionMapInstance.Width;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    MotionMapInstance.Width = value;
                }
                catch (Lantedor.Sdk.SdkException e)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(e);
                }
            }
        }

        /// <summary>
        /// Wraps an existing inner map. Every property and method goes straight to it, so changes
        /// made through the inner reference show through this wrapper.
        /// </summary>
        internal MotionMap(Lantedor.Sdk.Media.Video.MotionMap instance)
        {
            MotionMapInstance = instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionMap"/> class.
        /// </summary>
        public MotionMap() :
            this(new Lantedor.Sdk.Media.Video.MotionMap())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionMap"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="macroBlockWidth">Width of the macro block.</param>
        /// <param name="macroBlockHeight">Height of the macro block.</param>
        /// <param name="error">The error.</param>
        /// <param name="values">The values.</param>
        public MotionMap(int width, int height, byte macroBlockWidth, byte macroBlockHeight, Lantedor.Sdk.Media.Bridge.Video.MotionDetectionError error, System.Collections.BitArray values) :
            this(new Lantedor.Sdk.Media.Video.MotionMap(width, height, macroBlockWidth, macroBlockHeight, error.ToInternal(), values))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionMap"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="values">The values.</param>
        public MotionMap(int width, int height, System.Collections.BitArray values) :
            this(new Lantedor.Sdk.Media.Video.MotionMap(width, height, values))
        {
        }

        /// <summary>
        /// Adds a vector to the internal bitmap.
        /// </summary>
        /// <param name="x">The x coord.</param>
        /// <param name="y">The y coord.</param>
        /// <param name="vx">The velocity vector X.</param>
        /// <param name="vy">The velocity vector Y.</param>
        public void AddVector(int x, int y, float vx, float vy)
        {
            try
            {
                // Coordinates and velocities are forwarded unchecked. Whether an out-of-range
                // point throws is decided by the inner map, and only its SDK exception is
                // converted.
                MotionMapInstance.AddVector(x, y, vx, vy);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Flips the bitmap which means bit 0 becomes bit 1 and vis-versa.
        /// </summary>
        public void Flip()
        {
            try
            {
                MotionMapInstance.Flip();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        /// <param name="rect">The rect.</param>
        public void GetRectangle(out System.Windows.Rect rect)
        {
            try
            {
                // The rectangle is written by the inner call; this wrapper neither reads nor
                // adjusts it.
                MotionMapInstance.GetRectangle(out rect);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Indicates if motion occurs for the specified item.
        /// </summary>
        /// <param name="x">The X value.</param>
        /// <param name="y">The Y value.</param>
        /// <returns>Returns true if motion is present at the specified point in the map.</returns>
        public Boolean IsMotion(int x, int y)
        {
            try
            {
                var _i_ = MotionMapInstance.IsMotion(x, y);
                // Both branches give the inner result, so the returned value is that result
                // unchanged.
                return Equals(_i_, false)? false : _i_;
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Resets the motion map.
        /// </summary>
        public void Reset()
        {
            try
            {
                MotionMapInstance.Reset();
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Sets all bits to the specified value.
        /// </summary>
        /// <param name="bit">The bit value.</param>
        public void SetAll(Boolean bit)
        {
            try
            {
                MotionMapInstance.SetAll(bit);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Sets the dimensions of the motion map.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void SetMapDimensions(int width, int height)
        {
            try
            {
                MotionMapInstance.SetMapDimensions(width, height);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Sets the motion for the specified item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="isMotionOn">if set to <c>true</c> [is motion on].</param>
        public void SetMotion(int index, Boolean isMotionOn)
        {
            try
            {
                // This overload addresses a bit by its flat index, the other by x and y. Both go
                // to the inner map with no bounds check here.
                MotionMapInstance.SetMotion(index, isMotionOn);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// Sets the motion.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="isMotionOn">if set to <c>true</c> [is motion on].</param>
        public void SetMotion(int x, int y, Boolean isMotionOn)
        {
            try
            {
                MotionMapInstance.SetMotion(x, y, isMotionOn);
            }
            catch (Lantedor.Sdk.SdkException e)
            {
                throw new Lantedor.Sdk.Bridge.SdkException(e);
            }
        }

        #region Dispose

        /// <remarks>Releases the managed objects if not already released.</remarks>
        ~MotionMap()
        {
            Dispose(false);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary/>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
                return;
            // The inner map is released but not disposed. After this, every member throws
            // NullReferenceException.
            MotionMapInstance = null;
            m_disposed = true;
        }

        #endregion Dispose
    }
}
