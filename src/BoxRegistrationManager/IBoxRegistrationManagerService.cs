/*
 * Request side of box registration: clients list available and registered boxes, register or
 * deregister one, and read or rename the PC. SessionMode.Required with a CallbackContract means
 * the binding must be duplex and session-capable. Changes to these lists after a call returns
 * reach the client through the IBoxRegistrationManagerNotify callbacks on that same session.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;

using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.BoxRegistrationManager
{
    [ServiceContract( Namespace="http://analysis.example/acquisition/management",
	                  CallbackContract=typeof(IBoxRegistrationManagerNotify),
	                  SessionMode=SessionMode.Required)]
    [CLSCompliant(false)]
    public interface IBoxRegistrationManagerService
    {
        [OperationContract]
        ReadOnlyCollection<BoxInformation> GetAvailableSaturnBoxes();

        [OperationContract]
        ReadOnlyCollection<BoxInformation> GetRegisteredSaturnBoxes();

        [OperationContract]
        void RegisterBox( BoxInformation boxToRegister );

        [OperationContract]
        void DeregisterBox( BoxInformation boxToDeregister );

        [OperationContract]
        PCDetails GetPCDetails();

        [OperationContract]
        void SetPCFriendlyName( string friendlyName );
    }

} // end namespace
