/*
 * Connects to the system manager service as a WCF duplex client, so the supplied callback object
 * receives notifications from the service. Every request method forwards unchanged over Channel,
 * so results and communication errors come straight from the service call. Constructors either
 * build the endpoint in code from an address or read a named endpoint from configuration.
 * CreateClient tries configuration first and falls back to code. The requests cover the service
 * list, the active scan device, acquisition and device-lock state, monitoring acquisition,
 * reprogramming status and released legacy devices.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ServiceModel;
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    public class SystemManagerClient : DuplexClientBase<ISystemManagerService>, ISystemManagerService
    {
        /// <summary>
        /// Differs from BoxRegistrationManagerClient.DefaultUri only in the path.
        /// </summary>
        public const string DefaultUri = "net.tcp://localhost:21201/system";

        public SystemManagerClient(ISystemManagerNotify callback) : this(callback, DefaultUri)
        {
        }

        /// <summary>
        /// Null or malformed text fails in the Uri constructor before any channel is built.
        /// </summary>
        public SystemManagerClient(ISystemManagerNotify callback, string address) : this(callback, new Uri(address))
        {
        }

        /// <summary>
        /// The binding comes from BindingHelper for this address, and no configuration is read.
        /// </summary>
        public SystemManagerClient(ISystemManagerNotify callback, Uri address) : base(callback, BindingHelper.GetBindingForAddress(address), new EndpointAddress(address))
        {
        }

        /// <summary>
        /// Takes binding and address from the named configuration endpoint. CreateClient treats an
        /// InvalidOperationException from this constructor as meaning no usable configuration
        /// exists.
        /// </summary>
        public SystemManagerClient(string endpointConfigurationName, ISystemManagerNotify callback) : base(callback, endpointConfigurationName)
        {
        }

        /// <summary>
        /// Uses the configured binding settings but replaces the configured address with the given
        /// one.
        /// </summary>
        public SystemManagerClient(string endpointConfigurationName, ISystemManagerNotify callback, Uri address) : base(callback, endpointConfigurationName, new EndpointAddress(address))
        {
        }

        /// <summary>
        /// Tries the configuration endpoint named "SystemManagerClient" first. It falls back to a
        /// code-built binding at DefaultUri only on InvalidOperationException; other errors
        /// propagate.
        /// </summary>
        public static SystemManagerClient CreateClient(ISystemManagerNotify callback)
        {
            try
            {
                return new SystemManagerClient(nameof(SystemManagerClient), callback);
            }
            catch (InvalidOperationException)
            {
                return new SystemManagerClient(callback);
            }
        }

        /// <summary>
        /// Uses the same fallback as the overload above, with both paths aimed at the given
        /// address.
        /// </summary>
        public static SystemManagerClient CreateClient(ISystemManagerNotify callback, Uri address)
        {
            try
            {
                return new SystemManagerClient(nameof(SystemManagerClient), callback, address);
            }
            catch (InvalidOperationException)
            {
                return new SystemManagerClient(callback, address);
            }
        }
        /// <summary>
        /// Each request below is a one-line pass-through to Channel and is marked to be left out of
        /// code coverage.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ServiceInformation[] GetServiceList()
        {
            return Channel.GetServiceList();
        }
        [ExcludeFromCodeCoverage]
        public void SetActiveScanDevice(string deviceId)
        {
            Channel.SetActiveScanDevice(deviceId);
        }
        [ExcludeFromCodeCoverage]
        public ServiceInformation GetActiveScanInfo()
        {
            return Channel.GetActiveScanInfo();
        }
        [ExcludeFromCodeCoverage]
        public bool IsOtherApplicationAcquiring()
        {
            return Channel.IsOtherApplicationAcquiring();
        }
        [ExcludeFromCodeCoverage]
        public bool IsThisApplicationAcquiring()
        {
            return Channel.IsThisApplicationAcquiring();
        }
        [ExcludeFromCodeCoverage]
        public void SetAcquiring(bool acquiring)
        {
            Channel.SetAcquiring(acquiring);
        }
        /// <summary>
        /// Both arguments are passed through exactly as given, and any meaning they carry is
        /// decided by the service.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool DeviceAccessRequired(bool releaseDevices, string callerId)
        {
            return Channel.DeviceAccessRequired(releaseDevices, callerId);
        }
        [ExcludeFromCodeCoverage]
        public bool DevicesLocked()
        {
            return Channel.DevicesLocked();
        }
        [ExcludeFromCodeCoverage]
        public MonitoringAcquisitionState GetMonitoringAcquisitionState()
        {
            return Channel.GetMonitoringAcquisitionState();
        }
        [ExcludeFromCodeCoverage]
        public void SetMonitoringAcquisitionActive(bool active)
        {
            Channel.SetMonitoringAcquisitionActive(active);
        }
        [ExcludeFromCodeCoverage]
        public void SuppressMonitoringAcquisition(bool suppress)
        {
            Channel.SuppressMonitoringAcquisition(suppress);
        }
        [ExcludeFromCodeCoverage]
        public ReprogrammingStatus ReprogrammingStatus(string serialNumber)
        {
            return Channel.ReprogrammingStatus(serialNumber);
        }
        [ExcludeFromCodeCoverage]
        public IEnumerable<string> FetchReleasedLegacyDevices()
        {
            return Channel.FetchReleasedLegacyDevices();
        }
    }
}
