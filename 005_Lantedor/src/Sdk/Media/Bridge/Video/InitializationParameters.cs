using System;
using System.Windows.Controls;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge.Video
{
	/// <summary>
	/// The Initialization Parameters.
	/// </summary>
	public class InitializationParameters : IDisposable
	{
		#region Variables

		/// <summary>
		/// Set once by Dispose, so later calls, including the finalizer's, do nothing.
		/// </summary>
		bool m_disposed;

		#endregion Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="InitializationParameters"/> class.
		/// </summary>
		internal InitializationParameters()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="InitializationParameters"/> class.
		/// </summary>
		internal InitializationParameters(Lantedor.Sdk.Media.Video.InitializationParameters instance)
		{
			// All six settings live on this inner object; the wrapper stores none of them itself.
			InitializationParametersInstance = instance;
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="InitializationParameters"/> is reclaimed by garbage collection.
		/// </summary>
		~InitializationParameters()
		{
			Dispose(false);
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets or sets the audio URI.
		/// </summary>
		/// <value>The audio URI.</value>
		public String AudioUri
		{
			get
			{
				try
				{
					// Only SdkException is rewrapped. A null inner object, from the parameterless
					// constructor or after Dispose, throws NullReferenceException here instead.
					return InitializationParametersInstance.AudioUri;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
			set
			{
				try
				{
					// No check is made here, so null or empty strings go straight to the inner
					// object. Whatever it throws as SdkException comes back rewrapped.
					InitializationParametersInstance.AudioUri = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether video rendering is disabled.
		/// </summary>
		/// <value><c>True</c> if video renderless, <c>false</c> otherwise.</value>
		public Boolean IsRenderlessOutput
		{
			get
			{
				try
				{
					return InitializationParametersInstance.IsRenderlessOutput;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
			set
			{
				try
				{
					// Written straight to the inner object; this wrapper keeps no copy to fall
					// back on.
					InitializationParametersInstance.IsRenderlessOutput = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the physical address.
		/// </summary>
		/// <value>The physical address.</value>
		public String PhysicalAddress
		{
			get
			{
				try
				{
					return InitializationParametersInstance.PhysicalAddress;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
			set
			{
				try
				{
					// No format check is made here; the string goes to the inner object as given.
					InitializationParametersInstance.PhysicalAddress = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the rendering surface.
		/// </summary>
		/// <value>The rendering surface.</value>
		public Canvas RenderingSurface
		{
			get
			{
				try
				{
					// Returns whatever Canvas the inner object holds, which may be null if none
					// was set.
					return InitializationParametersInstance.RenderingSurface;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
			set
			{
				try
				{
					// The Canvas reference is handed on as given; this wrapper neither inspects
					// nor changes the element.
					InitializationParametersInstance.RenderingSurface = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to stretch the video or not.
		/// </summary>
		/// <value>True to stretch, false otherwise.</value>
		public Boolean StretchVideo
		{
			get
			{
				try
				{
					return InitializationParametersInstance.StretchVideo;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
			set
			{
				try
				{
					// Written straight to the inner object, like the other settings.
					InitializationParametersInstance.StretchVideo = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the video URI.
		/// </summary>
		/// <value>The video URI.</value>
		public String VideoUri
		{
			get
			{
				try
				{
					return InitializationParametersInstance.VideoUri;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
			set
			{
				try
				{
					InitializationParametersInstance.VideoUri = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the initialization parameters instance.
		/// </summary>
		/// <value>The initialization parameters instance.</value>
		protected internal Lantedor.Sdk.Media.Video.InitializationParameters InitializationParametersInstance { get; protected set; }

		#endregion Properties

		#region Methods
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize( this );
		}
		
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose( Boolean disposing )
		{
			if ( m_disposed == false )
			{
				// Only the reference is dropped; the inner object and its Canvas are not disposed
				// here, and the disposing flag changes nothing.
				InitializationParametersInstance = null;
				m_disposed = true;
			}
		}
		#endregion Methods
	}
}
