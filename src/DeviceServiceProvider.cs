using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;
using System.ServiceModel;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management
{
    /// <summary>
    /// One static SystemManager per closed generic type, so each TService sees only the manager set
    /// for it.
    /// </summary>
    class DeviceServiceProvider<TService>
    {
        internal static ServiceHost GetService(ISystemManager systemManager)
        {
            // This enables the service to access the SystemManager via the SystemManager property
            SystemManager = systemManager;

            return new ServiceHost(typeof(TService));
        }

        internal static ISystemManager SystemManager { get; set; }
    }
}
