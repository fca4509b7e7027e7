// Stub (maker's library): internal media SDK normalized PTZ position: ordinates by key, kept as invariant strings,
// read back as doubles by the typed properties.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Lantedor.Sdk.Media.Ptz
{
    /// <summary>
    /// Keeps each ordinate under a string key as round-trip invariant text. The typed properties
    /// parse that text back into a double, and they throw an SdkException when the key is missing,
    /// so check the Contains property first. The indexer instead gives null for a missing key.
    /// </summary>
    public class PtzNormalizedCoordinates
    {
        const string SphericalSpacePanKey = "SphericalSpacePan";
        const string SphericalSpaceTiltKey = "SphericalSpaceTilt";
        const string ZoomFactorKey = "ZoomFactor";
        const string UnknownSpacePanKey = "UnknownSpacePan";
        const string UnknownSpaceTiltKey = "UnknownSpaceTilt";
        const string UnknownSpaceZoomKey = "UnknownSpaceZoom";

        readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        /// <summary>Null when the key is not there; a null key throws.</summary>
        public string this[string coordinateKey]
        {
            get
            {
                string value;
                return m_values.TryGetValue(coordinateKey, out value) ? value : null;
            }
            set { m_values[coordinateKey] = value; }
        }

        public bool ContainsKey(string coordinateKey)
        {
            return m_values.ContainsKey(coordinateKey);
        }

        public bool TryGetValue(string coordinateKey, out string coordinateValue)
        {
            return m_values.TryGetValue(coordinateKey, out coordinateValue);
        }

        public bool ContainsSphericalSpacePanValue { get { return ContainsKey(SphericalSpacePanKey); } }
        public double SphericalSpacePanValue { get { return Get(SphericalSpacePanKey); } set { Set(SphericalSpacePanKey, value); } }
        public bool ContainsSphericalSpaceTiltValue { get { return ContainsKey(SphericalSpaceTiltKey); } }
        public double SphericalSpaceTiltValue { get { return Get(SphericalSpaceTiltKey); } set { Set(SphericalSpaceTiltKey, value); } }
        public bool ContainsZoomFactorValue { get { return ContainsKey(ZoomFactorKey); } }
        public double ZoomFactorValue { get { return Get(ZoomFactorKey); } set { Set(ZoomFactorKey, value); } }
        public bool ContainsUnknownSpacePanValue { get { return ContainsKey(UnknownSpacePanKey); } }
        public double UnknownSpacePanValue { get { return Get(UnknownSpacePanKey); } set { Set(UnknownSpacePanKey, value); } }
        public bool ContainsUnknownSpaceTiltValue { get { return ContainsKey(UnknownSpaceTiltKey); } }
        public double UnknownSpaceTiltValue { get { return Get(UnknownSpaceTiltKey); } set { Set(UnknownSpaceTiltKey, value); } }
        public bool ContainsUnknownSpaceZoomValue { get { return ContainsKey(UnknownSpaceZoomKey); } }
        public double UnknownSpaceZoomValue { get { return Get(UnknownSpaceZoomKey); } set { Set(UnknownSpaceZoomKey, value); } }

        /// <summary>A missing ordinate throws an SdkException.</summary>
        double Get(string key)
        {
            string value;
            if (!m_values.TryGetValue(key, out value)) throw new SdkException("No value for the ordinate " + key + ".");
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        void Set(string key, double value)
        {
            m_values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
