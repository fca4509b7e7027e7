using System.Runtime.Serialization;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// This class represent a parameter for the <see cref="IPtzDataProxy.GetDescriptionHelper"/> function.
    /// </summary>
    [DataContract]
    public class DescriptionParameter
    {
        /// <summary>
        /// If the parameter is an DateTime or a TimeSpan, indicate if you want to keep the actual format (regional setting or binding setting) or if you want to use the default length/short format.
        /// </summary>
        [DataMember]
        public bool KeepCurentFormat { get; set; }

        /// <summary>
        /// The parameter value to used with the description helper. Value can be everything. Primitive type (DateTime, string) and Guid.
        /// </summary>
        [DataMember]
        public object ParameterValue { get; set; }

        /// <summary>
        /// Constructor that take all the value into account.
        /// </summary>
        public DescriptionParameter(bool keepCurrentFormat, object param)
        {
            // No type check is made on the value; it must be something the DataContract serializer
            // can send as an object, or the remote call fails.
            KeepCurentFormat = keepCurrentFormat;
            ParameterValue = param;
        }
    }
}
