/*
 * Converts playback audit reports between bridge wrappers and internal objects. The inward
 * direction unwraps the instance the wrapper holds, the outward direction builds a new wrapper,
 * and null passes through as null.
 */
namespace Lantedor
{
    static class PlaybackAuditReportExtentions
    {
        [BridgeConversion(typeof(Sdk.Media.Bridge.PlaybackAuditReport), typeof(Sdk.Media.PlaybackAuditReport), false)]
        internal static Sdk.Media.PlaybackAuditReport ToInternal(this Sdk.Media.Bridge.PlaybackAuditReport instance)
        {
            return instance == null ? null : instance.PlaybackAuditReportInstance; 
        }

        [BridgeConversion(typeof(Sdk.Media.PlaybackAuditReport), typeof(Sdk.Media.Bridge.PlaybackAuditReport), true)]
        internal static Sdk.Media.Bridge.PlaybackAuditReport ToBridge(this Sdk.Media.PlaybackAuditReport instance)
        {
            // A fresh wrapper is created on each call, so repeated calls on one report give
            // distinct bridge objects.
            return instance == null ? null : new Sdk.Media.Bridge.PlaybackAuditReport(instance); 
        }
    }
}
