using System.Collections.ObjectModel;
using System.Windows;

using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Acquisition;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// Runs a synchronized scan across all registered acquirers.
    /// </summary>
    internal interface IScanManager : ISaveServerState
    {
        /// <summary>
        /// Scanner driving the beam, which acquirers are compared with below.
        /// </summary>
        ISynchronizedScan Scanner { get; }

        ILegacyScanManager LegacyAdapter { get; }

        /// <summary>
        /// Collection of acquirers in the acquisition session.
        /// </summary>
        ReadOnlyCollection<ISynchronizedAcquisition> AcquirersInAcquisition { get; }

        /// <summary>
        /// Acquirers joined before StartScan take part in the scan.
        /// </summary>
        void AddAcquirer(ISynchronizedAcquisition acquirer);

        void RemoveAcquirer(ISynchronizedAcquisition acquirer);

        /// <summary>
        /// True when every acquirer is the scanner itself.
        /// </summary>
        bool AreAllAcquirersInAcquisitionSameAsScanner { get; }

        /// <summary>
        /// Overload without a repeat count.
        /// </summary>
        void SetupScan(IScanObjectCollection scanObjects, int scanFrameCount, Size pixelSize);

        void SetupScan(IScanObjectCollection scanObjects, int scanFrameCount, int scanFrameRepeatCount, Size pixelSize);

        /// <summary>
        /// Start up the scan.
        /// </summary>
        /// <param name="pauseAtEndOfEachFrame"></param>
        /// <remarks>
        /// All other acquirers must be have <see cref="ISynchronizedAcquisition.IsInSlaveMode"/> = false at this point.
        /// </remarks>
        void StartScan(bool pauseAtEndOfEachFrame);

        /// <summary>
        /// Start used for tracking scans.
        /// </summary>
        void StartTrackScan();

        /// <summary>
        /// Stop the scan immediately or terminate at end of frame, depending on <paramref name="scanStopMode"/>
        /// </summary>
        /// <param name="scanStopMode"></param>
        /// <remarks>
        /// Client acquisitions should not be stopped until <see cref="IScanManager.IsPaused"/> = true.
        /// </remarks>
        void StopScan(Mustang.Acquisition.Interfaces.Management.Scan.ScanStopMode scanStopMode);

        /// <summary>
        /// True between a pause request and the pause taking effect.
        /// </summary>
        bool IsPausing { get; }
        
        bool IsPaused { get; }

        bool TryPauseScan(PauseResumeReason pauseReason);

        /// <summary>
        /// Called when the scanner has actually paused.
        /// </summary>
        void OnScanPaused();

        bool TryResumeScan(PauseResumeReason resumeReason);

        /// <summary>
        /// Implement this property to include any additional handling that's required to continue the scan after a FramePause.
        /// </summary>
        /// <returns></returns>
        bool TryResumeEndOfFramePause();

        /// <summary>
        /// Frames completed against ScanFramesToAcquire.
        /// </summary>
        int ScanFramesComplete { get; }

        int ScanFramesToAcquire { get; }

        int ScanFrameRepeatCount { get; }

        IScanObjectCollection RequestedScanObjects { get; }

        /// <summary>
        /// Lets callers check for a missing or empty request before starting.
        /// </summary>
        bool IsRequestedScanVectorListNullOrEmpty { get; }
    }
}
