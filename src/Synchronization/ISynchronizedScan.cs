using System;

using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Acquisition;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// Required interface for all E to H and Saturn imaging servers. 
    /// </summary>
    internal interface ISynchronizedScan
    {
        /// <summary>
        /// Signaled when a single frame has finished being scanned.
        /// </summary>
        event EventHandler ScanFrameComplete;

        /// <summary>
        /// Forces the acquirer to abort out of any hardware dependent operations
        /// in progress and ignore it's own device registration or readiness.
        /// </summary>
        /// <param name="scanFailed">True to indicate that the scan is terminating abnormally</param>
        void Abort(bool scanFailed);

        /// <summary>
        /// Tells the scan that scanning is finished.
        /// </summary>
        void FinishScan();

        /// <summary>
        /// Tells the scan that scanning of the current frame is finished.
        /// </summary>
        void FinishScanFrame();

        /// <summary>
        /// Initialiazes the scan. Called when a scan is about to be started.
        /// </summary>
        /// <param name="scanObjects"></param>
        /// <param name="scanFrameRepeatCount"></param>
        void InitializeScan(IScanObjectCollection scanObjects, int scanFrameRepeatCount);

        /// <summary>
        /// True if this object is currently idle - ie. it is not scanning.
        /// </summary>
        bool IsIdle { get; }

        /// <summary>
        /// True if this object is currently paused.
        /// </summary>
        bool IsPaused { get; }

        /// <summary>
        /// True if this object is currently pausing.
        /// </summary>
        bool IsPausing { get; }

        /// <summary>
        /// Called after the scanner pauses for an end of frame where it is safe to send
        /// additional settings to the detector... this is to work around problems with the full
        /// frame being arserted during an end of frame pause.
        /// </summary>
        void SafeToSendPausedEvent();

        /// <summary>
        /// Pauses at the end of the given frame.
        /// </summary>
        void SendPauseEndOfFrame(int frameNumber);

        /// <summary>
        /// Starts up scanning the current frame.
        /// </summary>
        void StartScanFrame();

        /// <summary>
        /// Stops at the end of the current frame, not immediately.
        /// </summary>
        void StopEndOfFrame();

        /// <summary>
        /// Return value reports whether the pause was accepted.
        /// </summary>
        bool TryPause(PauseResumeReason pauseReason);

        bool TryResume(PauseResumeReason resumeReason);
    }
} // end namespace
