/*
 * Internal control surface of an EBSD detector controller that is also a device server and must be
 * disposed. Acquisition starts through one of two overloads: one takes no arguments, and the other
 * takes camera start delay, exposure timeout, buffer count and threshold, frames per pixel and
 * trigger polarity. ChangeAcquisitionParameters takes only the delay, the timeout and frames per
 * pixel. Failures, pauses and beam moves are reported through events. Diagnostic counters can be
 * read one at a time, read as a string, or cleared.
 */
using System;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.Acquisition;
using NORVOLOR.Mustang.Devices.Interfaces;
using NORVOLOR.Mustang.Devices.Interfaces.Management;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management
{
    [CLSCompliant(false)]
    internal interface IEBSDDetectorControllerServerBase : IDeviceServer, IDisposable
    {
        event EventHandler AcquisitionFailed;
        event EventHandler<AcquisitionPausedEventArgs> AcquisitionPaused;
        event EventHandler BeamMoved;

        void DiagCountersClear();

        string DiagCountersGet();

        uint DiagCounterBuffersReleasedWrites();

        uint DiagCounterTriggerCompleteIn();

        uint DiagCounterTriggerOut();

        uint DiagCounterTriggerReadyIn();

        uint EBSDStateMachineState();

        void ChangeAcquisitionParameters(double cameraStartDelayMicroseconds,
                                         double exposureTimeoutMilliseconds,
                                         ushort framesPerPixel);
        
        void RequeueBuffers(ushort numberOfBuffers);

        /// <summary>
        /// Pausing can be refused, so the caller must check the bool. Resuming returns nothing.
        /// </summary>
        bool TryPauseAcquisition(CommonData.Management.Acquisition.PauseReason pauseReason);

        void ResumeAcquisition(CommonData.Management.Acquisition.ResumeReason resumeReason);

        void StartAcquisition();

        void StartAcquisition(
            double cameraStartDelayMicroseconds,
            double exposureTimeoutMilliseconds,
            ushort numberOfBuffers,
            ushort buffersFullThreshold,
            ushort framesPerPixel,
            bool positivePolarity);

        void StopAcquisition();

        void NotifyPixelAcquisitionComplete();
    }
} // end namespace
