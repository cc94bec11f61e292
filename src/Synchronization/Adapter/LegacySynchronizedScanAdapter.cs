/*
 * Presents a legacy synchronized scan device through ISynchronizedScan. Only InitializeScan,
 * TryPause and TryResume reach the legacy object. Every other member throws NotSupportedException,
 * including the ScanFrameComplete event accessors, the IsIdle, IsPaused and IsPausing status
 * properties, and the public StopEndOfFrame. Callers must therefore limit themselves to
 * initializing a single pass and pausing or resuming it.
 */
using System;
using System.Globalization;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Acquisition;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization.Adapter
{
    internal class LegacySynchronizedScanAdapter : ISynchronizedScan
    {
        private readonly ILegacySynchronizedScan legacyObject;

        public LegacySynchronizedScanAdapter(ILegacySynchronizedScan legacyObject)
        {
            this.legacyObject = legacyObject;
        }

        #region Implementation of ISynchronizedScan

        /// <summary>
        /// Scan objects are converted to pixel-unit vectors with the device's own pixel size, used
        /// for both width and height. For example, a line offset of 2.5 with PixelSize 0.5 becomes
        /// a vector start of 5. Null scan objects or null shapes inside the collection contribute
        /// no vectors.
        /// </summary>
        void ISynchronizedScan.InitializeScan(IScanObjectCollection scanObjects, int scanFrameRepeatCount)
        {
            if (scanObjects == null)
            {
                throw new ArgumentNullException(@"scanObjects");
            }

            // Any nonzero repeat count, negative ones included, is rejected before conversion, so
            // the device never receives a partial setup.
            if (scanFrameRepeatCount != 0)
            {
                throw new InvalidOperationException(@"Legacy scan device does not support repeated passes");
            }

            //convert scans
            var sv = new ScanVectorList(scanObjects.Vectors(new System.Windows.Size(legacyObject.PixelSize,
                                                                                       legacyObject.PixelSize)));
            //initialize scan
            legacyObject.InitializeScan(sv);
        }

        /// <summary>
        /// The pause reason is dropped because the legacy call takes none, and the device's result
        /// is passed through as is.
        /// </summary>
        bool ISynchronizedScan.TryPause(PauseResumeReason pauseReason)
        {
            return legacyObject.TryPause();
        }

        /// <summary>
        /// The resume reason is ignored in the same way, and the legacy result is returned
        /// directly.
        /// </summary>
        bool ISynchronizedScan.TryResume(PauseResumeReason resumeReason)
        {
            return legacyObject.TryResume();
        }

        /// <summary>
        /// Both subscribing and unsubscribing throw, so any caller that hooks frame-completion
        /// notifications cannot use this adapter.
        /// </summary>
        event EventHandler ISynchronizedScan.ScanFrameComplete
        {
            add
            {
                throw new NotSupportedException(string
                    .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                        typeof(LegacySynchronizedScanAdapter)));
            }
            remove
            {
                throw new NotSupportedException(string
                    .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                        typeof(LegacySynchronizedScanAdapter)));
            }
        }

        /// <summary>
        /// Reading a status property throws instead of returning false, so callers cannot poll this
        /// adapter for idle or pause state.
        /// </summary>
        bool ISynchronizedScan.IsIdle => throw new NotSupportedException(string
            .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                typeof(LegacySynchronizedScanAdapter)));

        bool ISynchronizedScan.IsPaused => throw new NotSupportedException(string
            .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                typeof(LegacySynchronizedScanAdapter)));

        bool ISynchronizedScan.IsPausing => throw new NotSupportedException(string
            .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                typeof(LegacySynchronizedScanAdapter)));

        /// <summary>
        /// Abort and the frame-control calls that follow all throw, so the only ways to affect a
        /// running legacy scan are pause and resume.
        /// </summary>
        void ISynchronizedScan.Abort(bool scanFailed)
        {
            throw new NotSupportedException(string
                .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                    typeof(LegacySynchronizedScanAdapter)));
        }

        void ISynchronizedScan.FinishScan()
        {
            throw new NotSupportedException(string
                .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                    typeof(LegacySynchronizedScanAdapter)));
        }

        void ISynchronizedScan.FinishScanFrame()
        {
            throw new NotSupportedException(string
                .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                    typeof(LegacySynchronizedScanAdapter)));
        }

        void ISynchronizedScan.SafeToSendPausedEvent()
        {
            throw new NotSupportedException(string
                .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                    typeof(LegacySynchronizedScanAdapter)));
        }

        void ISynchronizedScan.StartScanFrame()
        {
            throw new NotSupportedException(string
                .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                    typeof(LegacySynchronizedScanAdapter)));
        }

        void ISynchronizedScan.SendPauseEndOfFrame(int frameNumber)
        {
            throw new NotSupportedException(string
                .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                    typeof(LegacySynchronizedScanAdapter)));
        }

        #endregion

        #region Implementation of ISynchronizedScan

        /// <summary>
        /// This method is public rather than an explicit interface member, so it can also be called
        /// through the class type, where it throws as well.
        /// </summary>
        public void StopEndOfFrame()
        {
            throw new NotSupportedException(string
                .Format(CultureInfo.InvariantCulture, @"[{0}] does not offer support for this operation",
                    typeof(LegacySynchronizedScanAdapter)));
        }

        #endregion
    }
}
