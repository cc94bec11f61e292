using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization.Adapter
{
    /// <summary>
    /// Conversions between scan shapes in physical units and ScanVector values in pixel units.
    /// </summary>
    internal static class ShapeVectorListAdapterExtension
    {
		/// <summary>
		/// Converts the specified scan shape to a <see cref="ScanVector"/> based on the pixel size
		/// (the unit of measurement for scanning as defined by Photomeasure).
		/// </summary>
		public static IEnumerable<ScanVector> Vectors(this IScanShapeBase scanShape, Size normalizedPixel)
        {
            // Lazy: nothing is read until enumerated, and a null shape throws only then. A zero
            // pixel width or height gives infinite or NaN coordinates.
            foreach (var line in scanShape.Lines)
            {
                // Dividing by pixel size converts to pixel units, e.g. offset 2.5 with width 0.5
                // gives 5.
                var xOrigin = line.Offset.X / normalizedPixel.Width;
				var yOrigin = line.Offset.Y / normalizedPixel.Height;
				var xStep = line.Step.X / normalizedPixel.Width;
                var yStep = line.Step.Y / normalizedPixel.Height;
                yield return new ScanVector(xOrigin, yOrigin, line.LineSteps, xStep, yStep);
            }
        }

		/// <summary>
		/// Converts the specified scan objects to a <see cref="ScanVector"/> based on the pixel size
		/// (the unit of measurement for scanning as defined by Photomeasure).
		/// </summary>
		public static IEnumerable<ScanVector> Vectors(this IScanObjectCollection scanObjects, Size normalizedPixel)
        {
			// Lazy; a null collection throws here on first enumeration. An empty collection or one
			// with only null elements yields nothing.
			if (scanObjects.Any(scanObject => scanObject != null))
			{
				foreach (var scanObject in scanObjects)
				{
					// Null entries and entries with a null shape are skipped.
					if (scanObject != null)
					{
						foreach (var vector in scanObject.Shape?.Vectors(normalizedPixel) ?? Enumerable.Empty<ScanVector>())
						{
							yield return vector;
						}
					}
				}
			}
		}


		/// <summary>
		/// Converts the specified <see cref="ScanVector"/> to a <see cref="ILineScanShape"/> based on a normalized pixel size.
		/// </summary>
		/// <param name="scanVector">Scan Vector.</param>
		/// <param name="normalizedPixelSize">Normalized Pixel Size.</param>
		public static ILineScanShape LineScan(this ScanVector scanVector, Size normalizedPixelSize)
        {
            // Inverse of Vectors: multiplying by pixel size restores physical units.
            var x = scanVector.StartX * normalizedPixelSize.Width;
            var y = scanVector.StartY * normalizedPixelSize.Height;
            var xStep = scanVector.StepX * normalizedPixelSize.Width;
            var yStep = scanVector.StepY * normalizedPixelSize.Height;
            return new LineScanShape(x, y, xStep, yStep, scanVector.NumberOfPixels);
        }

        /// <summary>
        /// Converts the specified <see cref="IScanVectorList"/> to an enumeration of <see cref="ILineScanShape"/> based on a normalized pixel size.
        /// </summary>
        /// <param name="scanVectorList">Scan Vector List.</param>
        /// <param name="normalizedPixelSize">Normalized Pixel Size.</param>
        public static IEnumerable<ILineScanShape> LineScanList(this IScanVectorList scanVectorList, Size normalizedPixelSize)
        {
            // Lazy; each vector is converted as it is enumerated.
            foreach (var scanVector in scanVectorList)
            {
                yield return scanVector.LineScan(normalizedPixelSize);
            }
        }

        /// <summary>
        /// Converts the specified <see cref="IScanShapeBase"/> to a <see cref="ScanBoundingBox"/> in normalized pixel units.
        /// </summary>
        /// <param name="scanShape">ScanShape.</param>
        /// <returns>The scan bounding box enclosing the specified shape.</returns>
        public static ScanBoundingBox ScanBoundingBox(this IScanShapeBase scanShape)
        {
            return CalculateBoundingBox(scanShape.Lines);
        }

        /// <summary>
        /// Converts the specified <see cref="IScanObjectCollection"/> to a <see cref="ScanBoundingBox"/> in normalized pixel units.
        /// </summary>
        /// <param name="scanObjectCollection">Scan objects.</param>
        /// <returns>The scan bounding box enclosing the specified shape.</returns>
        public static ScanBoundingBox ScanBoundingBox(this IScanObjectCollection scanObjectCollection)
        {
            return CalculateBoundingBox(scanObjectCollection.Lines);
        }

        private static ScanBoundingBox CalculateBoundingBox(IEnumerable<ILineScanShape> lines)
        {
            // An empty set of lines gives a zero-size box at the origin instead of Min and Max
            // throwing.
            if (!lines.Any())
            {
                return new ScanBoundingBox(0, 0, 0, 0);
            }

            // The sign of the step with the smallest magnitude decides the direction for all
            // lines, so lines with mixed directions are treated as one direction.
            var xStep = lines.OrderBy(line => Math.Abs(line.Step.X)).First().Step.X;
            var yStep = lines.OrderBy(line => Math.Abs(line.Step.Y)).First().Step.Y;

            double offsetX;
            double endX;

            if (xStep < 0)
            {
                // With negative steps each line's end point is its low edge and its offset its
                // high edge.
                offsetX = lines.Min(line => line.EndPoint.X);
                endX = lines.Max(line => line.Offset.X);
            }
            else
            {
                offsetX = lines.Min(line => line.Offset.X);
                endX = lines.Max(line => line.EndPoint.X);
            }

            double offsetY;
            double endY;

            if (yStep < 0)
            {
                offsetY = lines.Min(line => line.EndPoint.Y);
                endY = lines.Max(line => line.Offset.Y);
            }
            else
            {
                offsetY = lines.Min(line => line.Offset.Y);
                endY = lines.Max(line => line.EndPoint.Y);
            }

            // Size is in the same units as the line offsets, e.g. offsets 1 to 4 give width 3.
            var sizeX = endX - offsetX;
            var sizeY = endY - offsetY;

            return new ScanBoundingBox(offsetX, offsetY, sizeX, sizeY);
        }

        /// <summary>
        /// Sums the total number of points in all scan shapes.
        /// </summary>
        /// <param name="scanObjects">The scan shape list to sum.</param>
        /// <returns>Total number of points</returns>
        public static int SumTotalPoints(this IScanObjectCollection scanObjects)
        {
            var totalPoints = 0;
            foreach (var scanObject in scanObjects)
            {
                // A null scan object or null shape throws here, unlike Vectors, which skips them.
                totalPoints += scanObject.Shape.TotalPoints;
            }

            return totalPoints;
        }
    }
}
