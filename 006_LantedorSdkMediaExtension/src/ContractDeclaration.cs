/*
 * Describes an extension contract by interface type, implementing class type, name and hosting
 * capabilities in a form that survives data-contract serialization. Only the type definitions,
 * name and capabilities are data members. The Type fields are rebuilt by LoadTypes when a getter
 * finds them null, and the contract reference exists only in an object built by the full
 * constructor.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Lantedor.Media.Capabilities;
using Lantedor.Reflection;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
    [DataContract]
    internal class ContractDeclaration
    {
        private Type m_classType;

        // Prevent serialization of this object
        private readonly IExtensionContract m_extensionContract;

        [DataMember]
        private TypeDefinition m_classTypeDefinition;

        private Type m_interfaceType;

        [DataMember]
        private TypeDefinition m_interfaceTypeDefinition;

        public Type ClassType
        {
            get
            {
                if (m_classType == null)
                {
                    LoadTypes();
                }

                return m_classType;
            }

            private set
            {
                m_classType = value;
                // Keeps the serializable definition in step with the Type, so that a serialized
                // copy can reload the same class.
                m_classTypeDefinition = new TypeDefinition(value.AssemblyQualifiedName);
            }
        }

        [DataMember]
        public string ExtensionName { get; private set; }

        [DataMember]
        public HostingCapabilities HostingCapabilities { get; private set; }

        public Type InterfaceType
        {
            get
            {
                if (m_interfaceType == null)
                {
                    LoadTypes();
                }

                return m_interfaceType;
            }

            private set
            {
                m_interfaceType = value;
                m_interfaceTypeDefinition = new TypeDefinition(value.AssemblyQualifiedName);
            }
        }

        public ContractDeclaration()
        {
        }

        public ContractDeclaration(IExtensionContract contract, string extensionName, Type interfaceType, Type classType, HostingCapabilities hostingCapabilities)
        {
            m_extensionContract = contract;
            ExtensionName = extensionName;
            InterfaceType = interfaceType;
            ClassType = classType;
            HostingCapabilities = hostingCapabilities;
        }

        /// <summary>
        /// On a deserialized copy m_extensionContract is not restored, so the factory receives null
        /// for it.
        /// </summary>
        public IMediaExtension InstanciateFromController(IExtensionFactory factory, string friendlyName)
        {
            return factory.Create(m_extensionContract, InterfaceType, ClassType, friendlyName);
        }

        private void LoadTypes()
        {
            // Loads the class's assembly and reuses it for the interface when both definitions
            // name the same assembly; otherwise the interface's assembly is loaded separately.
            Assembly assembly = Assembly.Load(m_classTypeDefinition.Assembly.Name);
            m_classType = assembly.GetType(m_classTypeDefinition.FullName);

            if (m_interfaceTypeDefinition.Assembly.Name != m_classTypeDefinition.Assembly.Name)
            {
                assembly = Assembly.Load(m_interfaceTypeDefinition.Assembly.Name);
            }

            // Both fields are set together, so either getter fills both; a type not found in its
            // assembly leaves its field null, and the next read retries.
            m_interfaceType = assembly.GetType(m_interfaceTypeDefinition.FullName);
        }
    }
}
