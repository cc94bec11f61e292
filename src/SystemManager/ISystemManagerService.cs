/*
 * Pair of WCF contracts for talking to the system manager: ISystemManagerService takes requests,
 * and ISystemManagerNotify is its callback. Because the service requires sessions and names a
 * callback contract, clients must use a duplex, session-capable binding, and notifications arrive
 * on the session the client opened. Every notification is one-way, so the service neither waits
 * for a client nor learns that a client failed to handle one. Every request declares GeneralFault,
 * so errors are expected to reach clients as typed faults. Unlike ISystemManager, no request here
 * takes a session id.
 */
using System.Collections.Generic;
using System.ServiceModel;

using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.Common;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.BoxRegistrationManager;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Cooperation;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.DriftCorrection;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Imaging;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.PropertyAccess;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Scan;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;
using NORVOLOR.Mustang.Devices.Interfaces.Management;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    // There is an implicit contract between these contracts which clients use to connect to 
    // SMS and OEMs (via ITelemetry in case of OEM).

    [ServiceContract(Namespace = "http://analysis.example/acquisition/management")]
    public interface ISystemManagerNotify
    {
        /// <summary>
        /// This is a push notification with no result. The service request of the same name is a
        /// query that returns a bool.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void DevicesLocked();

        [OperationContract(IsOneWay = true)]
        void DevicesReleased();

        [OperationContract(IsOneWay = true)]
        void LockingDevices();

        [OperationContract(IsOneWay = true)]
        void ReleasingDevices();

        /// <summary>
        /// Carries the affected services as an array, so one callback can report several at once.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ServicesAdded(ServiceInformation[] serviceInformation);

        [OperationContract(IsOneWay = true)]
        void ServicesRemoved(ServiceInformation[] serviceInformation);

        [OperationContract(IsOneWay = true)]
        void ActiveScanDeviceChanged(string deviceId);

        /// <summary>
        /// Carries the new state, unlike AcquiringStateChanged, which carries nothing and leaves
        /// the client to ask IsThisApplicationAcquiring or IsOtherApplicationAcquiring.
        /// </summary>
        [OperationContract( IsOneWay = true )]
        void MonitoringAcquisitionStateChanged(MonitoringAcquisitionState monitoringAcquisitionState);

        [OperationContract( IsOneWay = true )]
        void AcquiringStateChanged();

        /// <summary>
        /// An explicit Name fixes the wire operation name independently of the method name. The
        /// same holds for ReprogrammingCompleted and the ReprogrammingStatus request.
        /// </summary>
        [OperationContract(Name="ReprogrammingStarted", IsOneWay = true)]
        void ReprogrammingStarted(ReprogrammingStatus status);

        [OperationContract( Name = "ReprogrammingCompleted", IsOneWay=true )]
        void ReprogrammingCompleted(ReprogrammingCompletedStatus status);
    }

    [ServiceContract( Namespace="http://analysis.example/acquisition/management",
	                  CallbackContract=typeof(ISystemManagerNotify),
	                  SessionMode=SessionMode.Required)]
    public interface ISystemManagerService
    {
        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        ServiceInformation[] GetServiceList();

        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        void SetActiveScanDevice(string deviceId);

        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        ServiceInformation GetActiveScanInfo();

        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        bool IsOtherApplicationAcquiring();

        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        bool IsThisApplicationAcquiring();

        /// <summary>
        /// Takes only the flag, while ISystemManager.SetAcquiring also takes a sessionId that is
        /// not passed on the wire.
        /// </summary>
        [OperationContract]
        [FaultContract( typeof( GeneralFault) )]
        void SetAcquiring( bool acquiring );

        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        MonitoringAcquisitionState GetMonitoringAcquisitionState();

        [OperationContract]
        [FaultContract( typeof( GeneralFault ) )]
        void SetMonitoringAcquisitionActive( bool active );

        [OperationContract]
        [FaultContract( typeof( GeneralFault ) )]
        void SuppressMonitoringAcquisition( bool suppress );

        /// <summary>
        /// The bool result means device access can be refused, and the caller must check it before
        /// using devices.
        /// </summary>
        [OperationContract]
        [FaultContract( typeof( GeneralFault ) )]
        bool DeviceAccessRequired( bool releaseDevices, string callerId );

        /// <summary>
        /// A query that returns the current lock flag. The callback of the same name only announces
        /// that devices were locked.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        bool DevicesLocked();

        /// <summary>
        /// The method has the same name as its return type, ReprogrammingStatus, so the operation
        /// name is spelled out explicitly.
        /// </summary>
        [OperationContract(Name="ReprogrammingStatus")]
        [FaultContract(typeof(GeneralFault))]
        ReprogrammingStatus ReprogrammingStatus(string serialNumber);

        /// <summary>
        /// A sequence result is sent as a serialized collection, so the client receives finished
        /// values rather than a lazy sequence.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GeneralFault))]
        IEnumerable<string> FetchReleasedLegacyDevices();
    }
} // end namespace
