/*
 * Builds WCF bindings for endpoint addresses. Only the net.tcp scheme is accepted, and it yields a
 * NetTcpBinding with no security whose size limits come from a default or from the caller. Its
 * send timeout may be overridden from a registry value. Any other scheme throws
 * NotSupportedException.
 */
using Microsoft.Win32;
using NORVOLOR.Mustang.Common;
using System;
using System.Globalization;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management
{
    public static class BindingHelper
    {
        /// <summary>
        /// 10 × 1024 × 1024 = 10,485,760 bytes, used as both the largest received message and the
        /// largest reader array.
        /// </summary>
        private const int defaultMaxPackageSize = 10 * 1024 * 1024; // 10MB
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static Binding GetBindingForAddress(Uri address)
        {
            if (address.Scheme == "net.tcp")
            {
                NetTcpBinding netTcpBinding = new NetTcpBinding(SecurityMode.None)
                {
                    MaxReceivedMessageSize = defaultMaxPackageSize,
                    ReaderQuotas = { MaxArrayLength = defaultMaxPackageSize }
                };

                SetTimeout(netTcpBinding);

                return netTcpBinding;
            }
            else
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Scheme not supported: {0}.", address.Scheme));
            }
        }

        /// <summary>
        /// Works like the overload above but takes caller-chosen sizes plus a buffer pool size;
        /// maxPackageSize again sets both the message limit and the array limit.
        /// </summary>
        public static Binding GetBindingForAddress(Uri address, int maxPackageSize, int maxBufferPoolSize)
        {
            if (address.Scheme == "net.tcp")
            {
                NetTcpBinding netTcpBinding = new NetTcpBinding(SecurityMode.None)
                {
                    MaxReceivedMessageSize = maxPackageSize,
                    ReaderQuotas = { MaxArrayLength = maxPackageSize },
                    MaxBufferPoolSize = maxBufferPoolSize
                };

                SetTimeout(netTcpBinding);

                return netTcpBinding;
            }
            else
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Scheme not supported: {0}.", address.Scheme));
            }
        }

        /// <summary>
        /// Reads SendTimeout from the Acquisition Server key in the 32-bit registry view. A value
        /// that parses as a TimeSpan, such as 00:02:00 for two minutes, replaces the binding's
        /// default. Any value that does not parse leaves the default unchanged.
        /// </summary>
        private static void SetTimeout(NetTcpBinding binding)
        {
            if (TimeSpan.TryParse(RegistryEntry.GetValue("Acquisition Server", "SendTimeout", RegistryView.Registry32), out TimeSpan timeSpan))
            {
                binding.SendTimeout = timeSpan;
                Log.InfoFormat(CultureInfo.InvariantCulture, "TCP timeout set to {0}", timeSpan);
            }
        }
    }
}
