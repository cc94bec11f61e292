// Stand-in for the system manager service: its start. See StandInSystemManager.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;

namespace NORVOLOR.Mustang.StandIn.SystemManagerService
{
    internal static class Program
    {
        /// <summary>
        /// Box registration's default address: the client's own default shares the system manager's
        /// port, which Mono cannot serve twice.
        /// </summary>
        internal const string DefaultBoxRegistrationUri = "net.tcp://localhost:21202/boxregistration";

        private const string Usage = "usage: SystemManagerService.exe [--address URI] [--box-address URI] [--pc-name NAME] "
            + "[--service DEVICEID:CATEGORY:PRODUCTMODEL]... [--box SERIALNUMBER]...";

        private static int Main(string[] args)
        {
            var address = new Uri(SystemManagerClient.DefaultUri);
            var boxAddress = new Uri(DefaultBoxRegistrationUri);
            var pcName = Environment.MachineName;
            var serviceTexts = new List<string>();
            var services = new List<ServiceInformation>();
            var boxes = new List<BoxInformation>();
            IReadOnlyList<ServiceHost> hosts;

            try
            {
                for (int i = 0; i < args.Length; i += 2)
                {
                    if (i + 1 >= args.Length)
                    {
                        throw new ArgumentException("missing value for " + args[i]);
                    }

                    var value = args[i + 1];
                    switch (args[i])
                    {
                        case "--address": address = new Uri(value); break;
                        case "--box-address": boxAddress = new Uri(value); break;
                        case "--pc-name": pcName = value; break;
                        case "--service": serviceTexts.Add(value); break;
                        case "--box": boxes.Add(new BoxInformation(value)); break;
                        default: throw new ArgumentException("unknown argument " + args[i]);
                    }
                }

                foreach (var text in serviceTexts)
                {
                    services.Add(ParseService(text, address));
                }

                hosts = new StandInSystemManager(services, boxes, pcName).Open(address, boxAddress);
            }
            catch (Exception e) when (e is ArgumentException || e is UriFormatException)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            Console.WriteLine("System manager stand-in at {0}, box registration at {1}; {2} services, {3} boxes. Ctrl+C stops it.",
                address, boxAddress, services.Count, boxes.Count);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();

            foreach (var host in hosts)
            {
                host.Abort();
            }

            return 0;
        }

        /// <summary>
        /// DEVICEID:CATEGORY:PRODUCTMODEL; the service is published under the system manager's
        /// address, and its legacy device id is its device id.
        /// </summary>
        internal static ServiceInformation ParseService(string text, Uri baseAddress)
        {
            var parts = text.Split(':');
            if (parts.Length != 3)
            {
                throw new ArgumentException("a service is DEVICEID:CATEGORY:PRODUCTMODEL, not " + text);
            }

            var category = (ServiceCategory)Enum.Parse(typeof(ServiceCategory), parts[1], true);
            var uri = new Uri(baseAddress.AbsoluteUri.TrimEnd('/') + "/" + Uri.EscapeDataString(parts[0]));
            return new ServiceInformation(parts[0], category, null, uri, parts[0], parts[2], true);
        }
    }
}
