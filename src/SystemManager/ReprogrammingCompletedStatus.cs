/*
 * Extends the reprogramming status with the outcome of a finished reprogramming: a success flag
 * and a failure reason. The DataMember names on the fields define the wire format, so renaming the
 * fields is harmless but changing the Name values is not.
 */
using System.Runtime.Serialization;


namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    [DataContract(Name = "ReprogrammingCompletedStatus", Namespace = NORVOLOR.Mustang.Acquisition.CommonData.Management.Namespace.Management)]
    public class ReprogrammingCompletedStatus : ReprogrammingStatus
    {
        [DataMember(Name = "success")]
        private bool success;

        [DataMember(Name = "reasonForFailure")]
        private string reasonForFailure;

        /// <summary>
        /// The base constructor rejects an empty serial number before these fields are set.
        /// reasonForFailure may be null and is not checked against success.
        /// </summary>
        public ReprogrammingCompletedStatus(string serialNumber, string productModel, bool isReprogramming, bool success, string reasonForFailure)
            : base(serialNumber, productModel, isReprogramming)
        {
            this.success = success;
            this.reasonForFailure = reasonForFailure;
        }

        public bool Success => success;

        public string ReasonForFailure => reasonForFailure;
    }
}
