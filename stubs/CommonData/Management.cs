// Stand-in for the maker's NORVOLOR.Mustang.Acquisition.CommonData.Management types: only what the
// library uses.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NORVOLOR.Mustang.Acquisition.CommonData.Management
{
    /// <summary>
    /// The namespace of the management data and service contracts.
    /// </summary>
    public static class Namespace
    {
        public const string Management = "http://analysis.example/acquisition/management";
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Management.Common
{
    /// <summary>
    /// The fault detail of every system manager operation.
    /// </summary>
    [DataContract(Namespace = Namespace.Management)]
    public class GeneralFault
    {
        public GeneralFault(string message)
        {
            Message = message;
        }

        [DataMember]
        public string Message { get; private set; }
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Management.BoxRegistration
{
    /// <summary>
    /// A hardware box, known by its serial number.
    /// </summary>
    [DataContract(Namespace = Namespace.Management)]
    public class BoxInformation
    {
        public BoxInformation(string serialNumber)
        {
            SerialNumber = serialNumber;
        }

        [DataMember]
        public string SerialNumber { get; private set; }
    }

    /// <summary>
    /// Details of the PC that the boxes are registered to.
    /// </summary>
    [DataContract(Namespace = Namespace.Management)]
    public class PCDetails
    {
        public PCDetails(string friendlyName)
        {
            FriendlyName = friendlyName;
        }

        [DataMember]
        public string FriendlyName { get; private set; }
    }

    public class BoxChangedEventArgs : EventArgs
    {
        public BoxChangedEventArgs(BoxInformation box)
        {
            Box = box;
        }

        public BoxInformation Box { get; }
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Management.Acquisition
{
    public class AcquisitionPausedEventArgs : EventArgs
    {
    }

    public enum PauseReason
    {
    }

    public enum ResumeReason
    {
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Management.BeamControl
{
    public class MoveBeamEventArgs : EventArgs
    {
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Management.RegionOfInterest
{
    /// <summary>
    /// A horizontal run of pixels: its start and its length, in pixels.
    /// </summary>
    public class Chord
    {
        public Chord(int x, int y, int length)
        {
            X = x;
            Y = y;
            Length = length;
        }

        public int X { get; }

        public int Y { get; }

        public int Length { get; }
    }

    public interface IChordList : IList<Chord>
    {
    }

    public class ChordList : List<Chord>, IChordList
    {
    }
}
