/*
 * Wraps an internal media playback audit report in a public bridge type. It exposes the report's
 * playback ranges in bridge form and rethrows any internal SdkException as the bridge
 * SdkException. The internal constructor sets the wrapped instance, and Dispose, also reached from
 * the finalizer, clears it.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Bridge;

namespace Lantedor.Sdk.Media.Bridge
{
    public class PlaybackAuditReport : IDisposable
    {
        private bool m_disposed;

        /// <summary>
        /// Stays null when the parameterless constructor is used, until a subclass assigns it, and
        /// becomes null again after Dispose; PlaybackRanges then throws NullReferenceException.
        /// </summary>
        protected internal Lantedor.Sdk.Media.PlaybackAuditReport PlaybackAuditReportInstance { get; protected set; }

        public List<PlaybackRange> PlaybackRanges
        {
            get
            {
                //On method/property return always test for null
                if (PlaybackAuditReportInstance.PlaybackRanges == null)
                    return null;
                try
                {
                    return PlaybackAuditReportInstance.PlaybackRanges.ToBridge();
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal PlaybackAuditReport()
        {

        }

        internal PlaybackAuditReport(Lantedor.Sdk.Media.PlaybackAuditReport instance)
        {
            PlaybackAuditReportInstance = instance;
        }

        ~PlaybackAuditReport()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                PlaybackAuditReportInstance = null;
                m_disposed = true;
            }
        }
    }
}
