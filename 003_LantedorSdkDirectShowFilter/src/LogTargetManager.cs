using Lantedor.Configuration;
using Lantedor.Configuration.Core;
using Lantedor.Diagnostics.Logging.Targets.Core;
using Lantedor.Diagnostics;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Sdk.DirectShowFilter
{
   /// <summary>
   /// Manages the loading of log targets.
   /// </summary>
   public class LogTargetManager
   {
      /// <summary>
      /// The singleton instance.
      /// </summary>
      private static LogTargetManager s_instance = null;

      /// <summary>
      /// Guards only the lazy creation of the singleton; Init and reloads run without this lock.
      /// </summary>
      private static object m_lock = new object();

      /// <summary>
      /// The log target configuration container.
      /// </summary>
      private SectionContainer<LogTargetConfigs> m_logTargetConfigs;

      /// <summary>
      /// Returns the singleton instance of the log target manager.
      /// </summary>
      public static LogTargetManager Instance
      {
         get
         {
            // Double-checked so the lock is only taken while the instance is still null.
            if (s_instance == null)
            {
               lock (m_lock)
               {
                  if (s_instance == null)
                  {
                     s_instance = new LogTargetManager();
                  }
               }
            }

            return s_instance;
         }
      }

      /// <summary>
      /// Returns the loaded log targets.
      /// </summary>
      private List<LogTarget> m_logTargets = new List<LogTarget>();

      /// <summary>
      /// Constructor.
      /// </summary>
      private LogTargetManager()
      {
      }

      /// <summary>
      /// Initializes the log targets.
      /// </summary>
      public void Init()
      {
         // Only the first Init loads anything; later updates come through the Changed event.
         if (m_logTargetConfigs == null)
         {
            // The config file sits beside the assembly with the same name, e.g. Filter.dll gives
            // Filter.gconfig.
            string logConfigFilePath = Assembly.GetExecutingAssembly().Location.Replace(".dll", ".gconfig");

            // Registering configuration for synchronization. 
            // The file could be changed by a user to change Log Level.
            m_logTargetConfigs = GlobalConfigurationManager.Instance.GetSectionContainer<LogTargetConfigs>(logConfigFilePath);
            m_logTargetConfigs.Changed += OnConfigurationChanged;

            LoadLogTargets(m_logTargetConfigs.Section);
         }
      }

      /// <summary>
      /// Occurs when configuration has been changed.
      /// </summary>
      private void OnConfigurationChanged(object sender, SectionChangedEventArgs<LogTargetConfigs> e)
      {
         // A change disposes every loaded target before creating new ones from the updated
         // section, so targets are never duplicated.
         UnloadLogTargets();
         LoadLogTargets(m_logTargetConfigs.Section);
      }

      /// <summary>
      /// Creates the log targets based on specified configuration.
      /// </summary>
      /// <param name="configs">The configuration to load.</param>
      private void LoadLogTargets(LogTargetConfigs configs)
      {
         // Each target loads on its own; a failure is written to the event log and does not stop
         // the others.
         foreach (LogTargetConfig config in configs.LogTargets)
         {
            try
            {
               LoadLogTarget(config);
            }
            catch (Exception ex)
            {
               string targetName = config.AssemblyQualifiedType ?? "Unknown";
               EventLogService.WriteWarningEntry("An exception occurred while trying to load the log target '" + targetName + "'.\n\n" + ex.ToString());
            }
         }
      }

      /// <summary>
      /// Creates and initializes a log target from the specified configuration.
      /// </summary>
      /// <param name="config">The configuration to load.</param>
      private void LoadLogTarget(LogTargetConfig config)
      {
         // The type must resolve (throwOnError true) and derive from LogTarget, otherwise this
         // throws and the caller logs it.
         LogTarget target = (LogTarget)Activator.CreateInstance(Type.GetType(config.AssemblyQualifiedType, true));
         target.Initialize(config);
         m_logTargets.Add(target);
      }

      /// <summary>
      /// Unloads the list of log targets.
      /// </summary>
      private void UnloadLogTargets()
      {
         foreach (LogTarget logTarget in m_logTargets)
         {
            try
            {
               logTarget.Dispose();
            }
            catch (Exception ex)
            {
               EventLogService.WriteWarningEntry("An exception occurred while trying to load the log target '" + logTarget.GetType().Name + "'.\n\n" + ex.ToString());
            }
         }

         // Cleared even when some Dispose calls failed, so failed targets are never disposed
         // twice.
         m_logTargets.Clear();
      }
   }
}
