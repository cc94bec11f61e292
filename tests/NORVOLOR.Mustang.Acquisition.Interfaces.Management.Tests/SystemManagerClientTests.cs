/*
 * Runs the system manager and box registration clients against a StandInSystemManager hosted in
 * the test process over net.tcp. Each test gets a new class instance, so the constructor picks
 * free loopback ports and opens fresh hosts with two services, two boxes and a PC name, and
 * Dispose aborts every registered client and then the hosts. Notifications implements both
 * callback contracts and queues one string per callback; tests take them in arrival order with
 * Next, so asserting a sequence checks both which notifications came and their order. The tests
 * cover the service list and active scan device, per-session acquiring flags and device locks,
 * monitoring state changes, and boxes moving between available and registered.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.Common;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.BoxRegistrationManager;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;
using NORVOLOR.Mustang.StandIn.SystemManagerService;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    /// <summary>
    /// Callbacks run on service threads with no synchronisation context and may overlap, so they
    /// are recorded through a thread-safe blocking queue.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class Notifications : ISystemManagerNotify, IBoxRegistrationManagerNotify
    {
        private readonly BlockingCollection<string> received = new BlockingCollection<string>();

        /// <summary>
        /// Waits up to ten seconds for the next notification; on timeout it returns a message
        /// instead of throwing, so the failing Assert.Equal shows what was expected.
        /// </summary>
        public string Next() => received.TryTake(out var notification, TimeSpan.FromSeconds(10)) ? notification : "nothing within 10 s";

        public void DevicesLocked() => received.Add(nameof(DevicesLocked));
        public void DevicesReleased() => received.Add(nameof(DevicesReleased));
        public void LockingDevices() => received.Add(nameof(LockingDevices));
        public void ReleasingDevices() => received.Add(nameof(ReleasingDevices));
        public void ServicesAdded(ServiceInformation[] serviceInformation) => received.Add(nameof(ServicesAdded));
        public void ServicesRemoved(ServiceInformation[] serviceInformation) => received.Add(nameof(ServicesRemoved));
        /// <summary>
        /// Notifications that name a device or box record it after the callback name, so a test can
        /// check which one changed.
        /// </summary>
        public void ActiveScanDeviceChanged(string deviceId) => received.Add(nameof(ActiveScanDeviceChanged) + " " + deviceId);
        /// <summary>
        /// Records only the state name, such as Active, which the monitoring test compares against.
        /// </summary>
        public void MonitoringAcquisitionStateChanged(MonitoringAcquisitionState state) => received.Add(state.ToString());
        public void AcquiringStateChanged() => received.Add(nameof(AcquiringStateChanged));
        public void ReprogrammingStarted(ReprogrammingStatus status) => received.Add(nameof(ReprogrammingStarted));
        public void ReprogrammingCompleted(ReprogrammingCompletedStatus status) => received.Add(nameof(ReprogrammingCompleted));
        public void AvailableBoxAdded(BoxInformation box) => received.Add(nameof(AvailableBoxAdded) + " " + box.SerialNumber);
        public void AvailableBoxChanged(BoxInformation box) => received.Add(nameof(AvailableBoxChanged) + " " + box.SerialNumber);
        public void AvailableBoxRemoved(BoxInformation box) => received.Add(nameof(AvailableBoxRemoved) + " " + box.SerialNumber);
        public void RegisteredBoxAdded(BoxInformation box) => received.Add(nameof(RegisteredBoxAdded) + " " + box.SerialNumber);
        public void RegisteredBoxChanged(BoxInformation box) => received.Add(nameof(RegisteredBoxChanged) + " " + box.SerialNumber);
        public void RegisteredBoxRemoved(BoxInformation box) => received.Add(nameof(RegisteredBoxRemoved) + " " + box.SerialNumber);
        public void PCDetailsChanged() => received.Add(nameof(PCDetailsChanged));
    }

    /// <summary>
    /// The real clients against the stand-in service, hosted here on free local ports.
    /// </summary>
    [Collection("bindings")]
    public class SystemManagerClientTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, so each test gets new addresses; tests in the
        /// bindings collection do not run in parallel with each other.
        /// </summary>
        private readonly Uri systemAddress = FreeAddress("system");
        private readonly Uri boxAddress = FreeAddress("boxregistration");
        private readonly ServiceInformation[] services;
        /// <summary>
        /// The hosts returned by Open, aborted in Dispose.
        /// </summary>
        private readonly IReadOnlyList<ServiceHost> hosts;
        /// <summary>
        /// Clients to abort in Dispose; only clients passed through Client are listed here.
        /// </summary>
        private readonly List<ICommunicationObject> clients = new List<ICommunicationObject>();

        public SystemManagerClientTests()
        {
            services = new[]
            {
                new ServiceInformation("SEM1", ServiceCategory.Detector, "IScanServer", new Uri(systemAddress, "SEM1"), "LSEM1", "SCU2", true),
                new ServiceInformation("XM1", ServiceCategory.ForceHybrid, null, new Uri(systemAddress, "XM1"), "LXM1", "XMax", true),
            };
            // The hosts get both services, two available boxes, and the PC name Lab PC that the
            // box test reads back.
            hosts = new StandInSystemManager(services, new[] { new BoxInformation("SN-1"), new BoxInformation("SN-2") }, "Lab PC").Open(systemAddress, boxAddress);
        }

        private static Uri FreeAddress(string path)
        {
            // Port 0 lets the system choose a free port; the listener is stopped at once so the
            // host can bind to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri($"net.tcp://localhost:{port}/{path}");
        }

        /// <summary>
        /// Records the client for Dispose and returns it, so a test can wrap the creation call.
        /// </summary>
        private T Client<T>(T client) where T : ICommunicationObject
        {
            clients.Add(client);
            return client;
        }

        public void Dispose()
        {
            // Close() on a duplex client hangs under Mono.
            clients.ForEach(c => c.Abort());
            // Hosts are aborted after their clients.
            foreach (var host in hosts)
            {
                host.Abort();
            }
        }

        [Fact]
        public void ListsServicesAndSetsTheActiveScanDevice()
        {
            var notifications = new Notifications();
            var client = Client(SystemManagerClient.CreateClient(notifications, systemAddress));

            // The returned list must equal the list the host was given, in order.
            Assert.Equal(services, client.GetServiceList());
            Assert.Equal(ServiceCategory.ForceHybrid, client.GetServiceList()[1].ServiceCategoryExt);
            // No active scan device exists until a test sets one.
            Assert.Null(client.GetActiveScanInfo());

            client.SetActiveScanDevice("XM1");
            // The caller's own callback receives the change, with the device id.
            Assert.Equal("ActiveScanDeviceChanged XM1", notifications.Next());
            Assert.Equal(services[1], client.GetActiveScanInfo());

            // An unknown device faults with a GeneralFault whose message names it, and the active
            // device stays as it was.
            var fault = Assert.Throws<FaultException<GeneralFault>>(() => client.SetActiveScanDevice("nothing"));
            Assert.Contains("nothing", fault.Detail.Message);
            Assert.Equal(services[1], client.GetActiveScanInfo());

            var status = client.ReprogrammingStatus("XM1");
            // The serial number and model come back as given for XM1, and no reprogramming is
            // running.
            Assert.Equal(("XM1", "XMax", false), (status.SerialNumber, status.ProductModel, status.IsReprogramming));
        }

        [Fact]
        public void ClientsFallBackToTheDefaultAddresses()
        {
            // Neither connects, so neither is aborted: Abort() on an unopened client connects under Mono.
            var client = SystemManagerClient.CreateClient(new Notifications());
            var boxes = BoxRegistrationManagerClient.CreateClient(new Notifications());

            // Without an address, each client uses its DefaultUri.
            Assert.Equal(new Uri(SystemManagerClient.DefaultUri), client.Endpoint.Address.Uri);
            Assert.Equal(new Uri(BoxRegistrationManagerClient.DefaultUri), boxes.Endpoint.Address.Uri);
        }

        [Fact]
        public void AcquiringFlagsAndDeviceLocksBelongToTheCallingSession()
        {
            var first = new Notifications();
            var second = new Notifications();
            // One client is built with the constructor and a string address and the other through
            // CreateClient, so both creation paths are covered.
            var one = Client(new SystemManagerClient(first, systemAddress.AbsoluteUri));
            var other = Client(SystemManagerClient.CreateClient(second, systemAddress));
            Assert.False(other.IsOtherApplicationAcquiring());

            one.SetAcquiring(true);
            // The other client is told about the change, and the flags then read differently for
            // each session.
            Assert.Equal(nameof(Notifications.AcquiringStateChanged), second.Next());
            Assert.Equal((true, false), (one.IsThisApplicationAcquiring(), one.IsOtherApplicationAcquiring()));
            Assert.Equal((false, true), (other.IsThisApplicationAcquiring(), other.IsOtherApplicationAcquiring()));

            // No legacy devices are released before a lock is taken.
            Assert.Empty(one.FetchReleasedLegacyDevices());
            Assert.True(one.DeviceAccessRequired(true, "diagnostics"));
            // The locking client's queue still holds its own AcquiringStateChanged ahead of the
            // lock notifications, while the second client's was taken by the earlier Next.
            Assert.Equal(new[] { "AcquiringStateChanged", "LockingDevices", "DevicesLocked" }, new[] { first.Next(), first.Next(), first.Next() });
            Assert.Equal(new[] { "LockingDevices", "DevicesLocked" }, new[] { second.Next(), second.Next() });
            Assert.True(other.DevicesLocked());
            // While one session holds the lock, another session's request is refused.
            Assert.False(other.DeviceAccessRequired(true, "calibration"));
            // After locking, the released legacy devices are the legacy ids of both services,
            // LSEM1 and LXM1.
            Assert.Equal(new[] { "LSEM1", "LXM1" }, one.FetchReleasedLegacyDevices());

            // Releasing reports success and notifies the other client; the first client's queue is
            // not checked again.
            Assert.True(one.DeviceAccessRequired(false, "diagnostics"));
            Assert.Equal(new[] { "ReleasingDevices", "DevicesReleased" }, new[] { second.Next(), second.Next() });
            Assert.False(one.DevicesLocked());
        }

        [Fact]
        public void MonitoringStateChangesGoToEveryClient()
        {
            var notifications = new Notifications();
            var client = Client(SystemManagerClient.CreateClient(notifications, systemAddress));

            // Monitoring starts as Inactive.
            Assert.Equal(MonitoringAcquisitionState.Inactive, client.GetMonitoringAcquisitionState());
            client.SetMonitoringAcquisitionActive(true);
            client.SuppressMonitoringAcquisition(true);
            client.SuppressMonitoringAcquisition(false);

            // Activating gives Active, suppressing gives SuppressRequested then Suppressed, and
            // lifting the suppression gives SuppressReleased, which stays the current state.
            Assert.Equal(new[] { "Active", "SuppressRequested", "Suppressed", "SuppressReleased" },
                new[] { notifications.Next(), notifications.Next(), notifications.Next(), notifications.Next() });
            Assert.Equal(MonitoringAcquisitionState.SuppressReleased, client.GetMonitoringAcquisitionState());
        }

        [Fact]
        public void BoxesMoveBetweenAvailableAndRegisteredAndThePCNameChanges()
        {
            var notifications = new Notifications();
            var boxes = Client(BoxRegistrationManagerClient.CreateClient(notifications, boxAddress));

            var available = boxes.GetAvailableSaturnBoxes();
            Assert.Equal(new[] { "SN-1", "SN-2" }, available.Select(b => b.SerialNumber));
            Assert.Empty(boxes.GetRegisteredSaturnBoxes());

            // Registering moves the box: it is removed from available, then added to registered,
            // in that order.
            boxes.RegisterBox(available[1]);
            Assert.Equal(new[] { "AvailableBoxRemoved SN-2", "RegisteredBoxAdded SN-2" }, new[] { notifications.Next(), notifications.Next() });
            Assert.Equal("SN-2", boxes.GetRegisteredSaturnBoxes().Single().SerialNumber);

            boxes.DeregisterBox(available[1]);
            Assert.Equal(new[] { "RegisteredBoxRemoved SN-2", "AvailableBoxAdded SN-2" }, new[] { notifications.Next(), notifications.Next() });
            // Deregistering a box that is already available again does not add a second copy, so
            // the list still has two boxes.
            boxes.DeregisterBox(available[1]);
            Assert.Equal(2, boxes.GetAvailableSaturnBoxes().Count);

            Assert.Equal("Lab PC", boxes.GetPCDetails().FriendlyName);
            // Renaming the PC notifies the client, and GetPCDetails then returns the new name.
            boxes.SetPCFriendlyName("Microscope PC");
            Assert.Equal("PCDetailsChanged", notifications.Next());
            Assert.Equal("Microscope PC", boxes.GetPCDetails().FriendlyName);
        }
    }
}
