using System;
using Lantedor.Media.CustomEventArgs;
using Lantedor.Media.Enums;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
	/// <summary>
	/// Manages Ptz commands and Ptz feedback
	/// </summary>
	public interface IOmnicastPtzManager
	{
		/// <summary>
		/// Controls the pan tilt zoom of an Omnicast entity.
		/// </summary>
		/// <param name="commandType">PTZ command type.</param>
		/// <param name="arg1">Optional argument 1.</param>
		/// <param name="arg2">Optional argument 2.</param>
		void ControlPtz(PtzCommandType commandType, Int32 arg1, Int32 arg2);

		/// <summary>
		/// Raised when ptz coordinates have been received.
		/// </summary>
		event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceived;

		/// <summary>
		/// Initialize an omnicast ptz manager.
		/// </summary>
		/// <param name="ptzUrl">Entity stream Id</param>
		/// <param name="receivingMode">The type of feedback required <see cref="ReceivingMode"/></param>
		/// <param name="friendlyName">An optional friendly name</param>
		void Initialize(string ptzUrl, ReceivingMode receivingMode, string friendlyName);
	}
}
