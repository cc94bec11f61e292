/*
 * Holds two synchronized acquirers, one E2H and one Saturn image server, as settable slots for
 * drift correction.
 */
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.DriftCorrection
{
    internal interface IDriftCoordinator
    {
        ISynchronizedAcquisition E2hImageServer
        {
            get;
            set;
        }

        ISynchronizedAcquisition SaturnImageServer
        {
            get;
            set;
        }
    }
}
