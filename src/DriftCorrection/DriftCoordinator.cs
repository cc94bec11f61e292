/*
 * Holds the E2h and Saturn image servers as two independently settable synchronized-acquisition
 * references with no logic of its own. Either one stays null until it is assigned.
 */
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.DriftCorrection
{
    internal sealed class DriftCoordinator : IDriftCoordinator
    {
        public ISynchronizedAcquisition E2hImageServer { get; set; }

        public ISynchronizedAcquisition SaturnImageServer { get; set; }
    }
}
