using System;
using System.Windows.Controls;

namespace Lantedor.Sdk.Media.Bridge
{
	/// <summary>
	/// The Media Blocking Configuration class.
	/// </summary>
	public class MediaBlockingConfiguration : IDisposable
	{
		#region Variables
		/// <summary>
		/// Set once by Dispose, so later calls, including the finalizer's, do nothing.
		/// </summary>
		bool m_disposed;

		#endregion Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MediaBlockingConfiguration"/> class.
		/// </summary>
		internal MediaBlockingConfiguration(Lantedor.Sdk.Media.MediaBlockingConfiguration instance)
		{
			// The public constructor also ends here after creating a fresh inner object, so only
			// this internal path can wrap an existing one.
			MediaBlockingConfigurationInstance = instance;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MediaBlockingConfiguration"/> class.
		/// </summary>
		public MediaBlockingConfiguration()
			: this(new Lantedor.Sdk.Media.MediaBlockingConfiguration())
		{
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="MediaBlockingConfiguration"/> is reclaimed by garbage collection.
		/// </summary>
		~MediaBlockingConfiguration()
		{
			Dispose(false);
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Returns a value indicating whether that a security permission for blocking/unblocking media is granted for the set user on the overall entity.
		/// </summary>
		/// <param name="timestamp">Specifies the time for which the credential is checked (ignores resources)</param>
		/// <param name="userLevel">The user's authorization level</param>
		/// <returns>
		///   <c>true</c> if the user is allowed to blocks/unblock; otherwise, <c>false</c>.
		/// </returns>
		public Boolean CanBlockUnblock(DateTime timestamp, Byte userLevel)
		{
			try
			{
				// The timestamp and level go to the inner object unchanged. Every byte value from
				// 0 to 255 is passed along, with no range check here.
				Boolean result = MediaBlockingConfigurationInstance.CanBlockUnblock(timestamp, userLevel);
				return object.Equals(result, false) ? false : result;
			}
			catch(Lantedor.Sdk.SdkException ex)
			{
				throw new Lantedor.Sdk.Bridge.SdkException(ex);
			}
		}

		/// <summary>
		/// Returns a value indicating whether the media bock is enabled for the set user on the overall entity.
		/// </summary>
		/// <param name="timestamp">Specifies the time for which the credential is checked (ignores resources)</param>
		/// <param name="userLevel">The user's authorization level</param>
		/// <returns>
		///   <c>true</c> if the media blocking is enabled; otherwise, <c>false</c>.
		/// </returns>
		public Boolean IsBlocked(DateTime timestamp, Byte userLevel)
		{
			try
			{
				// Same inputs as CanBlockUnblock, passed unchanged; the answer comes entirely from
				// the inner object.
				Boolean result = MediaBlockingConfigurationInstance.IsBlocked(timestamp, userLevel);
				return object.Equals(result, false) ? false : result;
			}
			catch(Lantedor.Sdk.SdkException ex)
			{
				throw new Lantedor.Sdk.Bridge.SdkException(ex);
			}
		}


		/// <summary>
		/// Merges the specified configuration with this one.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public void Merge(MediaBlockingConfiguration configuration)
		{
			try
			{
				// The argument is turned into its inner type before the merge. Only this wrapper's
				// inner object is the merge target, and its SdkException comes back rewrapped.
				MediaBlockingConfigurationInstance.Merge(Lantedor.MediaBlockingConfigurationExtentions.ToInternal(configuration));
			}
			catch(Lantedor.Sdk.SdkException ex)
			{
				throw new Lantedor.Sdk.Bridge.SdkException(ex);
			}
		}

		/// <summary>
		/// Gets or sets the media blocking configuration instance.
		/// </summary>
		/// <value>The media blocking configuration instance.</value>
		protected internal Lantedor.Sdk.Media.MediaBlockingConfiguration MediaBlockingConfigurationInstance { get; protected set; }

		#endregion Methods
		#region IDisposable Members
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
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
				// Only the reference is dropped. After this, the three methods above throw
				// NullReferenceException, which is not rewrapped.
				MediaBlockingConfigurationInstance = null;
				m_disposed = true;
			}
		}

		#endregion
	}
}
