using System;

namespace Lantedor.Sdk.Media.Bridge.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Resources : IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so the clearing step runs only once.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Gets or sets the Resources instance.
        /// </summary>
        protected internal Lantedor.Sdk.Media.Properties.Resources ResourcesInstance { get; protected set; }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        ///
        /// <value>
        /// The resource manager.
        /// </value>
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                try
                {
                    // The static members forward to the static members of the wrapped Resources
                    // class and never read ResourcesInstance. They therefore work without any
                    // instance and keep working after Dispose.
                    return Lantedor.Sdk.Media.Properties.Resources.ResourceManager;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        ///
        /// <value>
        /// The culture.
        /// </value>
        public static System.Globalization.CultureInfo Culture
        {
            get
            {
                try
                {
                    return Lantedor.Sdk.Media.Properties.Resources.Culture;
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
                    // This sets the shared static culture of the wrapped class, so it affects
                    // every user of that class in the process, not only this wrapper. The value,
                    // null included, is passed through as given.
                    Lantedor.Sdk.Media.Properties.Resources.Culture = value;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Gets the blocked camera.
        /// </summary>
        ///
        /// <value>
        /// The blocked camera.
        /// </value>
        public static System.Drawing.Bitmap BlockedCamera
        {
            get
            {
                try
                {
                    // Whether each read yields a new Bitmap is decided by the wrapped property,
                    // not by this layer.
                    return Lantedor.Sdk.Media.Properties.Resources.BlockedCamera;
                }
                catch (Lantedor.Sdk.SdkException ex)
                {
                    throw new Lantedor.Sdk.Bridge.SdkException(ex);
                }
            }
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.Properties.Resources instance from a
        /// Resources instance.
        /// </summary>
        internal Resources()
        {
        }

        /// <summary>
        /// Create a Lantedor.Sdk.Media.Bridge.Properties.Resources instance from a
        /// Resources instance.
        /// </summary>
        internal Resources(Lantedor.Sdk.Media.Properties.Resources instance)
        {
            // Stored only; none of the static members consult it.
            this.ResourcesInstance = instance;
        }

        /// <summary>
        /// Finalizes an instance of the Resources class.
        /// </summary>
        ~Resources()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this Resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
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
                // Clears the stored instance. The static members stay usable afterwards because
                // they never read it.
                this.ResourcesInstance = null;
                this.m_disposed = true;
            }
        }
    }
}
