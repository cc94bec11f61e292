/*
 * Holds a straight run of pixels: a start point, a positive pixel count and a per-pixel step in X
 * and Y, all fixed at construction. Equality is by value over all five fields, using exact double
 * comparison with no tolerance. The Equals overloads, the operators and the hash code therefore
 * agree, so instances can serve as dictionary keys.
 */
using System;
using System.Diagnostics;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    [DebuggerDisplay("\\{ Start X: {StartX}, Start Y: {StartY}, Length: {Length}, Step X: {StepX}, Step Y: {StepY} \\}")]
    class ScanVector : IEquatable<ScanVector>
    {
        public ScanVector(double startX, double startY, int numberOfPixels, double stepX, double stepY)
        {
            // A count below 1 is rejected, so every vector covers at least one pixel.
            if (numberOfPixels < 1) throw new ArgumentOutOfRangeException(nameof(numberOfPixels), numberOfPixels, "numberOfPixels must be positive");

            StartX = startX;
            StartY = startY;
            NumberOfPixels = numberOfPixels;
            StepX = stepX;
            StepY = stepY;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Requires an exact type match, so an object of a derived type never equals a
            // ScanVector.
            if (GetType() != obj.GetType())
            {
                return false;
            }

            return Equals(obj as ScanVector);
        }

        public override int GetHashCode()
        {
            // XORs the field hashes; equal vectors always share a hash, though swapped values such
            // as StepX and StepY give the same hash too.
            return StartX.GetHashCode() ^ StartY.GetHashCode() ^ NumberOfPixels.GetHashCode() ^ StepX.GetHashCode() ^ StepY.GetHashCode();
        }

        public int NumberOfPixels { get; }

        public static bool operator ==(ScanVector a, ScanVector b)
        {
            // Two nulls compare equal and one null compares unequal, so Equals is never called on
            // null from here.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(ScanVector a, ScanVector b)
        {
            return !(a == b);
        }

        public double StartX { get; }

        public double StartY { get; }

        public double StepX { get; }

        public double StepY { get; }

        public override string ToString()
        {
            // Uses the invariant culture with three decimals, so 0.5 prints as 0.500 whatever the
            // machine's locale.
            return FormattableString.Invariant($"StartX: {StartX:F3}, StartY: {StartY:F3}, NumberOfPixels: {NumberOfPixels}, StepX: {StepX:F3}, StepY: {StepY:F3}");
        }

        #region IEquatable<ScanVector>

        public bool Equals(ScanVector other)
        {
            // This check goes through the overloaded ==, which returns at its reference checks
            // before calling Equals, so it does not recurse.
            if (other == null)
                return false;

            if (StartX != other.StartX) return false;
            if (StartY != other.StartY) return false;
            if (NumberOfPixels != other.NumberOfPixels) return false;
            if (StepX != other.StepX) return false;
            if (StepY != other.StepY) return false;

            return true;
        }

        #endregion
    }
}
