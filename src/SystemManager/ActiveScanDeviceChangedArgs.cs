/*
 * Event data naming the newly active scan device by ID. Its constructor and DeviceId are internal,
 * so only this assembly creates or reads it.
 */
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
#pragma warning disable S3261
    public class ActiveScanDeviceChangedArgs : EventArgs
    {
        internal ActiveScanDeviceChangedArgs(string deviceId)
        {
            DeviceId = deviceId;
        }

        internal string DeviceId { get; private set; }
    }
#pragma warning restore S3261
}
