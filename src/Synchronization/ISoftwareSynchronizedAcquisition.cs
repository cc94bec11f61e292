/*
 * Software-synchronized acquirer. PixelStarted and PixelAcquiring mark a pixel in progress, and
 * PixelComplete signals its end.
 */
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    internal interface ISoftwareSynchronizedAcquisition : ISynchronizedAcquisition
    {
        event EventHandler PixelComplete;

        bool PixelAcquiring { get; set; }

        void PixelStarted();
    }
} // end namespace
