/*
 * Event data carrying the new MonitoringAcquisitionState. It is internal, so only this assembly
 * creates it, and the value cannot be changed after construction.
 */
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    internal class MonitoringAcquisitionStateChangedEventArgs : EventArgs
    {
        public MonitoringAcquisitionStateChangedEventArgs(MonitoringAcquisitionState monitoringAcquisitionState)
        {
            MonitoringAcquisitionState = monitoringAcquisitionState;
        }

        public MonitoringAcquisitionState MonitoringAcquisitionState { get; private set; }
    }
}
