/*
 * Checks the extension methods that turn scan shapes into pixel ScanVectors by dividing by a pixel
 * size and turn them back again. They skip null objects and shapes, compute scan bounding boxes
 * and add up the points of every scan object.
 */
using System.Linq;
using System.Windows;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization.Adapter;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    public class ShapeVectorListAdapterExtensionTests
    {
        /// <summary>
        /// The pixel is not square, so x and y are divided by different values.
        /// </summary>
        private static readonly Size Pixel = new Size(0.5, 0.25);

        private static IScanShapeBase TwoLines() => new LineScanShapeList(new ILineScanShape[]
        {
            new LineScanShape(1.0, 0.5, 0.5, 0, 4),
            new LineScanShape(1.0, 0.75, 0.5, 0, 2),
        });

        [Fact]
        public void ShapesAndVectorsConvertBothWays()
        {
            var vectors = TwoLines().Vectors(Pixel).ToList();

            // x is 1.0 / 0.5 = 2, y is 0.5 / 0.25 = 2 and 0.75 / 0.25 = 3, and the step is 0.5 /
            // 0.5 = 1.
            Assert.Equal(new[] { new ScanVector(2, 2, 4, 1, 0), new ScanVector(2, 3, 2, 1, 0) }, vectors);

            var lines = new ScanVectorList(vectors).LineScanList(Pixel).ToList();
            Assert.Equal<ILineScanShape>(TwoLines().Lines, lines);
        }

        [Fact]
        public void ScanObjectVectorsSkipNullEntries()
        {
            var shape = new LineScanShapeList(new LineScanShape(0, 0, 0.5, 0, 3));
            var withNullLater = new ScanObjectCollection { new ScanObject(shape), null, new ScanObject(null), new ScanObject(shape) };
            var withNullFirst = new ScanObjectCollection { null, new ScanObject(shape) };

            // Of the four entries, the null one and the object without a shape give no vectors.
            Assert.Equal(2, withNullLater.Vectors(Pixel).Count());
            Assert.Single(withNullFirst.Vectors(Pixel));
        }

        [Fact]
        public void BoundingBoxFollowsTheStepDirection()
        {
            var forward = TwoLines().ScanBoundingBox();
            // x runs from 1 to 1 + 4 × 0.5 = 3 and y from 0.5 to 0.75.
            Assert.Equal(new[] { 1.0, 0.5, 2.0, 0.25 }, new[] { forward.X_Min, forward.Y_Min, forward.Width, forward.Height });

            // Lines scanned right to left and bottom to top end at their low edge.
            var backward = ((IScanShapeBase)new LineScanShapeList(new LineScanShape(3, 2, -0.5, -1, 4))).ScanBoundingBox();
            // From (3, 2), four steps of (−0.5, −1) end at (1, −2), so the box starts there and is
            // 2 by 4.
            Assert.Equal(new[] { 1.0, -2.0, 2.0, 4.0 }, new[] { backward.X_Min, backward.Y_Min, backward.Width, backward.Height });

            var empty = new ScanObjectCollection().ScanBoundingBox();
            // An empty collection gives an all-zero box rather than an error.
            Assert.Equal(new[] { 0.0, 0.0, 0.0, 0.0 }, new[] { empty.X_Min, empty.Y_Min, empty.Width, empty.Height });
        }

        [Fact]
        public void SumTotalPointsAddsEveryShapeAndThrowsOnANullObject()
        {
            var objects = new ScanObjectCollection { new ScanObject(TwoLines()), new ScanObject(new LineScanShapeList(new LineScanShape(0, 0, 1, 0, 5))) };
            Assert.Equal(11, objects.SumTotalPoints());

            objects.Add(null);
            Assert.Throws<System.NullReferenceException>(() => objects.SumTotalPoints());
        }
    }
}
