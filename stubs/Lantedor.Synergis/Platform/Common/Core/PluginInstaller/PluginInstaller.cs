// Stub (maker's library): the installed plug-ins' client modules (assembly paths), read from the application
// setting "PluginClientModules" (paths separated by ';'); none when it is not set.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Lantedor.Platform.Common.Core.PluginInstaller
{
    public static class PluginInstaller
    {
        public const string ClientModulesSetting = "PluginClientModules";

        public static List<string> GetClientModules()
        {
            string setting = ConfigurationManager.AppSettings[ClientModulesSetting] ?? string.Empty;
            return setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(path => path.Trim()).ToList();
        }
    }
}
