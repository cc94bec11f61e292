// Stand-in for the maker's NORVOLOR.Mustang.Acquisition.CommonData.Saturn types: only what the
// library uses. The scan geometry does its real work, since the library's scan tracking runs on it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;

namespace NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Acquisition
{
    public enum PauseResumeReason
    {
        UserInitiated
    }

    public enum SynchronizationTarget
    {
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl
{
    using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;

    /// <summary>
    /// A scan shape: the lines it is scanned as.
    /// </summary>
    public interface IScanShapeBase
    {
        IReadOnlyList<ILineScanShape> Lines { get; }

        int TotalPoints { get; }
    }

    public interface IScanObject
    {
        IScanShapeBase Shape { get; }

        int? Identifier { get; }
    }

    public class ScanObject : IScanObject
    {
        public ScanObject(IScanShapeBase shape, int? identifier = null)
        {
            Shape = shape;
            Identifier = identifier;
        }

        public IScanShapeBase Shape { get; }

        public int? Identifier { get; }
    }

    public interface IScanObjectCollection : IReadOnlyList<IScanObject>
    {
        /// <summary>
        /// The lines of every object's shape, in order.
        /// </summary>
        IReadOnlyList<ILineScanShape> Lines { get; }
    }

    public class ScanObjectCollection : Collection<IScanObject>, IScanObjectCollection
    {
        public IReadOnlyList<ILineScanShape> Lines => this.Where(o => o != null).SelectMany(o => o.Shape.Lines).ToList();
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes
{
    /// <summary>
    /// A straight line of points: Offset, then LineSteps - 1 further steps of Step.
    /// </summary>
    public interface ILineScanShape
    {
        Point Offset { get; }

        Vector Step { get; }

        int LineSteps { get; }

        int TotalPoints { get; }

        /// <summary>
        /// The position one step past the last point.
        /// </summary>
        Point EndPoint { get; }

        bool OverScanLine { get; }

        Point PositionAt(int index);
    }

    public class LineScanShape : ILineScanShape, IEquatable<LineScanShape>
    {
        public LineScanShape(double xOrigin, double yOrigin, double xStep, double yStep, int lineSteps)
        {
            Offset = new Point(xOrigin, yOrigin);
            Step = new Vector(xStep, yStep);
            LineSteps = lineSteps;
        }

        public Point Offset { get; }

        public Vector Step { get; }

        public int LineSteps { get; }

        public int TotalPoints => LineSteps;

        public Point EndPoint => PositionAt(LineSteps);

        public bool OverScanLine { get; set; }

        public Point PositionAt(int index) => Offset + index * Step;

        public bool Equals(LineScanShape other)
        {
            return other != null && Offset == other.Offset && Step == other.Step
                && LineSteps == other.LineSteps && OverScanLine == other.OverScanLine;
        }

        public override bool Equals(object obj) => Equals(obj as LineScanShape);

        public override int GetHashCode() => Offset.GetHashCode() ^ Step.GetHashCode() ^ LineSteps;
    }

    /// <summary>
    /// A shape made of lines. As a scan object collection it holds one object: itself.
    /// </summary>
    public class LineScanShapeList : IScanShapeBase, IScanObjectCollection
    {
        private readonly ReadOnlyCollection<ILineScanShape> lines;
        private readonly IScanObject[] scanObjects;

        public LineScanShapeList(ILineScanShape line)
            : this(new[] { line })
        {
        }

        public LineScanShapeList(IEnumerable<ILineScanShape> lines)
        {
            this.lines = new List<ILineScanShape>(lines).AsReadOnly();
            scanObjects = new IScanObject[] { new ScanObject(this) };
        }

        public IReadOnlyList<ILineScanShape> Lines => lines;

        public int TotalPoints => lines.Sum(line => line.TotalPoints);

        public int Count => scanObjects.Length;

        public IScanObject this[int index] => scanObjects[index];

        public IEnumerator<IScanObject> GetEnumerator() => ((IEnumerable<IScanObject>)scanObjects).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Types.Attributes
{
    /// <summary>
    /// Names the type that holds the descriptions of an enum's members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class NORVOLOREnumAttribute : Attribute
    {
        public NORVOLOREnumAttribute(Type descriptions)
        {
            Descriptions = descriptions;
        }

        public Type Descriptions { get; }
    }
}

namespace NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Types.Enums
{
    /// <summary>
    /// Carries an enum value in a data contract.
    /// </summary>
    [DataContract]
    public struct NORVOLOREnum<T> where T : struct
    {
        [DataMember]
        private T value;

        public NORVOLOREnum(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get => value;
            set => this.value = value;
        }

        public static explicit operator T(NORVOLOREnum<T> norvolorEnum) => norvolorEnum.value;
    }
}
