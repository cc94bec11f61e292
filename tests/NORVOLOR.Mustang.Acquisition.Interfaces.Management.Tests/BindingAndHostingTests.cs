/*
 * Checks that BindingHelper turns a net.tcp address into an unsecured NetTcpBinding, with a send
 * timeout read from a registry value and size limits either defaulted or taken from the call, and
 * refuses other schemes. It also checks that DeviceServiceProvider hosts a service type and keeps
 * a system manager per type. The binding test writes the registry value before each call and
 * removes it in a finally block.
 */
using System;
using System.ServiceModel;
using Microsoft.Win32;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    /// <summary>
    /// The registry holds one send timeout for the process, so the tests that make bindings run
    /// one at a time.
    /// </summary>
    [CollectionDefinition("bindings")]
    public class BindingsCollection
    {
    }

    [Collection("bindings")]
    public class BindingHelperTests
    {
        private static readonly Uri Address = new Uri("net.tcp://localhost:9/system");

        /// <summary>
        /// Null deletes the value and any other string is written as it stands; the 32-bit registry
        /// view is opened, so on 64-bit Windows the value lands under the redirected key.
        /// </summary>
        private static void SetSendTimeout(string value)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var key = baseKey.CreateSubKey(@"SOFTWARE\NORVOLOR\Acquisition Server"))
            {
                if (value == null)
                {
                    key.DeleteValue("SendTimeout", false);
                }
                else
                {
                    key.SetValue("SendTimeout", value);
                }
            }
        }

        [Fact]
        public void NetTcpBindingsTakeTheSendTimeoutFromTheRegistry()
        {
            try
            {
                // The string parses as 2 minutes 30 seconds, the 150 seconds asserted below.
                SetSendTimeout("00:02:30");
                var binding = (NetTcpBinding)BindingHelper.GetBindingForAddress(Address);
                Assert.Equal(TimeSpan.FromSeconds(150), binding.SendTimeout);
                Assert.Equal(SecurityMode.None, binding.Security.Mode);
                // Without explicit sizes both limits are 10485760, that is 10 × 1024 × 1024.
                Assert.Equal((10485760L, 10485760), (binding.MaxReceivedMessageSize, binding.ReaderQuotas.MaxArrayLength));

                // A value that does not parse makes the binding fall back to one minute.
                SetSendTimeout("soon");
                var sized = (NetTcpBinding)BindingHelper.GetBindingForAddress(Address, 4096, 8192);
                Assert.Equal(TimeSpan.FromMinutes(1), sized.SendTimeout);
                // The first size sets both the received-message limit and the array-length quota;
                // the second sets the buffer pool.
                Assert.Equal((4096L, 4096, 8192L), (sized.MaxReceivedMessageSize, sized.ReaderQuotas.MaxArrayLength, sized.MaxBufferPoolSize));
            }
            finally
            {
                // This runs even when an assertion fails, so no timeout is left behind for later
                // tests.
                SetSendTimeout(null);
            }
        }

        [Fact]
        public void OtherSchemesAreNotSupported()
        {
            Assert.Throws<NotSupportedException>(() => BindingHelper.GetBindingForAddress(new Uri("http://localhost/system")));
            Assert.Throws<NotSupportedException>(() => BindingHelper.GetBindingForAddress(new Uri("net.pipe://localhost/system"), 1, 1));
        }
    }

    public class DeviceServiceProviderTests
    {
        private class ScanService
        {
        }

        private class ImageService
        {
        }

        [Fact]
        public void HostsTheServiceAndSetsTheManagerForThatTypeOnly()
        {
            var systemManager = new Fake<ISystemManager>().Object;

            var host = DeviceServiceProvider<ScanService>.GetService(systemManager);

            Assert.Equal(typeof(ScanService), host.Description.ServiceType);
            // SystemManager is static on the generic type, so each closed type keeps its own value
            // and the one set through ScanService is not seen through ImageService.
            Assert.Same(systemManager, DeviceServiceProvider<ScanService>.SystemManager);
            Assert.Null(DeviceServiceProvider<ImageService>.SystemManager);
        }
    }
}
