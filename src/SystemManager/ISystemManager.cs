/*
 * In-process system manager. It mirrors the box registration operations and raises a matching
 * event for each box and PC change. It tracks services and the active scan device and arbitrates
 * device locks, acquiring state and monitoring acquisition between applications. It also hands out
 * E2H and Saturn track acquirers, scan servers, any device server by endpoint address, and the
 * scan manager. Acquiring, monitoring and lock methods take an explicit sessionId, while their
 * counterparts in ISystemManagerService take none, so whatever connects the two must supply the
 * session id.
 */
using System;
using System.Collections.ObjectModel;

using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Cooperation;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Imaging;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Scan;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;
using NORVOLOR.Mustang.Devices.Interfaces.Management;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{

	internal interface ISystemManager : IDisposable
	{
		event EventHandler<ActiveScanDeviceChangedArgs> ActiveScanDeviceChanged;
		event EventHandler DevicesLocked;
		event EventHandler DevicesReleased;
		event EventHandler Disposed;
		event EventHandler LockingDevices;
		event EventHandler ReleasingDevices;
		event EventHandler<ServiceChangeEventArgs> ServicesAdded;
		event EventHandler<ServiceChangeEventArgs> ServicesRemoved;

		event EventHandler<BoxChangedEventArgs> AvailableBoxAdded;
		event EventHandler<BoxChangedEventArgs> AvailableBoxChanged;
		event EventHandler<BoxChangedEventArgs> AvailableBoxRemoved;
		event EventHandler<BoxChangedEventArgs> RegisteredBoxAdded;
		event EventHandler<BoxChangedEventArgs> RegisteredBoxChanged;
		event EventHandler<BoxChangedEventArgs> RegisteredBoxRemoved;
		event EventHandler PCDetailsChanged;

		event EventHandler<MonitoringAcquisitionStateChangedEventArgs> MonitoringAcquisitionStateChanged;
		/// <summary>
		/// The payload is a named tuple of a diagnosticsPending flag and a reason string rather
		/// than an EventArgs type, so handlers read those two fields directly.
		/// </summary>
		event EventHandler<(bool diagnosticsPending, string reason)> MonitoringWhileSuppressedStateChanged;
		event EventHandler AcquiringStateChanged;

		ReadOnlyCollection<BoxInformation> GetAvailableSaturnBoxes();

		ReadOnlyCollection<BoxInformation> GetRegisteredSaturnBoxes();

		void RegisterBox( BoxInformation boxToRegister );

		void DeregisterBox( BoxInformation boxToDeregister );

		PCDetails GetPCDetails();

		void SetPCFriendlyName( string friendlyName );

		ServiceInformation[] GetServiceList();

		void SetActiveScanDevice( string deviceId );

		ServiceInformation GetActiveScanInfo();

		ReadOnlyCollection<IAcquisitionCooperation> GetCooperatingServers( string deviceSerialNumber );

		Uri EndpointBaseUri { get; }

		bool AreDevicesLocked { get; }

		/// <summary>
		/// These two queries are separate, so a session can see whether another application or its
		/// own is acquiring without comparing ids.
		/// </summary>
		bool IsOtherApplicationAcquiring( string sessionId );

		bool IsThisApplicationAcquiring( string sessionId );

		MonitoringAcquisitionState GetMonitoringAcquisitionState( string sessionId );

		/// <summary>
		/// The extra disposing flag separates this call from the service's
		/// SetMonitoringAcquisitionActive, which takes only active.
		/// </summary>
		void SetMonitoringAcquisitionActive( bool active, string sessionId, bool disposing );

		void SuppressMonitoringAcquisition( bool suppress, string sessionId );

		/// <summary>
		/// The bool result means lock acquisition can be refused. releaseDevices and callerId match
		/// the parameters of DeviceAccessRequired on the service contract.
		/// </summary>
		bool ExternalAcquireDeviceLocks( string sessionId, bool releaseDevices, string callerId );

		void ExternalReleaseDeviceLocks( string sessionId );

		void SetAcquiring( bool acquiring, string sessionId );

		ReadOnlyCollection<string> GetE2hTrackImageAcquirers();

		IImageServer GetE2hTrackImageAcquirer( string serialNumber );

		/// <summary>
		/// Saturn acquirers are listed as ServiceInformation and returned as IDeviceServer, while
		/// E2H ones are listed as plain strings and returned as IImageServer.
		/// </summary>
		ReadOnlyCollection<ServiceInformation> GetSaturnTrackImageAcquirers();

		IDeviceServer GetSaturnTrackImageAcquirer( string serialNumber );

		IScanServer GetActiveScanServer();

		IDeviceServer GetActiveSaturnScanServer();

		IScanManager GetScanManager();

		IDeviceServer GetServer( System.ServiceModel.EndpointAddress epAddress );

		/// <summary>
		/// Both reprogramming events wrap their status in the same generic ReprogrammingEventArgs,
		/// so one handler shape serves start and completion.
		/// </summary>
		event EventHandler<ReprogrammingEventArgs<ReprogrammingStatus>> ReprogrammingStarted;
		event EventHandler<ReprogrammingEventArgs<ReprogrammingCompletedStatus>> ReprogrammingCompleted;

		ReprogrammingStatus ReprogrammingStatus(string serialNumber);

		System.Collections.Generic.IEnumerable<string> FetchReleasedLegacyDevices();
	}
}
