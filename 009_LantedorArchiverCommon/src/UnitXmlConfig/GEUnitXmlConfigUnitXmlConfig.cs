using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Archiver.Common.UnitXmlConfig
{
    /// <summary>
    /// Class to serialize GenericEncoderUnitXmlConfig configuration file
    /// </summary>
    [XmlRoot("GEUnitXmlConfigConfig")]
    public class GEUnitXmlConfigUnitXmlConfig
    {
        public GEUnitXmlConfigUnitXmlConfig()
        {
            //enable all camera by default
            CameraEnable = Int32.MaxValue;

            // The list starts empty, which the Split calls below need, because a null value would
            // throw there.
            ExternalEncodersList = string.Empty;
        }

        /// <summary>
        /// Serializes and deserializes XML file for the enable camera list
        /// </summary>
        [XmlElement("CameraEnable")]
        public UInt32 CameraEnable { get; set; }

        /// <summary>
        /// Serializes and deserializes XML file for the list of external encoder
        /// </summary>
        [XmlElement("ExtEncList")]
        public string ExternalEncodersList { get; set; }

        /// <summary>
        /// Checks if the camera is enabled.
        /// </summary>
        /// <param name="cameraNumber">Camera number, used as the bit index in the enable mask.</param>
        /// <returns>True if enabled.</returns>
        public bool IsCameraEnabled(int cameraNumber)
        {
            // Indexes outside 0..30 all map to bit 31. For example, IsCameraEnabled(40) and
            // IsCameraEnabled(-1) both test bit 31.
            int bitNumber = cameraNumber >= 0 && cameraNumber < 31 ? cameraNumber : 31;
            // For bit 31 the signed shift gives int.MinValue. The & with a uint widens both sides
            // to long, so the test still sees the high bit.
            int bitValue = 1 << bitNumber;
            return (CameraEnable & bitValue) != 0;
        }

        /// <summary>
        /// Sets enabled/disabled state for the camera.
        /// </summary>
        /// <param name="cameraNumber">Camera number, used as the bit index in the enable mask.</param>
        /// <param name="enable">Whether to enable or disable the camera.</param>
        public void SetCameraEnable(int cameraNumber, bool enable)
        {
            // Uses the same mapping as IsCameraEnabled, so enabling camera 40 sets bit 31 and
            // makes every out-of-range number read as enabled.
            int bitNumber = cameraNumber >= 0 && cameraNumber < 31 ? cameraNumber : 31;
            // The shift is done on a uint so that bit 31 can be set without producing a negative
            // int.
            UInt32 bitValue = ((UInt32)1) << bitNumber;
            if (enable)
            {
                CameraEnable |= bitValue;
            }
            else
            {
                // Example: mask 0x7FFFFFFF with camera 2 disabled becomes 0x7FFFFFFB.
                CameraEnable &= ~bitValue;
            }
        }

        /// <summary>
        /// Returns External encoder guid associated to a specific camera number if any.
        /// </summary>
        /// <param name="encoderNumber">Camera number.</param>
        /// <returns>The encoder guid or Guid.Empty if not found.</returns>
        public Guid GetExternalEncoder(int encoderNumber)
        {
            Guid resGuid = Guid.Empty;
            string encoderGuidlist = ExternalEncodersList;
            // The list is separated by semicolons. An empty string splits into a single empty
            // entry, which is not a valid Guid.
            string[] guids = encoderGuidlist.Split(';');
            // Camera numbers are 1-based. A number of 0 or less passes this check and then indexes
            // at -1, which throws.
            if (encoderNumber - 1 < guids.Length)
            {
                // There may be more List item than camera, we do not care about this.
                try
                {
                    // An empty or malformed entry raises FormatException, which is caught so that
                    // Guid.Empty is returned.
                    resGuid = new Guid(guids[encoderNumber - 1]);
                }
                catch (ArgumentNullException)
                {
                    // Invalid guid, return empty.
                }
                catch (FormatException)
                {
                    // invalid guid format, return Empty.
                }
            }

            return resGuid;
        }

        /// <summary>
        /// Sets the external encoder guid associated to a specific camera number.
        /// </summary>
        /// <param name="encoderNumber">The Camera number [1..n].</param>
        /// <param name="encoderGuid">The encoder guid to be set.</param>
        public void SetExternalEncoder(int encoderNumber, Guid encoderGuid)
        {
            string encoderGuidlist = ExternalEncodersList;
            List<string> guids = encoderGuidlist.Split(';').ToList();

            // Example: with an empty list and encoderNumber 3, the list grows to ["", empty Guid,
            // guid], so the slot holding "" stays invalid.
            if (guids.Count <= encoderNumber - 1)
            {
                // External encoder list is smaller than camera count, fill it with Empty guid.
                while (guids.Count < encoderNumber - 1)
                {
                    guids.Add(Guid.Empty.ToString());
                }

                // Then add the guid
                guids.Add(encoderGuid.ToString());
            }
            else
            {
                // An existing slot is overwritten in place, and the other entries keep their
                // positions.
                guids[encoderNumber - 1] = encoderGuid.ToString();
            }

            // The list is joined back with the same ';' separator that GetExternalEncoder splits
            // on.
            ExternalEncodersList = string.Join(";", guids);
        }
    }
}
