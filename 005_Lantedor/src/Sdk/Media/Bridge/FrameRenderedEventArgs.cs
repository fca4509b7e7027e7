using System;
using System.Windows.Controls;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
	/// <summary>
	/// Provides data for frame rendered event.
	/// </summary>
	public class FrameRenderedEventArgs : EventArgs, IDisposable
	{
		#region Variables

		/// <summary>
		/// Set once by Dispose, so later calls, including the finalizer's, do nothing.
		/// </summary>
		bool m_disposed;

		#endregion Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRenderedEventArgs"/> class.
		/// </summary>
		internal FrameRenderedEventArgs()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRenderedEventArgs"/> class.
		/// </summary>
		internal FrameRenderedEventArgs(Lantedor.Sdk.Media.FrameRenderedEventArgs instance)
		{
			// Every property reads and writes through this inner object.
			FrameRenderedEventArgsInstance = instance;
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="FrameRenderedEventArgs"/> is reclaimed by garbage collection.
		/// </summary>
		~FrameRenderedEventArgs()
		{
			Dispose(false);
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets or sets the time the frame was rendered.
		/// </summary>
		/// <value>
		/// The frame time.
		/// </value>
		public DateTime FrameTime
		{
			get
			{
				try
				{
					// Only SdkException is rewrapped. A null inner object, from the parameterless
					// constructor or after Dispose, throws NullReferenceException here instead.
					return FrameRenderedEventArgsInstance.FrameTime;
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
					// The time is stored on the shared inner object, so anyone else holding it
					// sees the change.
					FrameRenderedEventArgsInstance.FrameTime = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the frame rendered event arguments instance.
		/// </summary>
		/// <value>
		/// The frame rendered event arguments instance.
		/// </value>
		protected internal Lantedor.Sdk.Media.FrameRenderedEventArgs FrameRenderedEventArgsInstance { get; protected set; }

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
				// Only the reference is dropped; the inner object is not disposed here.
				FrameRenderedEventArgsInstance = null;
				m_disposed = true;
			}
		}
		#endregion Methods
	}
}
