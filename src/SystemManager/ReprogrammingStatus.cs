/*
 * Describes the reprogramming state of one device: its serial number, product model and an
 * in-progress flag. These are serialized through the data contract under the names given on each
 * field and exposed as read-only properties.
 */
using System;
using System.Runtime.Serialization;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    [DataContract(Name = "ReprogrammingStatus", Namespace = NORVOLOR.Mustang.Acquisition.CommonData.Management.Namespace.Management)]
    public class ReprogrammingStatus
    {
        [DataMember(Name = "serialNumber")]
        private string serialNumber;

        [DataMember(Name = "productModel")]
        private string productModel;

        [DataMember(Name = "isReprogramming")]
        private bool isReprogramming;

        public ReprogrammingStatus(string serialNumber, string productModel, bool isReprogramming)
        {
            // Null and empty serial numbers both raise ArgumentNullException, while productModel
            // is not checked. The data contract serializer does not run this constructor, so
            // deserialized instances skip the check.
            if (string.IsNullOrEmpty(serialNumber))
            {
                throw new ArgumentNullException(nameof(serialNumber));
            }

            this.serialNumber = serialNumber;
            this.productModel = productModel;
            this.isReprogramming = isReprogramming;
        }

        public string SerialNumber => serialNumber;

        public string ProductModel => productModel;

        public bool IsReprogramming => isReprogramming;
    }
}
