/*
 * Checks ServiceInformation and the event arguments built on it. A service keeps its real category
 * in ServiceCategoryExt, while the obsolete ServiceCategory shows Unknown for categories that
 * older peers cannot read. The data-contract round trip keeps both, and it recovers the extended
 * category from the legacy field when the extended element is missing. Also covered: equality,
 * hashing, the text form, rebasing a service address onto another base, and the argument checks of
 * the event and reprogramming types.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
#pragma warning disable CS0618 // the legacy ServiceCategory is what older peers read
    public class ServiceDescriptionTests
    {
        /// <summary>
        /// The trailing slash makes relative paths resolve beneath /system/, so service A sits at
        /// /system/scan/A.
        /// </summary>
        private static readonly Uri Base = new Uri("net.tcp://host:1/system/");

        private static ServiceInformation Service(ServiceCategory category, string id = "A", bool local = true) =>
            new ServiceInformation(id, category, "IScanServer", new Uri(Base, "scan/" + id), "L" + id, ServiceInformation.PRODUCT_MODEL_SCU2, local);

        /// <summary>
        /// Serializes with the data-contract serializer, lets an optional change edit the XML, then
        /// reads it back; a change that returns null leaves the XML as written.
        /// </summary>
        private static T RoundTrip<T>(T value, Func<XElement, XElement> change = null)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, value);
            var xml = XElement.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()));
            return (T)serializer.ReadObject((change?.Invoke(xml) ?? xml).CreateReader());
        }

        [Fact]
        public void CategoriesBeyondOEMSynchronizationAreUnknownToLegacyPeers()
        {
            var hybrid = Service(ServiceCategory.ForceHybrid);
            // ForceHybrid is beyond what the legacy property can show, so it reads Unknown there
            // and ForceHybrid only in the extended one.
            Assert.Equal(ServiceCategory.Unknown, hybrid.ServiceCategory);
            Assert.Equal(ServiceCategory.ForceHybrid, hybrid.ServiceCategoryExt);

            var oem = Service(ServiceCategory.OEMSynchronization);
            Assert.Equal(ServiceCategory.OEMSynchronization, oem.ServiceCategory);
            // Only the enum order is checked here: OemSimulator comes after OEMSynchronization.
            Assert.True(ServiceCategory.OemSimulator > ServiceCategory.OEMSynchronization);
        }

        [Fact]
        public void RoundTripsAndTakesTheLegacyCategoryFromALegacyPeer()
        {
            var hybrid = RoundTrip(Service(ServiceCategory.ForceHybrid));
            Assert.Equal(Service(ServiceCategory.ForceHybrid), hybrid);
            Assert.Equal(ServiceCategory.Unknown, hybrid.ServiceCategory);
            Assert.Equal(ServiceCategory.ForceHybrid, hybrid.ServiceCategoryExt);

            var legacy = RoundTrip(Service(ServiceCategory.Synchronization), xml =>
            {
                // Dropping the extended category element imitates a legacy peer, so the extended
                // category has to come from the legacy one.
                xml.Elements().Single(e => e.Name.LocalName == "NORVOLORServiceCategory").Remove();
                return xml;
            });
            Assert.Equal(ServiceCategory.Synchronization, legacy.ServiceCategoryExt);

            // Reprogramming results go through the same round trip.
            var completed = RoundTrip(new ReprogrammingCompletedStatus("SN1", "XMax", false, false, "lost power"));
            Assert.Equal(("SN1", "XMax", false, "lost power"), (completed.SerialNumber, completed.ProductModel, completed.Success, completed.ReasonForFailure));
        }

        [Fact]
        public void EqualityIgnoresTheConnectionAndRebasingKeepsTheRelativePath()
        {
            // Only the local flag differs, yet the services are equal with equal hashes, so the
            // flag counts in neither.
            Assert.True(Service(ServiceCategory.Detector) == Service(ServiceCategory.Detector, local: false));
            Assert.Equal(Service(ServiceCategory.Detector).GetHashCode(), Service(ServiceCategory.Detector, local: false).GetHashCode());
            Assert.True(Service(ServiceCategory.Detector) != Service(ServiceCategory.Vpsem));
            Assert.False(Service(ServiceCategory.Detector).Equals(null));
            Assert.True((ServiceInformation)null == null);
            // The text uses the extended category, not the legacy Unknown.
            Assert.Equal("Id:\"A\", Cat:ForceHybrid, Contract:IScanServer, Uri:net.tcp://host:1/system/scan/A", Service(ServiceCategory.ForceHybrid).ToString());

            var original = Service(ServiceCategory.ForceHybrid);
            // A base with the same absolute URI, or no new base at all, returns the very same
            // instance.
            Assert.Same(original, ServiceInformation.RebaseIfRequired(original, Base, new Uri(Base.AbsoluteUri)));
            Assert.Same(original, ServiceInformation.RebaseIfRequired(original, Base, null));
            // A different base keeps the relative path scan/A and both categories.
            var rebased = ServiceInformation.RebaseIfRequired(original, Base, new Uri("net.tcp://other:2/sms/"));
            Assert.Equal(new Uri("net.tcp://other:2/sms/scan/A"), rebased.Uri);
            Assert.Equal((ServiceCategory.Unknown, ServiceCategory.ForceHybrid), (rebased.ServiceCategory, rebased.ServiceCategoryExt));
        }

        [Fact]
        public void EventArgumentsCheckTheirArguments()
        {
            var args = new ServiceChangeEventArgs(new[] { Service(ServiceCategory.Detector, "A"), Service(ServiceCategory.Detector, null) });
            // Ids are joined with " | ", and a null id adds nothing but the separator.
            Assert.Equal("A | ", args.DeviceIdList);
            Assert.Throws<ArgumentNullException>(() => new ServiceChangeEventArgs(null));
            Assert.Throws<ArgumentException>(() => new ServiceChangeEventArgs(new ServiceInformation[0]));

            // An empty serial number counts as missing, while a null product model is accepted
            // below.
            Assert.Throws<ArgumentNullException>(() => new ReprogrammingStatus("", "XMax", true));
            Assert.Throws<ArgumentNullException>(() => new ReprogrammingEventArgs<ReprogrammingStatus>(null));
            var status = new ReprogrammingStatus("SN1", null, true);
            Assert.Same(status, new ReprogrammingEventArgs<ReprogrammingStatus>(status).Status);
        }
    }
#pragma warning restore CS0618
}
