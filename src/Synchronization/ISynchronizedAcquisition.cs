using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// Required interface for all E to H and Saturn imaging servers. 
    /// </summary>
    internal interface ISynchronizedAcquisition
    {
        /// <summary>
        /// Signaled when a single frame has finished being scanned.
        /// </summary>
        event EventHandler ScanFrameComplete;

        /// <summary>
        /// Forces the acquirer to abort out of any hardware dependent operations
        /// in progress and ignore it's own device registration or readiness.
        /// </summary>
        void Abort();

        /// <summary>
        /// Identifier for this acquirer.
        /// </summary>
        string AcquirerId { get; }

        /// <summary>
        /// Property to indicate if the acquisition system is in "slave" mode.
        /// In slave mode, the acquirer does not determine it's own start/stop 
        /// conditions - it must be set via a Signal<> or Notify<> method.
        /// </summary>
        bool IsInSlaveMode { get; }

        /// <summary>
        /// True while paused for drift correction.
        /// </summary>
        bool IsPausedForDriftCorrection { get; }

        /// <summary>
        /// Extra pixels at each end of a vector.
        /// </summary>
        int OverscanPixelsAtScanVectorEnd { get; }

        int OverscanPixelsAtScanVectorStart { get; }

        /// <summary>
        /// Called at the end of a scan.
        /// </summary>
        void ScanFinished();

        /// <summary>
        /// Called at the end of a scan frame.
        /// </summary>
        void ScanFrameFinished();

        /// <summary>
        /// Called at the end of a 'PauseAtEndOfScanFrame' pause.  Allows ImageServer to do anything
        /// and cleanup required when a paused frame is completed.
        /// </summary>
        void ScanFramePaused();

        /// <summary>
        /// Called at the beginning of a 'PauseAfterScanFrame' pause.  Allows ImageServer to do anything
        /// and cleanup required before the paused frame is to start.
        /// </summary>
        void ScanFrameStarted();

        /// <summary>
        /// Called at the start of a scan frame.
        /// </summary>
        void ScanFrameStarting();

        /// <summary>
        /// Called before the first frame with the tracker giving scan position.
        /// </summary>
        void ScanStarting(IScanTracker scanTracker);

        /// <summary>
        /// Called when stopping at end of frame.
        /// </summary>
        void ScanStoppingAtEndOfFrame();

        /// <summary>
        /// Whether this acquirer supports repeated frames.
        /// </summary>
        bool SupportsRepeatedPasses { get; }
    }
} // end namespace
