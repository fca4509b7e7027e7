/*
 * Event data that carries one CustomMessage and is marked as a DataContract, so the message can be
 * serialized along with the event.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    [DataContract]
    public class CustomMessageEventArgs : EventArgs
    {
        [DataMember]
        public CustomMessage Message { get; private set; }

        public CustomMessageEventArgs(CustomMessage message)
        {
            Message = message;
        }

        public CustomMessageEventArgs()
        {
        }
    }
}
