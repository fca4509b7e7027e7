/*
 * Keeps one process-wide registry that maps each read extension contract to its own
 * SessionRegistrar and hands out sessions through it. ReadContract must run for a contract before
 * GetSession is called with it, otherwise GetSession throws ExtensionContractException. The
 * registrar produces the sessions, keyed by media token.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
  internal class ExtensionSessionProvider
  {
    private static readonly object InstanceLock = new object();
    private static ExtensionSessionProvider s_instance;

    /// <summary>
    /// Keyed by the contract instance itself, while ReadContract refuses a second contract with the
    /// same runtime type and Scheme, so each type and scheme pair has at most one registrar here.
    /// </summary>
    private readonly Dictionary<IExtensionContract, SessionRegistrar> m_sessionRegistrars = new Dictionary<IExtensionContract, SessionRegistrar>();

    public static ExtensionSessionProvider Instance
    {
      get
      {
        // For the locking to work as good as possible, check once before getting the lock
        // then check again. locking is a rather expensive operation, see if we can avoid it.
        if (s_instance == null)
        {
          lock (InstanceLock)
          {
            if (s_instance == null)
            {
              s_instance = new ExtensionSessionProvider();
            }
          }
        }

        return s_instance;
      }
    }

    internal ExtensionSession GetSession(MediaToken token, IExtensionContract contract)
    {
      // An existing session for the token is reused rather than recreated.
      return GetSession(token, contract, false);
    }

    internal ExtensionSession GetSession(MediaToken token, IExtensionContract contract, bool recreateIfAlreadyExists)
    {
      SessionRegistrar sessionRegistrar;

      if (!m_sessionRegistrars.TryGetValue(contract, out sessionRegistrar))
      {
        throw new ExtensionContractException(string.Format("No instance of type '{0}' was ever read by the MediaExtensionRegistrar", contract.GetType().FullName));
      }

      return sessionRegistrar.GetSession(token, recreateIfAlreadyExists);
    }

    internal void ReadContract(IExtensionContract contract)
    {
      var contractType = contract.GetType();
      // Compares runtime type and Scheme, not instance identity, so two distinct objects of one
      // class with the same Scheme are refused, while the same class with a different Scheme is
      // accepted.
      if (m_sessionRegistrars.Keys.Any(c => c.GetType() == contractType && c.Scheme == contract.Scheme))
      {
        throw new ExtensionContractException(string.Format("Cannot register a contract twice for type {0}", contractType.FullName));
      }
      var sessionRegistrar = new SessionRegistrar();
      sessionRegistrar.Register(contract);
      m_sessionRegistrars.Add(contract, sessionRegistrar);
    }
  }
}
