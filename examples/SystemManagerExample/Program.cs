// The library as a caller uses it: the system manager and box registration clients against a
// running service (the stand-in in stubs/SystemManagerService will do).
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.Common;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.BoxRegistrationManager;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;

namespace NORVOLOR.Mustang.Examples.SystemManagerExample
{
    /// <summary>
    /// Prints every callback; each one also wakes the example, which waits at most five seconds.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class PrintingCallback : ISystemManagerNotify, IBoxRegistrationManagerNotify
    {
        /// <summary>
        /// Starts at zero: each callback adds one count and Wait takes them back, so a callback
        /// that arrives before Wait is called is still counted. Both clients deliver to this one
        /// object on any thread, since the callback behavior allows concurrent calls, so the counts
        /// from both contracts are shared.
        /// </summary>
        private readonly SemaphoreSlim received = new SemaphoreSlim(0);

        /// <summary>
        /// Takes count callbacks of any kind, not particular ones. Each has its own five-second
        /// limit, so Wait(2) may block for up to ten seconds in all.
        /// </summary>
        public void Wait(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Stops at the first gap longer than five seconds; counts already taken stay
                // taken.
                if (!received.Wait(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("no callback came");
                }
            }
        }

        private void Print(string callback, object detail = null)
        {
            // A null detail prints the name alone; otherwise the detail follows after a space,
            // e.g. ServicesAdded with three entries prints "  callback: ServicesAdded 3".
            Console.WriteLine("  callback: {0}{1}", callback, detail == null ? "" : " " + detail);
            // Released only after the line is written, so a callback's line comes before anything
            // Main prints once its Wait returns.
            received.Release();
        }

        public void DevicesLocked() => Print(nameof(DevicesLocked));
        public void DevicesReleased() => Print(nameof(DevicesReleased));
        public void LockingDevices() => Print(nameof(LockingDevices));
        public void ReleasingDevices() => Print(nameof(ReleasingDevices));
        public void ServicesAdded(ServiceInformation[] serviceInformation) => Print(nameof(ServicesAdded), serviceInformation.Length);
        public void ServicesRemoved(ServiceInformation[] serviceInformation) => Print(nameof(ServicesRemoved), serviceInformation.Length);
        public void ActiveScanDeviceChanged(string deviceId) => Print(nameof(ActiveScanDeviceChanged), deviceId);
        public void MonitoringAcquisitionStateChanged(MonitoringAcquisitionState state) => Print(nameof(MonitoringAcquisitionStateChanged), state);
        public void AcquiringStateChanged() => Print(nameof(AcquiringStateChanged));
        public void ReprogrammingStarted(ReprogrammingStatus status) => Print(nameof(ReprogrammingStarted), status.SerialNumber);
        public void ReprogrammingCompleted(ReprogrammingCompletedStatus status) => Print(nameof(ReprogrammingCompleted), status.SerialNumber);
        public void AvailableBoxAdded(BoxInformation box) => Print(nameof(AvailableBoxAdded), box.SerialNumber);
        public void AvailableBoxChanged(BoxInformation box) => Print(nameof(AvailableBoxChanged), box.SerialNumber);
        public void AvailableBoxRemoved(BoxInformation box) => Print(nameof(AvailableBoxRemoved), box.SerialNumber);
        public void RegisteredBoxAdded(BoxInformation box) => Print(nameof(RegisteredBoxAdded), box.SerialNumber);
        public void RegisteredBoxChanged(BoxInformation box) => Print(nameof(RegisteredBoxChanged), box.SerialNumber);
        public void RegisteredBoxRemoved(BoxInformation box) => Print(nameof(RegisteredBoxRemoved), box.SerialNumber);
        public void PCDetailsChanged() => Print(nameof(PCDetailsChanged));
    }

    internal static class Program
    {
        /// <summary>
        /// Arguments: [system manager address [box registration address]].
        /// </summary>
        private static void Main(string[] args)
        {
            var callback = new PrintingCallback();
            // A first argument is parsed as the system manager's address; without one,
            // CreateClient picks its own address.
            var systemManager = args.Length > 0
                ? SystemManagerClient.CreateClient(callback, new Uri(args[0]))
                : SystemManagerClient.CreateClient(callback);
            var boxes = new BoxRegistrationManagerClient(callback, args.Length > 1 ? args[1] : "net.tcp://localhost:21202/boxregistration");

            try
            {
                Console.WriteLine("Services:");
                var services = systemManager.GetServiceList();
                foreach (var service in services)
                {
                    Console.WriteLine("  " + service);
                }

                // With an empty service list, the active scan step is skipped.
                if (services.Length > 0)
                {
                    Console.WriteLine("Making {0} the active scan device", services[0].DeviceId);
                    systemManager.SetActiveScanDevice(services[0].DeviceId);
                    callback.Wait(1);
                    Console.WriteLine("Active scan device: " + systemManager.GetActiveScanInfo());
                }

                try
                {
                    // An id that is not in the service list is answered with a
                    // FaultException<GeneralFault>, caught below. Any other exception goes on to
                    // the finally block.
                    systemManager.SetActiveScanDevice("no-such-device");
                }
                catch (FaultException<GeneralFault> fault)
                {
                    Console.WriteLine("An unknown device is refused: " + fault.Detail.Message);
                }

                var available = boxes.GetAvailableSaturnBoxes();
                Console.WriteLine("Available boxes: " + string.Join(", ", available.Select(b => b.SerialNumber)));
                if (available.Count > 0)
                {
                    Console.WriteLine("Registering box " + available[0].SerialNumber);
                    boxes.RegisterBox(available[0]);
                    callback.Wait(2);
                }

                Console.WriteLine("Registered boxes: " + string.Join(", ", boxes.GetRegisteredSaturnBoxes().Select(b => b.SerialNumber)));

                boxes.SetPCFriendlyName("Example PC");
                // Waits for the PCDetailsChanged callback that follows the rename.
                callback.Wait(1);
                Console.WriteLine("PC friendly name: " + boxes.GetPCDetails().FriendlyName);
            }
            finally
            {
                // Close() on a duplex client hangs under Mono.
                systemManager.Abort();
                // Runs even after a TimeoutException from Wait. Abort drops each channel at once,
                // without a closing exchange with the service.
                boxes.Abort();
            }
        }
    }
}
