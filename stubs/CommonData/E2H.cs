// Stand-in for the maker's NORVOLOR.Mustang.Acquisition.CommonData.E2H types and
// NORVOLOR.Mustang.Devices.Interfaces.Management: only what the library uses.
namespace NORVOLOR.Mustang.Acquisition.CommonData.E2H
{
    public enum StopMode
    {
        Immediate,
        EndOfFrame
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.E2H.Imaging
{
    public class ImageServerCapabilities
    {
    }

    public class ImageServerState
    {
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.E2H.Scan
{
    public class ScanServerCapabilities
    {
    }

    public class ScanServerState
    {
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.E2H.RegionOfInterest
{
    /// <summary>
    /// A position in scan space.
    /// </summary>
    public class Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }
}

namespace NORVOLOR.Mustang.Devices.Interfaces.Management
{
    public class DeviceDescriptor
    {
    }
}
