namespace Lantedor.Sdk.Media.Bridge.Export
{
    /// <summary>
    /// Marks the configuration of an exporter's output format (AsfConversionConfiguration).
    /// </summary>
    public interface IExporterConfiguration
    {
    }
}
