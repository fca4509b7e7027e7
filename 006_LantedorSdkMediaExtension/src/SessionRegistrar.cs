/*
 * Keeps two registries: contract declarations keyed by extension interface type, and live
 * ExtensionSession objects keyed by MediaToken. Register turns each mapping of an
 * IExtensionContract into a ContractDeclaration and hands it to Declare, which rejects a repeated
 * interface type and an extension name bound to more than one implementation class name.
 * GetSession creates sessions on demand and subscribes to their Ended and ExtensionLost events. A
 * session that ends goes through CleanSession, which removes it, detaches the handlers and
 * disposes it, while lost-extension events are raised again with the registrar as sender.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Media.Capabilities;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Contract.ValidationRules;

#endregion

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Class used to keep track of extension contracts registered at SDK side
    /// </summary>
    internal class SessionRegistrar : IDisposable
    {
        /// <summary>
        /// One declaration per interface type; several types may share an extension name only if
        /// their implementation class names match.
        /// </summary>
        private readonly Dictionary<Type, ContractDeclaration> m_declaredContractsByExtensionType = new Dictionary<Type, ContractDeclaration>();
        /// <summary>
        /// CleanSession removes entries by the session's SessionToken, so each key here is expected
        /// to be the token the session was created with.
        /// </summary>
        private readonly Dictionary<MediaToken, ExtensionSession> m_loadedSessions = new Dictionary<MediaToken, ExtensionSession>();
        private bool m_isDisposed;

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private void Dispose(bool disposing)
        {
            if (m_isDisposed)
            {
                return;
            }

            // Set before cleanup so a second or nested Dispose call returns at once.
            m_isDisposed = true;

            if (disposing)
            {
                lock (m_loadedSessions)
                {
                    // ToList takes a snapshot because CleanSession removes entries from this
                    // dictionary, and enumerating Values while it changes would throw; the lock is
                    // re-entrant, so CleanSession's own lock on the same object does not block
                    // here.
                    m_loadedSessions.Values.ToList().ForEach(CleanSession);
                }
            }
        }

        /// <summary>
        /// Indicates that an error occured with one of the extension's proxy objects.
        /// </summary>
        public event EventHandler<ExtensionLostEventArgs> ExtensionLost;

        private void OnExtensionLost(object sender, ExtensionLostEventArgs e)
        {
            // Copying to a local keeps a handler removed between the null check and the call from
            // causing a null reference.
            var handler = ExtensionLost;
            if (handler != null) handler(this, e);
        }

        private void OnSessionEnded(object sender, EventArgs e)
        {
            // Only ExtensionSession instances are subscribed to this handler in GetSession, so the
            // cast holds.
            var session = (ExtensionSession)sender;
            CleanSession(session);
        }

        /// <summary>
        /// Declares a contract, for internal use only
        /// </summary>
        public void Declare(Type interfaceType, ContractDeclaration declaration)
        {
            try
            {
                // Dictionary.Add throws ArgumentException on a duplicate key, which is turned into
                // a contract error naming the interface.
                m_declaredContractsByExtensionType.Add(interfaceType, declaration);
            }
            catch (ArgumentException)
            {
                throw new ExtensionContractException(
                    string.Format("Interface of type '{0}' is registered twice in the ExtensionContract",
                        interfaceType.FullName));
            }

            // Names are compared by the short class name: after declaring "Audio" with class Foo,
            // a second interface under "Audio" with class Bar yields the distinct names {Foo,
            // Bar}, a count of 2, and throws, while a second Foo is accepted.
            if (m_declaredContractsByExtensionType.Values.Where(
                contract => contract.ExtensionName == declaration.ExtensionName).Select(
                    contract =>
                        contract.ClassType.Name).Distinct().Count() > 1)
            {
                throw new ExtensionContractException(
                    string.Format(
                        "Extension named '{0}' is already registered with another implementation type",
                        declaration.ExtensionName));
            }
        }

        public ContractDeclaration GetDeclaredContract(string extensionName)
        {
            // Several declarations may share a name, so the first one found in dictionary order is
            // returned.
            var declaredContract =
                m_declaredContractsByExtensionType.Values.FirstOrDefault(d => d.ExtensionName == extensionName);
            if (declaredContract == null)
            {
                throw new ExtensionContractException("No contract declaration was made with an extension named " +
                                                     extensionName);
            }

            return declaredContract;
        }

        /// <summary>
        /// Gets the declared contracts.
        /// </summary>
        public IEnumerable<ContractDeclaration> GetDeclaredContracts()
        {
            return m_declaredContractsByExtensionType.Values;
        }

        internal bool Exists(Type extensionType)
        {
            return m_declaredContractsByExtensionType.ContainsKey(extensionType);
        }

        internal ContractDeclaration GetDeclaredContract(Type extensionType)
        {
            ContractDeclaration declaration;

            if (!m_declaredContractsByExtensionType.TryGetValue(extensionType, out declaration))
            {
                throw new ExtensionContractException(
                    string.Format("No contract was ever declared for extension type '{0}'", extensionType.FullName));
            }

            return declaration;
        }

        internal ExtensionSession GetSession(MediaToken token)
        {
            return GetSession(token, false);
        }

        internal ExtensionSession GetSession(MediaToken token, bool recreateIfAlreadyExists)
        {
            ExtensionSession session;
            bool create = !m_loadedSessions.TryGetValue(token, out session);

            // When a session exists it is removed and disposed before a new one is built; when
            // none exists, session is null and CleanSession returns at once.
            if (recreateIfAlreadyExists)
            {
                CleanSession(session);
                create = true;
            }

            if (create)
            {
                session = new ExtensionSession(this, token);
                session.Ended += OnSessionEnded;
                session.ExtensionLost += OnExtensionLost;

                lock (m_loadedSessions)
                {
                    // Adding under lock matches the locked removal in CleanSession and the
                    // snapshot in Dispose.
                    m_loadedSessions.Add(token, session);
                }
            }

            return session;
        }

        private void CleanSession(ExtensionSession extensionSession)
        {
            if (extensionSession == null)
            {
                return;
            }

            lock (m_loadedSessions)
            {
                m_loadedSessions.Remove(extensionSession.SessionToken);
            }

            // Detaching both handlers before Dispose leaves the session with no link back to this
            // registrar.
            extensionSession.ExtensionLost -= OnExtensionLost;
            extensionSession.Ended -= OnSessionEnded;
            extensionSession.Dispose();
        }

        /// <summary>
        /// Registers the contract.
        /// </summary>
        public void Register(IExtensionContract contract)
        {
            foreach (ExtensionMapping mapping in contract.ExtensionMappings)
            {
                // Mappings before the rejected one have already been declared when this exception
                // is thrown.
                if (mapping.ServiceId.Contains('.'))
                {
                    throw new ExtensionContractException(@"'.' is an illegal symbol in a service id");
                }

                // The public hosting capability value is converted into the internal
                // HostingCapabilities enumeration stored in the declaration.
                var declaration = new ContractDeclaration(contract,
                    mapping.ServiceId,
                    mapping.MediaExtensionType,
                    mapping.ClientImplementation,
                    EnumerationConverter<HostingCapabilities>.ConvertToInternal(mapping.HostingCapability));
                Declare(mapping.MediaExtensionType, declaration);
            }
        }

        public SessionRegistrar()
        {
        }
    }
}
