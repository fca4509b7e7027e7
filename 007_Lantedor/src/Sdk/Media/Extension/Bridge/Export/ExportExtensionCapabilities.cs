/*
 * Export capability flags, one bit per feature; All is Int32.MaxValue, every non-sign bit.
 */
namespace Lantedor.Sdk.Media.Extension.Bridge.Export
{
  using System;

  [Flags]
  public enum ExportExtensionCapabilities
  {
    None = 0,
    BitRate = 1,
    Progress = 2,
    FrameRate = 4,
    Watermarking = 8,
    ExportingNewFileEvent = 16,
    All = Int32.MaxValue
  }
}
