/*
 * Connects to the box registration service as a WCF duplex client, so the supplied callback object
 * receives notifications from the service. Each request is forwarded unchanged over Channel.
 * Constructors either build the endpoint in code from an address or read a named endpoint from
 * configuration, and CreateClient chooses between these. Nothing is cached, so each call goes
 * straight to the channel and any communication error surfaces from there.
 */
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.BoxRegistrationManager;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    /// <summary>
    /// WCF proxy class for communication.
    /// </summary>
    [CLSCompliant(false)]
    public class BoxRegistrationManagerClient : DuplexClientBase<IBoxRegistrationManagerService>, IBoxRegistrationManagerService
    {
        /// <summary>
        /// Differs from SystemManagerClient.DefaultUri only in the path.
        /// </summary>
        public const string DefaultUri = "net.tcp://localhost:21201/boxregistration";

        public BoxRegistrationManagerClient(IBoxRegistrationManagerNotify callback) : this(callback, DefaultUri)
        {
        }

        /// <summary>
        /// Malformed text fails in the Uri constructor with UriFormatException, and null fails with
        /// ArgumentNullException, before any channel is built.
        /// </summary>
        public BoxRegistrationManagerClient(IBoxRegistrationManagerNotify callback, string address)
            : this(callback, new Uri(address))
        {
        }

        /// <summary>
        /// The binding is chosen by BindingHelper from the address itself, and no configuration
        /// file is read on this path.
        /// </summary>
        public BoxRegistrationManagerClient(IBoxRegistrationManagerNotify callback, Uri address)
            : base(callback, BindingHelper.GetBindingForAddress(address), new EndpointAddress(address))
        {
        }

        /// <summary>
        /// Takes both binding and address from the named configuration endpoint. CreateClient
        /// treats an InvalidOperationException from this constructor as meaning no usable
        /// configuration exists.
        /// </summary>
        public BoxRegistrationManagerClient(string endpointConfigurationName, IBoxRegistrationManagerNotify callback)
            : base(callback, endpointConfigurationName)
        {
        }

        /// <summary>
        /// Uses the configured binding settings but replaces the configured address with the given
        /// one.
        /// </summary>
        public BoxRegistrationManagerClient(string endpointConfigurationName, IBoxRegistrationManagerNotify callback, Uri address)
            : base(callback, endpointConfigurationName, new EndpointAddress(address))
        {
        }

        /// <summary>
        /// Tries the configuration endpoint named "BoxRegistrationManagerClient" first. It falls
        /// back to the code-built binding at DefaultUri only on InvalidOperationException; other
        /// exceptions propagate.
        /// </summary>
        public static BoxRegistrationManagerClient CreateClient(IBoxRegistrationManagerNotify callback)
        {
            try
            {
                return new BoxRegistrationManagerClient(nameof(BoxRegistrationManagerClient), callback);
            }
            catch (InvalidOperationException)
            {
                return new BoxRegistrationManagerClient(callback);
            }
        }

        /// <summary>
        /// Uses the same fallback as the overload above, but both paths target the given address
        /// instead of DefaultUri.
        /// </summary>
        public static BoxRegistrationManagerClient CreateClient(IBoxRegistrationManagerNotify callback, Uri address)
        {
            try
            {
                return new BoxRegistrationManagerClient(nameof(BoxRegistrationManagerClient), callback, address);
            }
            catch (InvalidOperationException)
            {
                return new BoxRegistrationManagerClient(callback, address);
            }
        }

        /// <summary>
        /// Each service method is a one-line pass-through on Channel and is marked to be left out
        /// of code coverage.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ReadOnlyCollection<BoxInformation> GetAvailableSaturnBoxes()
        {
            return Channel.GetAvailableSaturnBoxes();
        }

        [ExcludeFromCodeCoverage]
        public ReadOnlyCollection<BoxInformation> GetRegisteredSaturnBoxes()
        {
            return Channel.GetRegisteredSaturnBoxes();
        }

        [ExcludeFromCodeCoverage]
        public void RegisterBox(BoxInformation boxToRegister)
        {
            Channel.RegisterBox(boxToRegister);
        }

        [ExcludeFromCodeCoverage]
        public void DeregisterBox(BoxInformation boxToDeregister)
        {
            Channel.DeregisterBox(boxToDeregister);
        }

        [ExcludeFromCodeCoverage]
        public PCDetails GetPCDetails()
        {
            return Channel.GetPCDetails();
        }

        [ExcludeFromCodeCoverage]
        public void SetPCFriendlyName(string friendlyName)
        {
            Channel.SetPCFriendlyName(friendlyName);
        }
    }
}
