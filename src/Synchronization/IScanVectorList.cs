/*
 * Mutable list of scan vectors that also exposes a bounding box and a total pixel count.
 */
using System.Collections.Generic;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    internal interface IScanVectorList : IList<ScanVector>
    {
        ScanBoundingBox ScanBoundingBox
        {
            get;
        }

        int TotalPixels { get; }
    }
} // end namespace
