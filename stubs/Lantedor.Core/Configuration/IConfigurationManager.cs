// Stub (maker's library): what GlobalConfigurationManager.Instance offers.
using Lantedor.Configuration.Core;

namespace Lantedor.Configuration
{
    public interface IConfigurationManager
    {
        T GetConfigurationSection<T>(string fileName) where T : class, new();

        /// <summary>The section of the file, read again (and Changed raised) when the file changes.</summary>
        SectionContainer<T> GetSectionContainer<T>(string fileName) where T : class, new();
    }
}
