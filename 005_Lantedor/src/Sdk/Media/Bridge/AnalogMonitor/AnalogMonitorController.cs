/*
 * Wraps an inner analog monitor controller and exposes its members with bridge-side types. The
 * property and the display call are forwarded to the wrapped instance, and any Sdk.SdkException
 * raised there is rethrown wrapped in Sdk.Bridge.SdkException. Each of the two events keeps its
 * own private subscriber list and attaches one forwarding handler to the inner event only while
 * that list has subscribers. The forwarding handlers convert event arguments with ToBridge and
 * report this wrapper as sender when the inner controller raised the event. The wrapped instance
 * has to be set before any event is subscribed or any member is used.
 */
using System;
using Lantedor.Sdk.Bridge;

#pragma warning disable 1591

namespace Lantedor.Sdk.Media.Bridge.AnalogMonitor
{
    public class AnalogMonitorController
    {
        /// <summary>
        /// The wrapped controller that every member forwards to; the parameterless constructor
        /// leaves it unset, so a subclass has to assign it through the protected setter before use.
        /// </summary>
        protected internal Sdk.Media.AnalogMonitor.AnalogMonitorController AnalogMonitorControllerInstance
        {
            get;
            protected set;
        }

        /// <summary>
        /// Holds the bridge-side subscribers. When it goes from null to non-null the forwarding
        /// handler is attached to the inner event, and when it returns to null the handler is
        /// detached, so add and remove keep at most one handler from this wrapper on the inner
        /// event.
        /// </summary>
        private event EventHandler<CameraBlockedEventArgs> BlockedCameraRequestedInternal;

        public new event EventHandler<CameraBlockedEventArgs> BlockedCameraRequested
        {
            add
            {
                // Checked before adding, so the forwarding handler is attached only on the first
                // subscription.
                if (BlockedCameraRequestedInternal == null)
                {
                    AnalogMonitorControllerInstance.BlockedCameraRequested += OnBlockedCameraRequested;
                }
                BlockedCameraRequestedInternal += value;
            }
            remove
            {
                BlockedCameraRequestedInternal -= value;
                // Checked after removing, so the inner handler is dropped only when the last
                // subscriber leaves; removing a handler that was never added leaves the list and
                // the inner subscription unchanged.
                if (BlockedCameraRequestedInternal == null)
                {
                    AnalogMonitorControllerInstance.BlockedCameraRequested -= OnBlockedCameraRequested;
                }
            }
        }

        private event EventHandler<BeginPlayEventArgs> StreamBeginPlayInternal;

        public new event EventHandler<BeginPlayEventArgs> StreamBeginPlay
        {
            add
            {
                if (StreamBeginPlayInternal == null)
                {
                    AnalogMonitorControllerInstance.StreamBeginPlay += OnStreamBeginPlay;
                }
                StreamBeginPlayInternal += value;
            }
            remove
            {
                StreamBeginPlayInternal -= value;
                if (StreamBeginPlayInternal == null)
                {
                    AnalogMonitorControllerInstance.StreamBeginPlay -= OnStreamBeginPlay;
                }
            }
        }

        private void OnBlockedCameraRequested(object sender, Sdk.Media.AnalogMonitor.CameraBlockedEventArgs e)
        {
            // Copied to a local so that an unsubscribe on another thread between the null check
            // and the call cannot leave it null.
            EventHandler<CameraBlockedEventArgs> blockedCameraRequestedInternal = BlockedCameraRequestedInternal;
            if (blockedCameraRequestedInternal != null)
            {
                // When the sender is the wrapped controller, subscribers see this wrapper as
                // sender; any other sender is passed through TryConvertToBridge.
                if (ReferenceEquals(sender, AnalogMonitorControllerInstance))
                {
                    blockedCameraRequestedInternal(this, e.ToBridge());
                }
                else
                {
                    blockedCameraRequestedInternal(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        private void OnStreamBeginPlay(object sender, Sdk.Media.AnalogMonitor.BeginPlayEventArgs e)
        {
            EventHandler<BeginPlayEventArgs> streamBeginPlayInternal = StreamBeginPlayInternal;
            if (streamBeginPlayInternal != null)
            {
                if (ReferenceEquals(sender, AnalogMonitorControllerInstance))
                {
                    streamBeginPlayInternal(this, e.ToBridge());
                }
                else
                {
                    streamBeginPlayInternal(sender.TryConvertToBridge(), e.ToBridge());
                }
            }
        }

        /// <summary>
        /// Reads and writes go straight to the inner controller, and no value is cached here.
        /// </summary>
        public Guid CameraBlockingUserId
        {
            get
            {
                try
                {
                    return AnalogMonitorControllerInstance.CameraBlockingUserId;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
            set
            {
                try
                {
                    AnalogMonitorControllerInstance.CameraBlockingUserId = value;
                }
                catch (Sdk.SdkException e)
                {
                    throw new Sdk.Bridge.SdkException(e);
                }
            }
        }

        internal AnalogMonitorController()
        {
        }

        internal AnalogMonitorController(Sdk.Media.AnalogMonitor.AnalogMonitorController instance)
        {
            AnalogMonitorControllerInstance = instance;
        }

        public void DisplayAnalogMonitorState()
        {
            try
            {
                AnalogMonitorControllerInstance.DisplayAnalogMonitorState();
            }
            catch (Sdk.SdkException e)
            {
                throw new Sdk.Bridge.SdkException(e);
            }
        }

        /// <summary>
        /// The finalizer only calls the overload with false, which does nothing in this class.
        /// </summary>
        ~ AnalogMonitorController()
        {
            Dispose(false);
        }

        /// <summary>
        /// Detaches both forwarding handlers first so the inner controller no longer calls into
        /// this wrapper, then runs the overridable hook, then disposes the inner controller.
        /// </summary>
        public void Dispose()
        {
            AnalogMonitorControllerInstance.BlockedCameraRequested -= OnBlockedCameraRequested;
            AnalogMonitorControllerInstance.StreamBeginPlay -= OnStreamBeginPlay;

            Dispose(true);
            AnalogMonitorControllerInstance.Dispose();
        }

        /// <summary>
        /// Empty hook for subclasses; Dispose calls it with true and the finalizer calls it with
        /// false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
