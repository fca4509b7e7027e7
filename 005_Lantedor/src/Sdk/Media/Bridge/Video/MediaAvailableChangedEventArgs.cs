using System;
using System.Windows.Controls;

using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge.Video
{
	/// <summary>
	/// The Media Available Changed Event args.
	/// </summary>
	public class MediaAvailableChangedEventArgs : EventArgs, IDisposable
	{
		#region Variables
		/// <summary>
		/// Set once by Dispose, so later calls, including the finalizer's, do nothing.
		/// </summary>
		bool m_disposed;

		#endregion Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MediaAvailableChangedEventArgs"/> class.
		/// </summary>
		internal MediaAvailableChangedEventArgs()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="MediaAvailableChangedEventArgs"/> class.
		/// </summary>
		internal MediaAvailableChangedEventArgs(Lantedor.Sdk.Media.Video.MediaAvailableChangedEventArgs instance)
		{
			// The flag is read through this inner object; this wrapper has no setter.
			MediaAvailableChangedEventArgsInstance = instance;
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="MediaAvailableChangedEventArgs"/> is reclaimed by garbage collection.
		/// </summary>
		~MediaAvailableChangedEventArgs()
		{
			Dispose(false);
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets a value indicating whether media is available.
		/// </summary>
		/// <value>
		/// <c>true</c> if media is avaialable; otherwise, <c>false</c>.
		/// </value>
		public Boolean MediaAvailable
		{
			get
			{
				try
				{
					// Only SdkException is rewrapped. A null inner object, from the parameterless
					// constructor or after Dispose, throws NullReferenceException here instead.
					return MediaAvailableChangedEventArgsInstance.MediaAvailable;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the media available changed event arguments instance.
		/// </summary>
		/// <value>
		/// The media available changed event arguments instance.
		/// </value>
		protected internal Lantedor.Sdk.Media.Video.MediaAvailableChangedEventArgs MediaAvailableChangedEventArgsInstance { get; protected set; }

		#endregion Properties

		#region Methods
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Keeps the finalizer from running Dispose(false) again on an object already disposed.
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
				// Only the reference is dropped; the inner object is not disposed here, and the
				// disposing flag changes nothing.
				MediaAvailableChangedEventArgsInstance = null;
				m_disposed = true;
			}
		}
		#endregion Methods
	}
}
