/*
 * Builds a media extension from a contract, its extension interface type, client implementation
 * type and friendly name.
 */
using System;

using Lantedor.Sdk.Media.Extension;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
    internal interface IExtensionFactory
    {
        IMediaExtension Create(IExtensionContract contract, Type mediaExtensionType, Type clientImplementationType, string friendlyName);
    }
}
