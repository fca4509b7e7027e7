using System;
using System.Linq;
using System.Text;
using Lantedor.Omnicast.Sdk;
using Lantedor.Omnicast.Sdk.Types;

namespace MediaHost
{
    /// <summary>
    /// For an omnp URI: puts in the vendor SDK's directory stand-in what the URI names (the user with the password,
    /// the camera with a PTZ motor, an archiver recording the camera for the last hour), as a directory would hold them.
    /// </summary>
    internal static class OmnicastDirectory
    {
        public static void Seed(Uri source)
        {
            string directory = source.IsDefaultPort || source.Port == -1 ? source.Host : source.Host + ":" + source.Port;
            string[] credentials = source.UserInfo.Split(':');
            string user = Decode(credentials[0]);
            string password = credentials.Length > 1 ? Decode(credentials[1]) : string.Empty;
            string cameraText = source.Query.TrimStart('?').Split('&').Select(p => p.Split('='))
                .Where(p => p.Length == 2 && p[0].Equals("cameraguid", StringComparison.OrdinalIgnoreCase)).Select(p => p[1]).FirstOrDefault();
            GxDirectoryStandIn.AddUser(directory, user, password);
            Guid camera;
            if (Guid.TryParse(cameraText, out camera))
            {
                GxDirectoryStandIn.AddEntity(camera, "Camera " + camera.ToString().Substring(0, 8), GxAppType.Camera).PTZMotorGuid = Guid.NewGuid();
                GxDirectoryStandIn.AddSequence(camera, GxDirectoryStandIn.AddEntity(Guid.NewGuid(), "Archiver", GxAppType.Archiver).Guid, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow);
            }
            Console.WriteLine("Omnicast directory {0}: user '{1}', camera {2}", directory, user, cameraText ?? "none");
        }

        /// <summary>Whether the camera of the URI gets talk-back sound now.</summary>
        public static bool IsReceivingTalkBack(Uri source)
        {
            Guid camera;
            string cameraText = source.Query.TrimStart('?').Split('&').Select(p => p.Split('=')).Where(p => p[0] == "cameraguid").Select(p => p[1]).FirstOrDefault();
            return Guid.TryParse(cameraText, out camera) && GxDirectoryStandIn.IsReceivingTalkBack(camera);
        }

        private static string Decode(string base64)
        {
            return Encoding.ASCII.GetString(Convert.FromBase64String(Uri.UnescapeDataString(base64)));
        }
    }
}
