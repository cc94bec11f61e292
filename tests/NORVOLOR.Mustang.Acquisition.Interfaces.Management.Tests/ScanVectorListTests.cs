/*
 * Checks ScanVector's value equality, its text form and its pixel-count check. It also checks
 * ScanVectorList's list operations, pixel total and bounding box, its cloneable enumerator that
 * stops once the list changes, and building a list from chords or from scan objects and a pixel
 * size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.RegionOfInterest;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    public class ScanVectorListTests
    {
        [Fact]
        public void VectorsCompareByValueAndPrintInvariantly()
        {
            var vector = new ScanVector(1.5, 2, 3, 0.25, 0);

            Assert.True(vector == new ScanVector(1.5, 2, 3, 0.25, 0));
            Assert.True(vector != new ScanVector(1.5, 2, 4, 0.25, 0));
            Assert.False(vector == null);
            Assert.False(vector.Equals((object)null));
            Assert.Equal(vector.GetHashCode(), new ScanVector(1.5, 2, 3, 0.25, 0).GetHashCode());
            // Coordinates and steps print with three decimals and a point as the separator.
            Assert.Equal("StartX: 1.500, StartY: 2.000, NumberOfPixels: 3, StepX: 0.250, StepY: 0.000", vector.ToString());
            // A vector with no pixels is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ScanVector(0, 0, 0, 1, 0));
        }

        [Fact]
        public void ListOperationsTotalAndBoundingBox()
        {
            var list = new ScanVectorList { new ScanVector(10, 5, 5, 2, 0), new ScanVector(12, 6, 3, 1, 1) };
            list.Insert(0, new ScanVector(11, 4, 1, 1, 0));
            list.RemoveAt(0);
            // Inserting and then removing at 0 leaves the two vectors, and the second becomes 4
            // pixels, so the total is 5 + 4 = 9.
            list[1] = new ScanVector(12, 6, 4, 1, 1);

            Assert.Equal(2, list.Count);
            Assert.Equal(9, list.TotalPixels);
            Assert.Equal(1, list.IndexOf(new ScanVector(12, 6, 4, 1, 1)));
            var box = list.ScanBoundingBox;
            // The far edge is start plus pixels times step: x runs from 10 to 10 + 5 × 2 = 20 and
            // the second vector reaches y 6 + 4 × 1 = 10, giving 10 by 5 from (10, 5).
            Assert.Equal(new[] { 10.0, 5, 10, 5 }, new[] { box.X_Min, box.Y_Min, box.Width, box.Height });
            list.Add(new ScanVector(30, 1, 1, 1, 0));
            box = list.ScanBoundingBox;
            // The added vector moves x max to 31 and y min to 1, so the box becomes 21 by 9.
            Assert.Equal(new[] { 10.0, 1, 21, 9 }, new[] { box.X_Min, box.Y_Min, box.Width, box.Height });
            Assert.Throws<InvalidOperationException>(() => new ScanVectorList().ScanBoundingBox);
        }

        [Fact]
        public void TheCloneableEnumeratorFailsOnAChangedList()
        {
            var list = new ScanVectorList { new ScanVector(0, 0, 1, 1, 0), new ScanVector(0, 1, 1, 1, 0) };
            var enumerator = ((IEnumerable<ScanVector>)list).GetEnumerator();
            Assert.Throws<InvalidOperationException>(() => ((IEnumerator)enumerator).Current);
            Assert.True(enumerator.MoveNext());

            // The clone starts where the original is and then moves on by itself.
            var clone = (IEnumerator<ScanVector>)((ICloneable)enumerator).Clone();
            Assert.True(clone.MoveNext());
            Assert.Equal(list[1], clone.Current);
            Assert.Equal(list[0], enumerator.Current);

            // Removing an absent vector changes nothing, so the enumerator keeps working until the
            // Add below.
            Assert.False(list.Remove(new ScanVector(9, 9, 1, 1, 0)));
            Assert.True(enumerator.MoveNext());
            list.Add(new ScanVector(0, 2, 1, 1, 0));
            Assert.Throws<InvalidOperationException>(() => enumerator.MoveNext());
            Assert.Throws<InvalidOperationException>(() => clone.Reset());
        }

        [Fact]
        public void BuildsFromChordsAndScanObjects()
        {
            // A chord maps to a vector with the chord's start and pixel count and a unit step in
            // x.
            Assert.Equal(new[] { new ScanVector(3, 4, 5, 1, 0) }, new ScanVectorList(new ChordList { new Chord(3, 4, 5) }));

            var scanObject = new ScanObject(new LineScanShapeList(new LineScanShape(1, 1, 0.5, 0, 2)));
            var size = new Size(0.5, 0.5);
            // The line's start (1, 1) and step 0.5, divided by the 0.5 pixel, become (2, 2) and 1.
            Assert.Equal(new[] { new ScanVector(2, 2, 2, 1, 0) }, new ScanVectorList(scanObject, size));
            Assert.Equal(new[] { new ScanVector(2, 2, 2, 1, 0) }, new ScanVectorList(new ScanObjectCollection { scanObject }, size));
            // Null input gives an empty list.
            Assert.Empty(new ScanVectorList((IScanObject)null, size));
            Assert.Empty(new ScanVectorList((IScanObjectCollection)null, size));
        }
    }
}
