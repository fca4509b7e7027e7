// Stub (maker's library): what GlobalConfigurationManager.Instance offers.
namespace Lantedor.Configuration
{
    public interface IConfigurationManager
    {
        T GetConfigurationSection<T>(string fileName) where T : class, new();
    }
}
