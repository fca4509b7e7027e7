using System;
using System.Runtime.Serialization;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Links one encoder to one camera. Both ids default to Guid.Empty until they are set.
    /// </summary>
    [DataContract]
    public class ProxyBufferVideoEncoderDevice
    {
        /// <summary>
        /// Guid of the CameraId binded to the EncoderId
        /// </summary>
        [DataMember]
        public Guid CameraId { get; set; }

        /// <summary>
        /// Guid of the Encoder
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// ProxyBuffer's constructor. Minimum information to build constructor.
        /// </summary>
        public ProxyBufferVideoEncoderDevice()
        {
            Id = Guid.Empty;
            CameraId = Guid.Empty;
        }
    }
}
