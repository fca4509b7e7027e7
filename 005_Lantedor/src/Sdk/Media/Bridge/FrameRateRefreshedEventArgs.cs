using System;
using System.Linq;
using System.Windows.Controls;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
	/// <summary>
	/// The framerate refreshed event args.
	/// </summary>
	public class FrameRateRefreshedEventArgs : EventArgs, IDisposable
	{
		#region Variables

		/// <summary>
		/// Set once by Dispose, so later calls, including the finalizer's, do nothing.
		/// </summary>
		bool m_disposed;

		#endregion Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRateRefreshedEventArgs"/> class.
		/// </summary>
		internal FrameRateRefreshedEventArgs()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FrameRateRefreshedEventArgs"/> class.
		/// </summary>
		internal FrameRateRefreshedEventArgs(Lantedor.Sdk.Media.FrameRateRefreshedEventArgs instance)
		{
			// Every property reads and writes through this inner object.
			FrameRateRefreshedEventArgsInstance = instance;
		}
		/// <summary>
		/// Frame rate event data that an extension raises.
		/// </summary>
		public FrameRateRefreshedEventArgs(double frameRate)
			: this(new Lantedor.Sdk.Media.FrameRateRefreshedEventArgs(frameRate))
		{
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="FrameRateRefreshedEventArgs"/> is reclaimed by garbage collection.
		/// </summary>
		~FrameRateRefreshedEventArgs()
		{
			Dispose(false);
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the frame rate from our internal object.
		/// </summary>
		/// <value>
		/// The frame rate.
		/// </value>
		public Double FrameRate
		{
			get
			{
				try
				{
					// Only SdkException is rewrapped. A null inner object, left by the
					// parameterless constructor or by Dispose, throws NullReferenceException here
					// instead.
					return FrameRateRefreshedEventArgsInstance.FrameRate;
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
					// The value is stored on the shared inner object, so anyone else holding it
					// sees the change.
					FrameRateRefreshedEventArgsInstance.FrameRate = value;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the frame rate refreshed event arguments instance.
		/// </summary>
		/// <value>
		/// The frame rate refreshed event arguments instance.
		/// </value>
		protected internal Lantedor.Sdk.Media.FrameRateRefreshedEventArgs FrameRateRefreshedEventArgsInstance { get; protected set; }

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
				// Only the reference is dropped; the inner object is not disposed here, and the
				// disposing flag changes nothing.
				FrameRateRefreshedEventArgsInstance = null;
				m_disposed = true;
			}
		}
		#endregion Methods
	}
}
