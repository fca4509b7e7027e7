using System;
using System.Windows.Controls;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge.Video
{
	/// <summary>
	/// The Frame Received Event Args.
	/// </summary>
	public class FrameReceivedEventArgs : EventArgs, IDisposable
	{
		#region Variables

		/// <summary>
		/// Set once by Dispose, so later calls, including the finalizer's, do nothing.
		/// </summary>
		bool m_disposed;

		#endregion Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameReceivedEventArgs"/> class.
		/// </summary>
		internal FrameReceivedEventArgs()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameReceivedEventArgs"/> class.
		/// </summary>
		internal FrameReceivedEventArgs(Lantedor.Sdk.Media.Video.FrameReceivedEventArgs instance)
		{
			// The public constructor also ends here after building a fresh inner object from the
			// frame time and key-frame flag, so instances it creates start with a non-null inner
			// object.
			FrameReceivedEventArgsInstance = instance;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameReceivedEventArgs" /> class.
		/// </summary>
		/// <param name="frameTime">The time the frame was received.</param>
		/// <param name="isKeyFrame">true if the frame is a key frame</param>
		public FrameReceivedEventArgs(DateTime frameTime, bool isKeyFrame)
			: this(new Lantedor.Sdk.Media.Video.FrameReceivedEventArgs(frameTime, isKeyFrame))
		{
		}
		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="FrameReceivedEventArgs"/> is reclaimed by garbage collection.
		/// </summary>
		~FrameReceivedEventArgs()
		{
			Dispose(false);
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the Time The Frame Was Received.
		/// </summary>
		/// <value>The frame time.</value>
		public DateTime FrameTime
		{
			get
			{
				try
				{
					// Only SdkException is rewrapped. With a null inner object, from the
					// parameterless constructor or after Dispose, this throws
					// NullReferenceException instead.
					return FrameReceivedEventArgsInstance.FrameTime;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the frame is a key frame.
		/// </summary>
		/// <value><c>true</c> if the frame is a key frame; otherwise, <c>false</c>.</value>
		public Boolean IsKeyFrame
		{
			get
			{
				try
				{
					// This wrapper has no setter; public callers supply the flag through the
					// constructor.
					return FrameReceivedEventArgsInstance.IsKeyFrame;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the frame received event arguments instance.
		/// </summary>
		/// <value>
		/// The frame received event arguments instance.
		/// </value>
		protected internal Lantedor.Sdk.Media.Video.FrameReceivedEventArgs FrameReceivedEventArgsInstance { get; protected set; }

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
				FrameReceivedEventArgsInstance = null;
				m_disposed = true;
			}
		}
		#endregion Methods
	}
}
