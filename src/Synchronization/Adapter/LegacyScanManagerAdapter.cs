/*
 * Lets code written against ILegacyScanManager drive an IScanManager. Legacy input is either a
 * pixel-unit vector list or a chord list. It is multiplied by a square pixel size into line-scan
 * shapes, wrapped in one scan object and passed to scanManager.SetupScan. SetupScan also stores
 * that pixel size in PixelSize, which RequestedScanVectors later divides by to turn the manager's
 * requested objects back into pixel units. Pause and resume calls go straight to the manager with
 * a user-initiated reason.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using NORVOLOR.Mustang.Acquisition.CommonData.E2H.RegionOfInterest;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.RegionOfInterest;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Acquisition;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;
using Point = NORVOLOR.Mustang.Acquisition.CommonData.E2H.RegionOfInterest.Point;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization.Adapter
{
    internal class LegacyScanManagerAdapter : ILegacyScanManager
    {
        private readonly IScanManager scanManager;

        public LegacyScanManagerAdapter(IScanManager scanManager)
        {
            if (scanManager == null)
            {
                throw new ArgumentNullException("scanManager");
            }

            this.scanManager = scanManager;
        }

        public IScanVectorList RequestedScanVectors
        {
            get
            {
                if (scanManager?.RequestedScanObjects == null)
                {
                    return null;
                }

                // default(Size) is 0 by 0. The back-conversion divides offsets and steps by the
                // pixel width and height, so a pixel size that was never set is rejected instead
                // of producing meaningless vectors.
                if (PixelSize == default(Size))
                {
                    throw new InvalidOperationException("Invalid Pixel definition was not set!");
                }

                return new ScanVectorList(scanManager.RequestedScanObjects, PixelSize);
            }
        }

        public Size PixelSize { get; set; }

        public void SetupScan(IScanVectorList scanVectors, double normalizedPixelLength, int scanFrameCount)
        {
            // Pixels are square: both sides get the same length. Keeping it in PixelSize lets
            // RequestedScanVectors convert back with exactly this scale.
            PixelSize = new Size(normalizedPixelLength, normalizedPixelLength);
            // An empty vector list makes the helper return null, so the collection passed on then
            // contains a single null entry.
            var scanObject = ScanVectorListToScanObject(scanVectors, PixelSize);
            scanManager.SetupScan(new ScanObjectCollection { scanObject }, scanFrameCount, 0, PixelSize);
        }

        public void SetupScan(Point offset, IChordList chords, double pixelLength, int scanFrameCount)
        {
            PixelSize = new Size(pixelLength, pixelLength);
            var scanObject = ChordListToScanObject(offset, chords, PixelSize);
            scanManager.SetupScan(new ScanObjectCollection { scanObject }, scanFrameCount, 0, PixelSize);
        }

        private static IScanObject ChordListToScanObject(Point offset, IChordList chords, Size pixelSize)
        {
            var shapeList = new List<ILineScanShape>();

            foreach (var chord in chords)
            {
                // Chord X and Y are pixel indices, but offset is added after scaling. For example,
                // chord X 3, width 0.5 and offset.X 1 give xOrigin 2.5.
                var xOrigin = chord.X * pixelSize.Width + offset.X;
                var yOrigin = chord.Y * pixelSize.Height + offset.Y;
                // Every chord becomes a horizontal line: one pixel step in x, none in y, with
                // chord.Length points.
                var xStep = 1 * pixelSize.Width;
                var yStep = 0 * pixelSize.Height;
                shapeList.Add(new LineScanShape(xOrigin, yOrigin, xStep, yStep, chord.Length));
            }

            return shapeList.Count > 0
                ? new ScanObject(new LineScanShapeList(shapeList))
                : null;
        }

        private static IScanObject ScanVectorListToScanObject(IScanVectorList scanVectors, Size pixelSize)
        {
            var shapeList = new List<ILineScanShape>();

            foreach (var v in scanVectors)
            {
                // Unlike chords, vectors carry their own step direction. For example, StartX 4,
                // StepX -1 and width 0.25 give origin 1.0 and step -0.25.
                var xOrigin = v.StartX * pixelSize.Width;
                var yOrigin = v.StartY * pixelSize.Height;
                var xStep = v.StepX * pixelSize.Width;
                var yStep = v.StepY * pixelSize.Height;
                shapeList.Add(new LineScanShape(xOrigin, yOrigin, xStep, yStep, v.NumberOfPixels));
            }

            return shapeList.Count > 0
                ? new ScanObject(new LineScanShapeList(shapeList))
                : null;
        }

        /// <summary>
        /// The copy shares the same scanManager instance but has its own PixelSize value, so
        /// calling SetupScan on one does not change the other's scale.
        /// </summary>
        public ILegacyScanManager ShallowCopy() => (ILegacyScanManager)MemberwiseClone();

        #region Synchronization Methods

        /// <summary>
        /// The reason is always UserInitiated, and the manager's success flag is returned
        /// unchanged.
        /// </summary>
        public bool TryPauseScan() => scanManager.TryPauseScan(PauseResumeReason.UserInitiated);

        public bool TryResumeScan() => scanManager.TryResumeScan(PauseResumeReason.UserInitiated);

        #endregion
    }
}
