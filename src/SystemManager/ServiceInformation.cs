/*
 * Describes one service offered by a device: its ID, category, contract, address, legacy ID,
 * product model and whether the connection is local, serialized by data contract. The category is
 * kept twice. The obsolete ServiceCategory is capped at OEMSynchronization, while
 * ServiceCategoryExt holds the full value in a NORVOLOREnum field. The constructor sets both, and
 * OnDeserialized copies the legacy value across when only it is set. Equality and hashing use the
 * same six fields, and RebaseIfRequired moves the address onto another base URI.
 */
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Types.Enums;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    [Serializable]
    [DebuggerDisplay("Id:{DeviceId}, Cat:{ServiceCategory}, Contract:{Contract}")]
#pragma warning disable S101
    [DataContract(Namespace = NORVOLOR.Mustang.Acquisition.CommonData.Management.Namespace.Management)]
#pragma warning restore S101
    public class ServiceInformation
    {
        /// <summary>
        /// Product model names as text, for comparison against ProductModel.
        /// </summary>
        public const string PRODUCT_MODEL_MICS = "Mics";
        public const string PRODUCT_MODEL_NORDLYS = "Nordlys";
        public const string PRODUCT_MODEL_SCU2 = "SCU2";
        public const string PRODUCT_MODEL_XACT = "X-Act";
        public const string PRODUCT_MODEL_XMAX = "XMax";
        public const string PRODUCT_MODEL_XSTREAM = "XStream";

        /// <summary>
        /// Backing store for ServiceCategoryExt, serialized under its own name so it travels
        /// alongside the capped legacy member.
        /// </summary>
        [DataMember(Name = "NORVOLORServiceCategory")]
        private NORVOLOREnum<ServiceCategory> norvolorServiceCategory;

        public ServiceInformation(string deviceId, ServiceCategory serviceCategory, string contract, Uri uri, string legacyDeviceId, string productModel, bool localConnection)
        {
            DeviceId = deviceId;
            Contract = contract;
            Uri = uri;
            LegacyDeviceId = legacyDeviceId;
            LocalConnection = localConnection;
            ProductModel = productModel;
            // Values after OEMSynchronization become Unknown in the legacy property only. For
            // example, Scan (7) stores Unknown there while ServiceCategoryExt keeps Scan.
            if(serviceCategory > ServiceCategory.OEMSynchronization)
            {
                this.ServiceCategory = ServiceCategory.Unknown;
            }
            else
            {
                this.ServiceCategory = serviceCategory;
            }
            ServiceCategoryExt = serviceCategory;
        }

        /// <summary>
        /// Returns the original unchanged when it is null, when no new base is given or when the
        /// two bases are equal. Otherwise it builds a copy with the address moved.
        /// </summary>
        public static ServiceInformation RebaseIfRequired(ServiceInformation original, Uri originalBaseUri, Uri newBaseUri)
        {
            if (original is null || newBaseUri is null || newBaseUri.Equals(originalBaseUri))
            {
                return original;
            }

            // The part of the old address below the old base is joined onto the new base. So a
            // service at svc/det under the old base ends up at svc/det under the new one.
            var relativePath = originalBaseUri.MakeRelativeUri(original.Uri);
            var newUri = new Uri(newBaseUri, relativePath);

            // Passing ServiceCategoryExt lets the constructor recompute the capped legacy
            // category.
            return new ServiceInformation(original.DeviceId, original.ServiceCategoryExt, original.Contract, newUri, original.LegacyDeviceId, original.ProductModel, original.LocalConnection);
        }

        [DataMember]
        public string Contract { get; private set; }

        [DataMember]
        public string DeviceId { get; private set; }

        [DataMember]
        public string LegacyDeviceId { get; private set; }

        [DataMember]
        public string ProductModel { get; private set; }

        [DataMember]
        public bool LocalConnection { get; private set; }

        [DataMember]
        [Obsolete("To remain backwards compatible with OEM's we will only return a Category up to ServiceCategory.OEMSynchronization, please now use ServiceCategoryExt")]
        public ServiceCategory ServiceCategory { get; private set; }

        public ServiceCategory ServiceCategoryExt
        {
            get => norvolorServiceCategory.Value;
            set => norvolorServiceCategory.Value = value;
        }

        [DataMember]
        public Uri Uri { get; private set; }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // default(ServiceCategory) is 0, which is Detector. The copy therefore runs when the
            // legacy value is anything other than Detector and the extended value reads as
            // Detector, and a legacy Unknown is copied too.
            if (ServiceCategory != default(ServiceCategory) && ServiceCategoryExt == default(ServiceCategory))
            {
                ServiceCategoryExt = ServiceCategory;
            }
        }

        public override string ToString()
        {
            // Invariant culture keeps the text the same on every machine. The extended category is
            // shown, while LegacyDeviceId, ProductModel and LocalConnection are left out.
            return string.Format(CultureInfo.InvariantCulture, "Id:\"{0}\", Cat:{1}, Contract:{2}, Uri:{3}", DeviceId, ServiceCategoryExt, Contract, Uri);
        }

        public static bool operator ==(ServiceInformation a, ServiceInformation b)
        {
            // A null left operand equals only null. A null right operand reaches Equals, which
            // returns false.
            if (a is null)
            {
                return b is null;
            }

            return a.Equals(b);
        }

        public static bool operator !=(ServiceInformation a, ServiceInformation b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the same six fields that Equals compares, with null fields adding zero.
                // The unchecked block lets the multiplication wrap on overflow instead of
                // throwing.
                int hash = -1134271262;
                hash = hash * -1521134295 + (DeviceId != null ? DeviceId.GetHashCode() : 0);
                hash = hash * -1521134295 + ServiceCategoryExt.GetHashCode();
                hash = hash * -1521134295 + (Contract != null ? Contract.GetHashCode() : 0);
                hash = hash * -1521134295 + (Uri != null ? Uri.GetHashCode() : 0);
                hash = hash * -1521134295 + (LegacyDeviceId != null ? LegacyDeviceId.GetHashCode() : 0);
                hash = hash * -1521134295 + (ProductModel != null ? ProductModel.GetHashCode() : 0);
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            // The cast accepts derived types, so a subclass instance with equal fields counts as
            // equal. LocalConnection and the legacy ServiceCategory are not compared, so two
            // entries differing only there are equal. Uri is compared with its own equality
            // operator, which compares values rather than references.
            var serviceInformation = obj as ServiceInformation;
            if (serviceInformation is null)
            {
                return false;
            }

            return DeviceId == serviceInformation.DeviceId
                && ServiceCategoryExt == serviceInformation.ServiceCategoryExt
                && Contract == serviceInformation.Contract
                && Uri == serviceInformation.Uri
                && ProductModel == serviceInformation.ProductModel
                && LegacyDeviceId == serviceInformation.LegacyDeviceId;
        }
    }
}
