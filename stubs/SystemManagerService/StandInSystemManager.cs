// Stand-in for the system manager service, another program of the maker that commands the devices
// of an instrument. It holds the services and boxes it was started with, in memory, and serves the
// library's two duplex contracts so that SystemManagerClient and BoxRegistrationManagerClient run
// for real. It commands no device.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading.Tasks;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.Common;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.BoxRegistrationManager;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;

namespace NORVOLOR.Mustang.StandIn.SystemManagerService
{
    /// <summary>
    /// One instance serves every session of both contracts; state that belongs to a client is kept
    /// under its session id.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class StandInSystemManager : ISystemManagerService, IBoxRegistrationManagerService
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, ISystemManagerNotify> systemClients = new Dictionary<string, ISystemManagerNotify>();
        private readonly Dictionary<string, IBoxRegistrationManagerNotify> boxClients = new Dictionary<string, IBoxRegistrationManagerNotify>();
        private readonly HashSet<string> acquiringSessions = new HashSet<string>();
        private readonly List<ServiceInformation> services;
        private readonly List<BoxInformation> availableBoxes;
        private readonly List<BoxInformation> registeredBoxes = new List<BoxInformation>();
        private ServiceInformation activeScanService;
        private string lockingSession;
        private MonitoringAcquisitionState monitoringState = MonitoringAcquisitionState.Inactive;
        private string friendlyName;

        /// <summary>
        /// How long a callback that must follow the reply waits.
        /// </summary>
        private static readonly TimeSpan CallbackDelay = TimeSpan.FromMilliseconds(200);

        public StandInSystemManager(IEnumerable<ServiceInformation> services, IEnumerable<BoxInformation> availableBoxes, string friendlyName)
        {
            this.services = services.ToList();
            this.availableBoxes = availableBoxes.ToList();
            this.friendlyName = friendlyName;
        }

        /// <summary>
        /// Hosts the system manager and box registration on their own addresses (under Mono a port
        /// serves one net.tcp endpoint only). Both must be on this machine.
        /// </summary>
        public IReadOnlyList<ServiceHost> Open(Uri systemManagerAddress, Uri boxRegistrationAddress)
        {
            return new[]
            {
                Host(typeof(ISystemManagerService), systemManagerAddress),
                Host(typeof(IBoxRegistrationManagerService), boxRegistrationAddress),
            };
        }

        private ServiceHost Host(Type contract, Uri address)
        {
            if (!address.IsLoopback)
            {
                throw new ArgumentException("The stand-in listens on this machine only: " + address, nameof(address));
            }

            var host = new ServiceHost(this);
            host.Description.Behaviors.Add(new FaultsUnderReplyAction());
            host.AddServiceEndpoint(contract, BindingHelper.GetBindingForAddress(address), address);
            host.Open();
            return host;
        }

        /// <summary>
        /// Mono's duplex client hands a message to the waiting call only when its action is one of
        /// the operation's message actions; a fault under its fault action fails in the receive loop
        /// instead and leaves the call waiting. So a fault goes back under the reply action of the
        /// operation that failed.
        /// </summary>
        private class FaultsUnderReplyAction : IErrorHandler, IServiceBehavior
        {
            public bool HandleError(Exception error) => false;

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                if (error is FaultException faultException)
                {
                    var request = OperationContext.Current.IncomingMessageHeaders;
                    fault = Message.CreateMessage(version, faultException.CreateMessageFault(), request.Action + "Response");
                    fault.Headers.RelatesTo = request.MessageId;
                }
            }

            public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
            {
                foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
                {
                    dispatcher.ErrorHandlers.Add(this);
                }
            }

            public void Validate(ServiceDescription description, ServiceHostBase host)
            {
            }
        }

        #region ISystemManagerService

        public ServiceInformation[] GetServiceList()
        {
            Join(systemClients);
            return services.ToArray();
        }

        public void SetActiveScanDevice(string deviceId)
        {
            Join(systemClients);
            var service = services.FirstOrDefault(s => s.DeviceId == deviceId);
            if (service == null)
            {
                throw new FaultException<GeneralFault>(new GeneralFault("Unknown device id: " + deviceId), "Unknown device id: " + deviceId);
            }

            lock (sync)
            {
                activeScanService = service;
            }

            NotifyAll(systemClients, c => c.ActiveScanDeviceChanged(deviceId));
        }

        public ServiceInformation GetActiveScanInfo()
        {
            Join(systemClients);
            lock (sync)
            {
                return activeScanService;
            }
        }

        public bool IsOtherApplicationAcquiring()
        {
            var session = Join(systemClients);
            lock (sync)
            {
                return acquiringSessions.Any(s => s != session);
            }
        }

        public bool IsThisApplicationAcquiring()
        {
            var session = Join(systemClients);
            lock (sync)
            {
                return acquiringSessions.Contains(session);
            }
        }

        public void SetAcquiring(bool acquiring)
        {
            var session = Join(systemClients);
            lock (sync)
            {
                if (acquiring)
                {
                    acquiringSessions.Add(session);
                }
                else
                {
                    acquiringSessions.Remove(session);
                }
            }

            NotifyAll(systemClients, c => c.AcquiringStateChanged());
        }

        public bool DeviceAccessRequired(bool releaseDevices, string callerId)
        {
            var session = Join(systemClients);
            lock (sync)
            {
                if (releaseDevices && lockingSession != null && lockingSession != session)
                {
                    return false;
                }

                if (!releaseDevices && lockingSession != session)
                {
                    return true;
                }

                lockingSession = releaseDevices ? session : null;
            }

            if (releaseDevices)
            {
                NotifyAll(systemClients, c => c.LockingDevices());

                // The DevicesLocked callback shares its action with the DevicesLocked operation, and
                // Mono's duplex client takes such a message as the reply to the call it waits on; so
                // it goes out after this call's reply has.
                Task.Delay(CallbackDelay).ContinueWith(t => NotifyAll(systemClients, c => c.DevicesLocked()));
            }
            else
            {
                NotifyAll(systemClients, c => c.ReleasingDevices());
                NotifyAll(systemClients, c => c.DevicesReleased());
            }

            return true;
        }

        public bool DevicesLocked()
        {
            Join(systemClients);
            lock (sync)
            {
                return lockingSession != null;
            }
        }

        public MonitoringAcquisitionState GetMonitoringAcquisitionState()
        {
            Join(systemClients);
            lock (sync)
            {
                return monitoringState;
            }
        }

        public void SetMonitoringAcquisitionActive(bool active)
        {
            Join(systemClients);
            ChangeMonitoringState(active ? MonitoringAcquisitionState.Active : MonitoringAcquisitionState.Inactive);
        }

        public void SuppressMonitoringAcquisition(bool suppress)
        {
            Join(systemClients);
            if (suppress)
            {
                ChangeMonitoringState(MonitoringAcquisitionState.SuppressRequested);
                ChangeMonitoringState(MonitoringAcquisitionState.Suppressed);
            }
            else
            {
                ChangeMonitoringState(MonitoringAcquisitionState.SuppressReleased);
            }
        }

        private void ChangeMonitoringState(MonitoringAcquisitionState state)
        {
            lock (sync)
            {
                monitoringState = state;
            }

            NotifyAll(systemClients, c => c.MonitoringAcquisitionStateChanged(state));
        }

        public ReprogrammingStatus ReprogrammingStatus(string serialNumber)
        {
            Join(systemClients);
            var service = services.FirstOrDefault(s => s.DeviceId == serialNumber);
            return new ReprogrammingStatus(serialNumber, service?.ProductModel, false);
        }

        public IEnumerable<string> FetchReleasedLegacyDevices()
        {
            Join(systemClients);
            lock (sync)
            {
                return lockingSession == null ? new string[0] : services.Select(s => s.LegacyDeviceId).ToArray();
            }
        }

        #endregion

        #region IBoxRegistrationManagerService

        public ReadOnlyCollection<BoxInformation> GetAvailableSaturnBoxes()
        {
            Join(boxClients);
            lock (sync)
            {
                return availableBoxes.ToList().AsReadOnly();
            }
        }

        public ReadOnlyCollection<BoxInformation> GetRegisteredSaturnBoxes()
        {
            Join(boxClients);
            lock (sync)
            {
                return registeredBoxes.ToList().AsReadOnly();
            }
        }

        public void RegisterBox(BoxInformation boxToRegister)
        {
            Join(boxClients);
            if (MoveBox(boxToRegister, availableBoxes, registeredBoxes) is BoxInformation box)
            {
                NotifyAll(boxClients, c => c.AvailableBoxRemoved(box));
                NotifyAll(boxClients, c => c.RegisteredBoxAdded(box));
            }
        }

        public void DeregisterBox(BoxInformation boxToDeregister)
        {
            Join(boxClients);
            if (MoveBox(boxToDeregister, registeredBoxes, availableBoxes) is BoxInformation box)
            {
                NotifyAll(boxClients, c => c.RegisteredBoxRemoved(box));
                NotifyAll(boxClients, c => c.AvailableBoxAdded(box));
            }
        }

        /// <summary>
        /// The box with the wanted serial number, moved; null, and nothing moved, when it is not in
        /// the first list.
        /// </summary>
        private BoxInformation MoveBox(BoxInformation wanted, List<BoxInformation> from, List<BoxInformation> to)
        {
            lock (sync)
            {
                var box = from.FirstOrDefault(b => b.SerialNumber == wanted?.SerialNumber);
                if (box != null)
                {
                    from.Remove(box);
                    to.Add(box);
                }

                return box;
            }
        }

        public PCDetails GetPCDetails()
        {
            Join(boxClients);
            lock (sync)
            {
                return new PCDetails(friendlyName);
            }
        }

        public void SetPCFriendlyName(string friendlyName)
        {
            Join(boxClients);
            lock (sync)
            {
                this.friendlyName = friendlyName;
            }

            NotifyAll(boxClients, c => c.PCDetailsChanged());
        }

        #endregion

        /// <summary>
        /// Records the calling session's callback channel; a session that ends leaves the clients,
        /// and gives up its acquiring flag and device lock.
        /// </summary>
        private string Join<TCallback>(Dictionary<string, TCallback> clients)
        {
            var context = OperationContext.Current;
            var session = context.SessionId;
            lock (sync)
            {
                if (!clients.ContainsKey(session))
                {
                    clients[session] = context.GetCallbackChannel<TCallback>();
                    EventHandler leave = (s, e) => Leave(clients, session);
                    context.Channel.Closed += leave;
                    context.Channel.Faulted += leave;
                }
            }

            return session;
        }

        private void Leave<TCallback>(Dictionary<string, TCallback> clients, string session)
        {
            lock (sync)
            {
                clients.Remove(session);
                acquiringSessions.Remove(session);
                if (lockingSession == session)
                {
                    lockingSession = null;
                }
            }
        }

        private void NotifyAll<TCallback>(Dictionary<string, TCallback> clients, Action<TCallback> notify)
        {
            KeyValuePair<string, TCallback>[] snapshot;
            lock (sync)
            {
                snapshot = clients.ToArray();
            }

            foreach (var client in snapshot)
            {
                try
                {
                    notify(client.Value);
                }
                catch (Exception e) when (e is CommunicationException || e is TimeoutException || e is ObjectDisposedException)
                {
                    Leave(clients, client.Key);
                }
            }
        }
    }
}
