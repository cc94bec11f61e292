/*
 * Callback contract through which the box registration service pushes changes to a client
 * connected over a duplex session. Each operation is one-way, so the service does not wait for the
 * client to handle a notification and gets no reply or fault back. Box notifications carry the
 * affected BoxInformation. PCDetailsChanged carries nothing, so a client must call GetPCDetails to
 * read the new values.
 */
using System;
using System.ServiceModel;

using NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.BoxRegistrationManager
{
    [ServiceContract(Namespace = "http://analysis.example/acquisition/management")]
    [CLSCompliant(false)]
    public interface IBoxRegistrationManagerNotify
    {
        [OperationContract(IsOneWay = true)]
        void AvailableBoxAdded(BoxInformation boxInformation);

        [OperationContract(IsOneWay = true)]
        void AvailableBoxChanged(BoxInformation boxInformation);

        [OperationContract(IsOneWay = true)]
        void AvailableBoxRemoved(BoxInformation boxInformation);

        [OperationContract(IsOneWay = true)]
        void RegisteredBoxAdded(BoxInformation boxInformation);

        [OperationContract(IsOneWay = true)]
        void RegisteredBoxChanged(BoxInformation boxInformation);

        [OperationContract(IsOneWay = true)]
        void RegisteredBoxRemoved(BoxInformation boxInformation);

        [OperationContract(IsOneWay = true)]
        void PCDetailsChanged();
    }

} // end namespace
