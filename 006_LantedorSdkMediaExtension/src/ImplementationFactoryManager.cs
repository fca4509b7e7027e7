/*
 * Builds, once per process, a map from bridged extension contracts to implementation factories by
 * scanning for media extension assemblies on disk. The private constructor runs the whole scan, so
 * the first access to Instance loads assemblies, instantiates contract types and fills the map,
 * and later accesses return the same object. Candidate files come from this assembly's own
 * directory and from the directories of installed plugin client modules. For each contract type
 * found in a candidate, every matching wrapper type in the bridged implementation assembly is
 * instantiated around it and becomes a key with its own ImplementationFactory. Lookups go through
 * the indexer, ContainsKey and TryGetValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Common.Core.PluginInstaller;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
  internal class ImplementationFactoryManager
  {
    /// <summary>
    /// Only files whose names end with MediaExtension.dll are picked up as candidates.
    /// </summary>
    private const string FileSearchPattern = "*MediaExtension.dll";
    /// <summary>
    /// Appended directly to this assembly's directory path, which is why it carries its own leading
    /// backslash.
    /// </summary>
    private const string BridgedImplementationDll = @"\Lantedor.Sdk.Media.Extension.Implementation.dll";
    private static readonly object InstanceLock = new object();
    private static ImplementationFactoryManager m_staticInstance;
    private readonly Dictionary<IExtensionContract, IImplementationFactory> m_factories;
    private readonly IInstanceLogger m_logger;

    public ICollection<IExtensionContract> ExtensionContracts { get { return m_factories.Keys; } }
    /// <summary>
    /// Throws KeyNotFoundException for a contract that is not in the map; TryGetValue returns false
    /// instead.
    /// </summary>
    public IImplementationFactory this[IExtensionContract key] { get { return m_factories[key]; } }

    internal static ImplementationFactoryManager Instance
    {
      get
      {
        // Every access takes the lock, so concurrent first callers cannot both run the scan.
        lock (InstanceLock)
        {
          if (m_staticInstance == null)
          {
            lock (InstanceLock)
            {
              m_staticInstance = new ImplementationFactoryManager();
            }
          }
        }
        return m_staticInstance;
      }
    }

    private ImplementationFactoryManager()
    {
      m_logger = GlobalLogManager.CreateInstanceLogger(this);
      m_factories = new Dictionary<IExtensionContract, IImplementationFactory>();
      CreateFactories();
    }

    public bool Contains(KeyValuePair<IExtensionContract, IImplementationFactory> item)
    {
      return m_factories.Contains(item);
    }

    public bool ContainsKey(IExtensionContract key)
    {
      return m_factories.ContainsKey(key);
    }

    public bool TryGetValue(IExtensionContract key, out IImplementationFactory value)
    {
      return m_factories.TryGetValue(key, out value);
    }

    private void CreateFactories()
    {
      Assembly thisAssembly = Assembly.GetExecutingAssembly();
      var files = new List<string>();

      string executableLocation = thisAssembly.CodeBase;
      string codeBase = string.Empty;
      if (!string.IsNullOrEmpty(executableLocation))
      {
        // CodeBase is a URI, and LocalPath turns it into a file path whose directory is then
        // searched.
        codeBase = Path.GetDirectoryName(new Uri(executableLocation).LocalPath);
        if (!string.IsNullOrEmpty(codeBase))
        {
          files.AddRange(Directory.GetFiles(codeBase, FileSearchPattern));
        }
      }

      var clientModuleAssemblyPathList = PluginInstaller.GetClientModules();
      // Plugin client module paths that are empty or have no directory part are skipped.
      clientModuleAssemblyPathList.ForEach(pluginClientModule =>
        {
          if (!string.IsNullOrEmpty(pluginClientModule))
          {
            var pluginDirName = Path.GetDirectoryName(pluginClientModule);

            if (pluginDirName != null)
            {
              files.AddRange(Directory.GetFiles(pluginDirName, FileSearchPattern));
            }
          }
        });


      if (m_logger.IsDebugEnabled)
      {
        var trace = new TraceEntry("{0} Media extension files found.", files.Count) { DetailedMessage = string.Join(Environment.NewLine, files) };
        m_logger.TraceDebug(trace);
      }

      // An exception here is outside the per-file handler below, so it propagates out of the
      // constructor. If CodeBase was empty, the path has no directory part.
      Assembly bridgedImplementationAssembly = Assembly.LoadFile(codeBase + BridgedImplementationDll);
      var bridgedImplementationTypes = bridgedImplementationAssembly.GetTypes();

      var interfaceType = typeof(IExtensionContract);
      // Matching uses the simple interface name through GetInterface, so a type implementing any
      // interface with that name counts.
      var interfaceName = interfaceType.Name;
      foreach (var file in files)
      {
        try
        {
          Assembly clientAssembly = Assembly.LoadFile(file);
          var clientTypes = clientAssembly.GetTypes();

          // Lazy: contract types are instantiated only while the loop below enumerates them, so
          // constructor exceptions surface inside the try block.
          var instances = clientTypes.Where(t => t.GetInterface(interfaceName) != null && t.GetConstructor(Type.EmptyTypes) != null)
                                     .Select(t => Activator.CreateInstance(t));

          foreach (var currentExternalContract in instances)
          {
            var currentExternalContractType = currentExternalContract.GetType();

            // A bridged type qualifies when it implements a contract interface and has a
            // constructor taking exactly the client contract's runtime type.
            var types = bridgedImplementationTypes.Where(t => t.GetInterface(interfaceName) != null && t.GetConstructor(new[] { currentExternalContractType }) != null);
            var objects = types.Select(typ => (IExtensionContract)Activator.CreateInstance(typ, new[] { currentExternalContract }));

            foreach (var contract in objects)
            {
              // Each contract gets its own factory, while all factories from one file share the
              // same client and bridged assemblies.
              var factory = new ImplementationFactory(clientAssembly, bridgedImplementationAssembly);
              // Add throws on a key equal to one already present, and that exception lands in the
              // catch below.
              m_factories.Add(contract, factory);
            }
          }
        }
        catch (Exception e)
        {
          // Any exception while loading or instantiating from this file is logged, and the scan
          // continues with the next file.
          var trace = new TraceEntry("ExtensionContracts in file {0} is invalid.  None of the contracts were loaded", file) { DetailedMessage = e.ToString() };
          m_logger.TraceError(trace);
        }
      }
    }
  }
}
