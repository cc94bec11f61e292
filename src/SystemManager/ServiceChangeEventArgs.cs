/*
 * Event data for a change affecting one or more services, with a lazily built text list of their
 * device IDs.
 */
using System;
using System.Linq;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    public class ServiceChangeEventArgs : EventArgs
    {
        private string deviceIdList = null;

        public ServiceChangeEventArgs(ServiceInformation[] serviceInformation)
        {
            if (serviceInformation == null)
            {
                throw new ArgumentNullException(nameof(serviceInformation), "serviceInformation is null");
            }

            // An empty array is rejected as well as null, so handlers can assume at least one
            // entry.
            if (serviceInformation.Length == 0)
            {
                throw new ArgumentException("serviceInformation is empty", nameof(serviceInformation));
            }

            ServiceInformation = serviceInformation;
        }

        public ServiceInformation[] ServiceInformation { get; }

        public string DeviceIdList
        {
            get
            {
                // The list is built on first read and cached; for example, IDs "A" and "B" give "A
                // | B". The array is held, not copied, so changes made to it after the first read
                // do not show in the cached text.
                if (deviceIdList is null)
                {
                    deviceIdList = string.Join(" | ", ServiceInformation.Select(d => d.DeviceId));
                }

                return deviceIdList;
            }
        }
    }
}
