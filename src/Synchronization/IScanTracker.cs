using System;
using System.Windows;

using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.E2H.RegionOfInterest;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// An interface implemented by ScanTracker to expose the ScanPlayer capabilities in more of a "client"
    /// manner
    /// </summary>
    internal interface IScanTracker : ICloneable
    {
        /// <summary>
        /// Signaled when a new scan vector is started.
        /// </summary>
        event EventHandler<NewLineScanEventArgs> NewScanVector;

        /// <summary>
        /// Signaled when a scan line is completed
        /// </summary>
        event EventHandler ScanVectorFinished;

        /// <summary>
        /// Signaled when a scan frame is started
        /// </summary>
        event EventHandler NewScanFrame;

        /// <summary>
        /// Signaled when a scan frame is finished
        /// </summary>
        event EventHandler ScanFrameFinished;

        /// <summary>
        /// Signaled when all repeats for one scan frame have completed.
        /// </summary>
        event EventHandler ScanFrameRepeatFinished;

        /// <summary>
        /// Signaled when scanning begins
        /// </summary>
        event EventHandler NewScan;

        /// <summary>
        /// Signaled when scanning finishes
        /// </summary>
        event EventHandler ScanFinished;

        /// <summary>
        /// Signaled when a single element in the scan object collection has finished.
        /// </summary>
        event EventHandler<ScanObjectEventArgs> ScanObjectFinished;

        /// <summary>
        /// Signaled when a new single element in the scan object collection is reached.
        /// </summary>
        event EventHandler<ScanObjectEventArgs> ScanObjectStarting;

        /// <summary>
        /// Frames finished so far, out of ScanFramesRequired.
        /// </summary>
        int ScanFramesComplete
        {
            get;
        }

        int ScanFramesRequired
        {
            get;
        }

        /// <summary>
        /// Each frame is repeated this many times; ScanFrameRepeatFinished follows the last repeat.
        /// </summary>
        int ScanFrameRepeatCount
        {
            get;
        }

        /// <summary>
        /// Pixel count of the line being scanned.
        /// </summary>
        int PixelsInCurrentLine
        {
            get;
        }

        IScanObjectCollection ScanObjects { get; }

        /// <summary>
        /// Separate tracker for a client.
        /// </summary>
        ScanTracker ClientTracker
        {
            get;
        }

        /// <summary>
        /// Set when the whole scan is finished.
        /// </summary>
        bool CompletedScan
        {
            get;
        }

        /// <summary>
        /// Set when all repeats of the current frame are done.
        /// </summary>
        bool CompletedFrameRepeat { get; }

        CommonData.E2H.RegionOfInterest.Point PixelLocationRelativeToCurrentScanObjectsBoundingBox { get; }

        /// <summary>
        /// Null when there is no current position.
        /// </summary>
        Nullable<System.Windows.Point> CurrentPositionInNormalizedScanSpace { get; }

        /// <summary>
        /// Pixels before the current vector ends.
        /// </summary>
        int PixelsLeftInScanVector { get; }

        bool ValidForClient { get; }

        /// <summary>
        /// Resets the internal chord index and internal frame number back to zero.
        /// </summary>
        void Reset();

        /// <summary>
        /// Standard client version allowing you to move ahead by a number of pixels.
        /// </summary>
        void IncrementPosition(int count);

        /// <summary>
        /// Move the 'tracker' by one pixel.
        /// </summary>
        void IncrementPosition();
    }
} // end namespace
