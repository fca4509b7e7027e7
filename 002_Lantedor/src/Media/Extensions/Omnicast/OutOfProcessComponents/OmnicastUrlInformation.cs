/*
 * Parses an omnp URI into camera connection settings. Parse first reads the authority part for the
 * directory and credentials, then reads the query string for the camera GUID, SDK version, stream
 * usage and an optional directory list. Each step builds its own Uri from the same string. The
 * query step runs second, so a non-empty directorylist value replaces the directory taken from the
 * host. A missing query, camera GUID or version raises ArgumentException.
 */
using System;
using System.Text;

namespace Lantedor.Media.Extensions.Omnicast.OutOfProcessComponents
{
    internal class OmnicastUrlInformation
    {
        public Guid CameraGuid { get; private set; }
        public string Directory { get; private set; }
        public string Password { get; private set; }
        public int StreamUsage { get; private set; }
        public string Username { get; private set; }
        public string Version { get; private set; }

        public static OmnicastUrlInformation Parse(string omnpUrl)
        {
            OmnicastUrlInformation info = new OmnicastUrlInformation();
            info.ParseUserInfo(omnpUrl);
            info.ParseQueryInfo(omnpUrl);

            return info;
        }

        private void ParseQueryInfo(string omnpUrl)
        {
            Uri uri = new Uri(omnpUrl);
            if (!string.IsNullOrEmpty(uri.Query))
            {
                // Substring(1) drops the leading '?' of Uri.Query. Pairs are split on '&' and each
                // pair on '='. Names match case-insensitively, and unrecognized names are ignored.
                string[] query = uri.Query.Substring(1).Split('&');

                bool hasVersion = false;
                bool hasCameraGuid = false;
                bool hasStreamUsage = false;

                foreach (string nameValuePair in query)
                {
                    string[] nameValueSplit = nameValuePair.Split('=');
                    switch (nameValueSplit[0].ToLower())
                    {
                        case "version":
                            // Only the first two characters are used, joined by a dot: version=50
                            // gives "5.0", and any further characters are dropped.
                            char[] versionChars = nameValueSplit[1].ToCharArray();
                            Version = versionChars[0] + "." + versionChars[1];
                            hasVersion = true;
                            break;

                        case "cameraguid":
                            CameraGuid = new Guid(nameValueSplit[1]);
                            hasCameraGuid = true;
                            break;

                        case "stream":
                            StreamUsage = int.Parse(nameValueSplit[1]);
                            hasStreamUsage = true;
                            break;

                        case "directorylist":
                            if (!string.IsNullOrEmpty(nameValueSplit[1]))
                            {
                                Directory = nameValueSplit[1];
                            }
                            break;

                    }
                }

                // Stream is optional and defaults to 0.
                if (!hasStreamUsage)
                {
                    StreamUsage = 0;
                }

                if (!hasCameraGuid || !hasVersion)
                {
                    throw new ArgumentException("The omnp string must contain a camGuid and the version of the SDK to use.");
                }
            }
            else
            {
                throw new ArgumentException("The omnp string must contain a camGuid and the version of the SDK to use in the query.");
            }
        }

        private void ParseUserInfo(string omnpUrl)
        {
            Uri uri = new Uri(omnpUrl);

            Directory = uri.Port == -1 ? uri.Host : string.Format("{0}:{1}", uri.Host, uri.Port);

            if (!string.IsNullOrEmpty(uri.UserInfo))
            {
                if (uri.UserInfo.Contains(":"))
                {
                    // Each side of the ':' is Base64 text decoded to ASCII. Only the first two
                    // parts of the split are used.
                    string[] userInfo = uri.UserInfo.Split(':');
                    Username = DecodeFromBase64(userInfo[0]);
                    Password = DecodeFromBase64(userInfo[1]);
                }
                else
                {
                    // Without a ':', the whole user info is the Base64 username and Password
                    // becomes empty. With no user info at all, both stay null.
                    Username = DecodeFromBase64(uri.UserInfo.Trim());
                    Password = string.Empty;
                }
            }
        }

        private static string DecodeFromBase64(string base64encoded)
        {
            return Encoding.ASCII.GetString(Convert.FromBase64String(base64encoded));
        }

    }
}
