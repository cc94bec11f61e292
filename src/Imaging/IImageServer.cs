/*
 * Image server contract with a device descriptor and capability queries. State is read and written
 * back as a whole ImageServerState object.
 */
using System;
using System.ServiceModel;

using NORVOLOR.Mustang.Acquisition.CommonData.E2H.Imaging;
using NORVOLOR.Mustang.Devices.Interfaces.Management;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Imaging
{
    [CLSCompliant(false)]
    public interface IImageServer
    {
        DeviceDescriptor DeviceDescriptor { get; }

        ImageServerCapabilities GetImageCapabilities();

        ImageServerState GetImageServerState();

        void SetImageServerState( ImageServerState state );
    }
}
