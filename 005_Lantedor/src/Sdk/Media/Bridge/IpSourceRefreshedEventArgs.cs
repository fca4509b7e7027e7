using System;
using System.Linq;
using System.Windows.Controls;
using System.Net;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
	/// <summary>
	/// The IP source refreshed event args.
	/// </summary>
	public class IpSourceRefreshedEventArgs : EventArgs, IDisposable
	{
		#region Variables
		/// <summary>
		/// Set once by Dispose, so later calls, including the finalizer's, do nothing.
		/// </summary>
		bool m_disposed;

		#endregion Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="IpSourceRefreshedEventArgs"/> class.
		/// </summary>
		internal IpSourceRefreshedEventArgs()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="IpSourceRefreshedEventArgs"/> class.
		/// </summary>
		internal IpSourceRefreshedEventArgs(Lantedor.Sdk.Media.IpSourceRefreshedEventArgs instance)
		{
			// The only property reads through this inner object.
			IpSourceRefreshedEventArgsInstance = instance;
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="IpSourceRefreshedEventArgs"/> is reclaimed by garbage collection.
		/// </summary>
		~IpSourceRefreshedEventArgs()
		{
			Dispose(false);
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the IP source from our internal object.
		/// </summary>
		/// <value>
		/// The IP source.
		/// </value>
		public IPEndPoint IpSource
		{
			get
			{
				try
				{
					// Only SdkException is rewrapped. A null inner object, from the parameterless
					// constructor or after Dispose, throws NullReferenceException here instead.
					return IpSourceRefreshedEventArgsInstance.IpSource;
				}
				catch(Lantedor.Sdk.SdkException ex)
				{
					throw new Lantedor.Sdk.Bridge.SdkException(ex);
				}
			}
		}

		/// <summary>
		/// Gets or sets the IP source refreshed event arguments instance.
		/// </summary>
		/// <value>
		/// The IP source refreshed event arguments instance.
		/// </value>
		protected internal Lantedor.Sdk.Media.IpSourceRefreshedEventArgs IpSourceRefreshedEventArgsInstance { get; protected set; }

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
				// Only the reference is dropped; the inner object is not disposed here.
				IpSourceRefreshedEventArgsInstance = null;
				m_disposed = true;
			}
		}
		#endregion Methods
	}
}
