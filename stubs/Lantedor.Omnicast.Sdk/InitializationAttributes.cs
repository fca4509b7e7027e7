// Stand-in (device): attributes on the SDK's application types naming the modules, configuration files and
// error handlers of their start-up, and the exception a failed start-up throws.
using System;

namespace Lantedor.Omnicast.Sdk
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class DependentConfigurationAttribute : Attribute
    {
        public DependentConfigurationAttribute(string configurationFile, bool mandatory)
        {
            ConfigurationFile = configurationFile;
            Mandatory = mandatory;
        }

        public string ConfigurationFile { get; private set; }
        public bool Mandatory { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependentModuleAttribute : Attribute
    {
        public DependentModuleAttribute(string moduleIdentifier, bool mandatory)
        {
            ModuleIdentifier = new Guid(moduleIdentifier);
            Mandatory = mandatory;
        }

        public bool Mandatory { get; private set; }
        public Guid ModuleIdentifier { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class InitializationErrorHandlerAttribute : Attribute
    {
        public enum InitializationErrorHandlers { GraphicLog, FileLog, WindowsEvent }

        public InitializationErrorHandlerAttribute(InitializationErrorHandlers handlerType)
        {
            HandlerType = handlerType;
        }

        public InitializationErrorHandlers HandlerType { get; private set; }
    }

    public class ApplicationSpecificInitializationException : Exception
    {
        public ApplicationSpecificInitializationException(GxUIProxyWebWnd.ApplicationType applicationType, Guid faultingModule, string machineInformation, string verboseMessage)
            : base(verboseMessage)
        {
            ApplicationType = applicationType;
            FaultingModule = faultingModule;
            MachineInformation = machineInformation;
            VerboseMessage = verboseMessage;
        }

        public GxUIProxyWebWnd.ApplicationType ApplicationType { get; private set; }
        public Guid FaultingModule { get; private set; }
        public string MachineInformation { get; private set; }
        public string VerboseMessage { get; private set; }
    }
}
