using System;
using System.Runtime.Serialization;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Sent with a user's new state. Nothing checks that the record is non-null.
    /// </summary>
    [DataContract]
    public class UserChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Modified User
        /// </summary>
        [DataMember]
        public ProxyBufferUser User { get; private set; }

        /// <summary>
        /// Creates a new UserChangedEventArgs
        /// </summary>
        public UserChangedEventArgs(ProxyBufferUser user)
        {
            User = user;
        }
    }
}
