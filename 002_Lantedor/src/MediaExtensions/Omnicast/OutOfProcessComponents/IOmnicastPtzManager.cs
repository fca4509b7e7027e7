/*
 * Contract for a PTZ manager that is set up with a URL, receiving mode and friendly name, takes
 * PTZ commands and reports camera coordinates through CoordinatesReceived.
 */
using System;
using Lantedor.Media.Events;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.MediaExtensions.Omnicast.OutOfProcessComponents
{
    public interface IOmnicastPtzManager
    {
        #region Events

        /// <summary>
        /// occur when CoordinatesReceived event is raised.
        /// </summary>
        event EventHandler<PtzCoordinatesEventArgs> CoordinatesReceived;

        #endregion

        #region Methods

        void ControlPtz(PtzCommandType commandType, int arg1, int arg2);

        void Initialize(string ptzUrl, ReceivingMode receivingMode, string friendlyName);

        #endregion
    }
}
