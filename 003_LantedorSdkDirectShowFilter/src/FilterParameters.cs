/*
 * Parses a stream URL into connection and video settings, starting from the configuration values.
 * A scheme containing "scnp" yields a directory, a username and an optional password. Any other
 * scheme treats the unescaped path as an archive file. Query keys are matched case-insensitively
 * and override the configured values, and some are clamped. An unknown key or bad value throws, so
 * a successfully constructed instance holds only recognised parameters.
 */
namespace Lantedor.Sdk.DirectShowFilter
{
    using System;
    using System.Collections.Specialized;
    using System.Web;

    public class FilterParameters
    {
        public FilterParameters(DirectShowFilterConfig config, string url)
        {
            // These are the values left when the URL gives no password, "cam" or "camguid": an
            // empty string, -1 and Guid.Empty.
            this.Password = "";
            this.Camera = -1;
            this.CameraGuid = Guid.Empty;
            this.Cx = config.Cx;
            this.Cy = config.Cy;
            this.DeInterlacing = config.DeInterlacing;
            this.Fps = config.Fps;
            this.StreamUsage = config.StreamUsage;
            // Escaping first lets a URL that contains spaces parse. A URL that still cannot be
            // parsed throws UriFormatException.
            this.Uri = new Uri(Uri.EscapeUriString(url));
            // This is a substring test on the lowercased scheme, so "SCNP" matches as well.
            if (this.Uri.Scheme.ToLower().Contains("scnp"))
            {
                this.Directory = this.Uri.Authority;
                // Only the first two colon-separated parts are read. Without a colon, the whole
                // user info becomes the username.
                string[] userInfo = this.Uri.UserInfo.Split(new char[] { ':' });
                this.Username = Uri.UnescapeDataString(userInfo[0]);
                if (userInfo.Length > 1)
                {
                    this.Password = Uri.UnescapeDataString(userInfo[1]);
                }
            }
            else
            {
                // Percent escapes are decoded, so %20 in the path becomes a space.
                this.ArchiveFile = Uri.UnescapeDataString(this.Uri.AbsolutePath);
            }
            // Duplicate keys come back comma-joined, such as "320,640", which Convert.ToInt32
            // rejects with FormatException.
            NameValueCollection parameters = HttpUtility.ParseQueryString(this.Uri.Query);
            foreach (string name in parameters)
            {
                string value = parameters[name];
                string key = name.ToLower();
                switch (key)
                {
                    case "cx":
                        // Clamped to the range 160..2048 (0x800). For example, cx=100 becomes 160
                        // and cx=5000 becomes 2048.
                        this.Cx = Convert.ToInt32(value);
                        if (this.Cx < 160)
                        {
                            this.Cx = 160;
                        }
                        if (this.Cx > 0x800)
                        {
                            this.Cx = 0x800;
                        }
                        break;

                    case "cy":
                        // Clamped to the range 100..1536 (0x600). For example, cy=50 becomes 100.
                        this.Cy = Convert.ToInt32(value);
                        if (this.Cy < 100)
                        {
                            this.Cy = 100;
                        }
                        if (this.Cy > 0x600)
                        {
                            this.Cy = 0x600;
                        }
                        break;

                    case "di":
                        this.DeInterlacing = this.ExtractBoolParam(key, value);
                        break;

                    case "fps":
                        this.Fps = Convert.ToInt32(value);
                        // A value of 0 or one above 30 is replaced by -1. For example, fps=60
                        // becomes -1, while fps=25 is kept.
                        if ((this.Fps == 0) || (this.Fps > 30))
                        {
                            this.Fps = -1;
                        }
                        break;

                    case "vsu":
                        this.StreamUsage = Convert.ToInt32(value);
                        break;

                    case "cam":
                        this.Camera = Convert.ToInt32(value);
                        break;

                    case "camguid":
                        // Guid.Parse throws FormatException for a value that is not a GUID.
                        this.CameraGuid = Guid.Parse(value);
                        break;

                    default:
                        // The lowercased key is passed as the exception's parameter name.
                        throw new ArgumentException("Invalid parameter", key);
                }
            }
        }

        /// <summary>
        /// Matching ignores case and accepts only "on" or "off". Values such as "true" or "1" throw
        /// ArgumentException.
        /// </summary>
        private bool ExtractBoolParam(string key, string value)
        {
            value = value.ToLower();
            switch (value)
            {
                case "off":
                    return false;

                case "on":
                    return true;
            }
            throw new ArgumentException("Value must be either 'on' or 'off'", key);
        }

        public string Directory { get; private set; }

        public string Username { get; private set; }

        public string Password { get; private set; }

        public int Camera { get; private set; }

        public Guid CameraGuid { get; private set; }

        /// <summary>
        /// Unlike the other values, these two have public setters and can be changed after parsing.
        /// </summary>
        public int Cx { get; set; }

        public int Cy { get; set; }

        public bool DeInterlacing { get; private set; }

        public int Fps { get; private set; }

        public int StreamUsage { get; private set; }

        public string ArchiveFile { get; private set; }

        public Uri Uri { get; private set; }
    }
}
