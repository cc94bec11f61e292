/*
 * Walks a pixel stream through the lines of a set of scan objects and raises events as each line,
 * scan object, frame and whole scan starts or ends. Callers advance it one pixel at a time with
 * IncrementPosition. The tracker keeps a line enumerator, an offset within the current line and a
 * per-object pixel count, and rolls these over from line to object to frame. An optional client
 * tracker follows a smaller shape and is advanced only on pixels that ValidForClient accepts. The
 * position getters turn the current offset into a point and into a whole-pixel location relative
 * to the scan objects' bounding box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using log4net;
using NORVOLOR.Mustang.Acquisition.CommonData.E2H.RegionOfInterest;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization.Adapter;

using NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager;
using Point = NORVOLOR.Mustang.Acquisition.CommonData.E2H.RegionOfInterest.Point;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    class ScanTracker : IScanTracker, ICloneable
    {
        readonly string acquirerId;
        readonly IScanManager scanManager;

        /// <summary>
        /// Cached result of TestPixelValidity; pixelValidityTestRequired marks it stale and is set
        /// whenever the offset within the line changes.
        /// </summary>
        private bool pixelValidity;
        private bool pixelValidityTestRequired;
        private IEnumerator<ILineScanShape> lineScanShapeEnumerator;
        private int currentOffsetWithinCurrentLine;
        /// <summary>
        /// Index into ScanObjects of the object the current pixel belongs to; it reaches
        /// ScanObjects.Count once the last object has finished.
        /// </summary>
        private int currentScanObjectIndex;
        /// <summary>
        /// Pixels counted so far in the current scan object, compared against
        /// currentScanObjectTotalPixelCount, which holds that object's Shape.TotalPoints.
        /// </summary>
        private int currentScanObjectPixelCount;
        private int currentScanObjectTotalPixelCount;
        private IScanObjectCollection scanObjects;

        /// <summary>
        /// Builds a placeholder tracker: one frame, no repeats, a single one-line shape, no client
        /// and no scan manager, so pixel sizes are derived from the line geometry.
        /// </summary>
        public ScanTracker(string acquirerId)
            : this(1, 0, new LineScanShapeList(new LineScanShape(0, 0, 1, 1, 1)), acquirerId, null)
        {
        }

        /// <summary>
        /// Used for client trackers and clones; since it passes no client scan objects, trackers
        /// nest at most one level deep.
        /// </summary>
        private ScanTracker(int scanFramesRequired, int scanFrameRepeatCount, IScanObjectCollection scanObjects, string acquirerId, IScanManager scanManager)
            : this(scanFramesRequired, scanFrameRepeatCount, scanObjects, null, acquirerId, scanManager)
        {
        }

        public ScanTracker(int scanFramesRequired, int scanFrameRepeatCount, IScanObjectCollection scanObjects, IScanObjectCollection clientScanObjects, string acquirerId, IScanManager scanManager)
        {
            if (scanFramesRequired < 1) throw new ArgumentOutOfRangeException(nameof(scanFramesRequired), "Scan frames required must be positive");
            // At least one line is required because Reset and MoveToStart read the first line and
            // the first scan object straight away.
            if (scanObjects.Lines is null) throw new ArgumentNullException(nameof(scanObjects), "Scan shape is null.");
            if (scanObjects.Lines.Count == 0) throw new ArgumentException("Scan shape is empty.", nameof(scanObjects));
            if (clientScanObjects is not null)
            {
                // Only line counts are compared. A client shape with more lines than the scan
                // shape is rejected, but a shorter one is not checked line by line.
                if (clientScanObjects.Lines?.Count > 0 && clientScanObjects.Lines?.Count > scanObjects.Lines.Count)
                    throw new ArgumentException("Client scan shape must be a subset of the scan shape.", nameof(clientScanObjects));
            }

            this.acquirerId = acquirerId;
            this.scanManager = scanManager;
            this.ScanFramesRequired = scanFramesRequired;
            this.ScanFrameRepeatCount = scanFrameRepeatCount;
            this.ScanObjects = scanObjects;

            // A client tracker is built only for a non-empty client shape that is a different
            // object. Passing the scan shape itself, or an empty one, leaves ClientTracker null,
            // and every pixel is then valid for the client.
            if (clientScanObjects != null && !ReferenceEquals(clientScanObjects, scanObjects) && clientScanObjects.Lines?.Count > 0)
                this.ClientTracker = new ScanTracker(scanFramesRequired, scanFrameRepeatCount, clientScanObjects, acquirerId + " (client)", scanManager);
            else
                this.ClientTracker = null;

            this.pixelValidityTestRequired = true;
            // Reset positions the tracker on the first line and object without raising NewScan or
            // NewScanFrame; those come from MoveToStart, which IncrementPosition calls when there
            // is no current line.
            this.Reset();
        }

        /// <summary>
        /// Total frames = ScanFramesRequired × (ScanFrameRepeatCount + 1); for example, 2 required
        /// frames with 1 repeat finish after 4 frames.
        /// </summary>
        public bool CompletedScan { get { return this.ScanFramesComplete == this.ScanFramesRequired * this.ScanFrameRepeatCount + this.ScanFramesRequired; } }

        private ILineScanShape CurrentLine => lineScanShapeEnumerator?.Current;

        /// <summary>
        /// Rewinds to the first line and first scan object for a new frame. Unlike Reset, it keeps
        /// ScanFramesComplete and raises events. It also reads ScanObjects[0], so at least one scan
        /// object must exist.
        /// </summary>
        private void MoveToStart()
        {
            lineScanShapeEnumerator = ScanObjects.Lines.GetEnumerator();
            lineScanShapeEnumerator.MoveNext();
            CurrentOffsetWithinCurrentLine = 0;

            currentScanObjectIndex = 0;
            currentScanObjectPixelCount = 0;
            currentScanObjectTotalPixelCount = ScanObjects[currentScanObjectIndex].Shape.TotalPoints;

            // NewScan fires only on the first pass; NewScanFrame fires on every rewind, and the
            // callers of MoveToStart then raise NewScanVector once.
            if (ScanFramesComplete == 0)
                OnNewScan();
            OnNewScanFrame();
        }

        private int CurrentOffsetWithinCurrentLine
        {
            get { return currentOffsetWithinCurrentLine; }
            // Every offset change, including the ++ in IncrementPosition, marks ValidForClient
            // stale, so the validity check runs again on the next read.
            set
            {
                currentOffsetWithinCurrentLine = value;
                pixelValidityTestRequired = true;
            }
        }

        private void OnNewScan()
        {
            NewScan?.Invoke(this, EventArgs.Empty);
        }

        private void OnNewScanFrame()
        {
            NewScanFrame?.Invoke(this, EventArgs.Empty);
        }

        private void OnNewScanVector()
        {
            NewScanVector?.Invoke(this, new NewLineScanEventArgs(CurrentLine));
        }

        private void OnScanFinished()
        {
            ScanFinished?.Invoke(this, EventArgs.Empty);
        }

        private void OnScanFrameFinished()
        {
            ScanFrameFinished?.Invoke(this, EventArgs.Empty);
        }

        private void OnScanObjectFinished(int identifier)
        {
            ScanObjectFinished?.Invoke(this, new ScanObjectEventArgs(identifier));
        }

        private void OnScanObjectStarting(int identifier)
        {
            ScanObjectStarting?.Invoke(this, new ScanObjectEventArgs(identifier));
        }

        private void OnScanVectorFinished()
        {
            ScanVectorFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Decides whether the current pixel should also be fed to the client tracker. Without a
        /// client tracker every pixel counts. Otherwise a pixel is excluded if it lies past the
        /// last scan object, on no line, beyond the line's point count or on an over-scan line.
        /// </summary>
        private bool TestPixelValidity()
        {
            if (ClientTracker == null)
                return true;

            if (currentScanObjectIndex > ScanObjects.Count) return false; // Scan has ended

            ILineScanShape currentLine = this.CurrentLine;
            if (currentLine == null) return false; // Scan has ended

            // An offset equal to TotalPoints still passes; only an offset beyond the line's point
            // count fails.
            if (currentLine.TotalPoints - CurrentOffsetWithinCurrentLine < 0)
                return false;

            if (currentLine.OverScanLine)
                return false;

            return true;
        }

        #region ICloneable Members

        /// <summary>
        /// The clone starts at the same frame count, line, offset and scan object with its pixel
        /// counts, but on a new enumerator; lines are matched by Equals, so the first equal line is
        /// taken when two lines are equal.
        /// </summary>
        public object Clone()
        {
            // The private constructor gives the clone no client tracker and runs Reset, so its
            // counters start at zero until they are overwritten below. Being a new instance, the
            // clone has no event handlers attached.
            var clone = new ScanTracker(ScanFramesRequired, ScanFrameRepeatCount, ScanObjects, acquirerId + " (clone)", scanManager);

            // The client tracker is cloned recursively, so the copy advances independently of the
            // original's client.
            if (ClientTracker != null)
                clone.ClientTracker = (ScanTracker)ClientTracker.Clone();

            clone.ScanFramesComplete = ScanFramesComplete;
            clone.currentScanObjectIndex = currentScanObjectIndex;
            clone.currentScanObjectPixelCount = currentScanObjectPixelCount;
            clone.currentScanObjectTotalPixelCount = currentScanObjectTotalPixelCount;

            if (lineScanShapeEnumerator != null)
            {
                // A fresh enumerator is stepped forward until its current line equals this
                // tracker's current line; the loop also stops when the clone's current line is
                // null.
                clone.lineScanShapeEnumerator = clone.ScanObjects.Lines.GetEnumerator();

                if (CurrentLine is not null)
                {
                    while (clone.CurrentLine?.Equals(CurrentLine) != true)
                    {
                        clone.lineScanShapeEnumerator.MoveNext();
                        if (clone.CurrentLine is null) break;
                    }
                }
            }

            // The offset is copied last, after the enumerator has been positioned, and its setter
            // marks the clone's validity cache stale.
            clone.CurrentOffsetWithinCurrentLine = this.CurrentOffsetWithinCurrentLine;

            return clone;
        }

        #endregion

        #region IScanTracker Members

        public event EventHandler<NewLineScanEventArgs> NewScanVector;

        public event EventHandler ScanVectorFinished;

        public event EventHandler NewScanFrame;

        public event EventHandler ScanFrameFinished;

        public event EventHandler ScanFrameRepeatFinished;

        public event EventHandler NewScan;

        public event EventHandler ScanFinished;

        public event EventHandler<ScanObjectEventArgs> ScanObjectFinished;

        public event EventHandler<ScanObjectEventArgs> ScanObjectStarting;

        public IScanObjectCollection ScanObjects 
        { 
            get { return this.scanObjects; }
            private set
            {
                // The bounding box is recomputed only when a different collection object is
                // assigned; the constructor sets it once.
                if (!ReferenceEquals(this.scanObjects, value))
                {
                    this.scanObjects = value;

                    if (this.scanObjects is null)
                        this.CurrentScanObjectsBoundingBox = null;
                    else
                        this.CurrentScanObjectsBoundingBox = this.scanObjects.ScanBoundingBox();
                }
            }
        }

        public ScanBoundingBox CurrentScanObjectsBoundingBox { get; private set; }

        public ScanTracker ClientTracker { get; private set; }

        /// <summary>
        /// Advances one pixel. The client is advanced first, using ValidForClient for the pixel
        /// just scanned, before this tracker's offset moves. At the end of a line,
        /// ScanVectorFinished fires first. If an object ended, ScanObjectFinished and
        /// ScanObjectStarting follow. Then either NewScanVector fires for the next line, or the
        /// frame events fire.
        /// </summary>
        public void IncrementPosition()
        {
            if (ClientTracker != null && ValidForClient)
            {
                ClientTracker.IncrementPosition();
            }

            if (lineScanShapeEnumerator is not null)
            {
                if (CurrentLine is not null)
                {
                    // The object pixel count runs across lines and is tested only when a line
                    // ends. For example, an object made of two 5-point lines reaches 5 of 10 at
                    // the first line end and finishes at 10 on the second.
                    CurrentOffsetWithinCurrentLine++;
                    currentScanObjectPixelCount++;

                    if (CurrentOffsetWithinCurrentLine >= CurrentLine.TotalPoints)
                    {
                        OnScanVectorFinished();
                        if (currentScanObjectPixelCount >= currentScanObjectTotalPixelCount)
                        {
                            // A scan object without an identifier is reported as 0.
                            OnScanObjectFinished(ScanObjects[currentScanObjectIndex].Identifier.GetValueOrDefault());
                            
                            currentScanObjectIndex++;
                            // After the last object the index stays at ScanObjects.Count and the
                            // counts are not reset; MoveToStart restores them on the next frame.
                            if (currentScanObjectIndex < ScanObjects.Count)
                            {
                                OnScanObjectStarting(ScanObjects[currentScanObjectIndex].Identifier.GetValueOrDefault());

                                currentScanObjectPixelCount = 0;
                                currentScanObjectTotalPixelCount = ScanObjects[currentScanObjectIndex].Shape.TotalPoints;
                            }
                        }

                        if (lineScanShapeEnumerator.MoveNext())
                        {
                            CurrentOffsetWithinCurrentLine = 0;

                            OnNewScanVector();
                        }
                        else
                        {
                            // The frame is counted before the tests below, so CompletedFrameRepeat
                            // and CompletedScan see the updated total.
                            ScanFramesComplete++;
                            // Every (ScanFrameRepeatCount + 1)th frame ends the last repeat of a
                            // frame; the others end only a frame. With 2 repeats, frames 3 and 6
                            // raise ScanFrameRepeatFinished.
                            if (CompletedFrameRepeat)
                                OnScanFrameRepeatFinished();
                            else
                                OnScanFrameFinished();

                            // On the last frame there is no rewind, and no NewScanVector is
                            // raised.
                            if (CompletedScan)  // If it is the last frame
                                OnScanFinished();
                            else
                            {
                                this.MoveToStart();

                                OnNewScanVector();
                            }
                        }
                    }


                }
                else
                {
                    // Reached when the enumerator has no current line. The rewind raises
                    // NewScanFrame, and it raises NewScan only while ScanFramesComplete is 0.
                    MoveToStart();

                    OnNewScanVector();
                }
            }
            else
            {
                // Starts a frame the same way as the branch above when no enumerator exists.
                MoveToStart();

                OnNewScanVector();
            }
        }

        private void OnScanFrameRepeatFinished()
        {
            ScanFrameRepeatFinished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Calls the single-step version count times, so each boundary event fires as it would one
        /// pixel at a time; a zero or negative count does nothing.
        /// </summary>
        public void IncrementPosition(int count)
        {
            for (int i = 0; i < count; i++)
                IncrementPosition();
        }

        /// <summary>
        /// Example: a 10-point line at offset 3 leaves 7. When a client tracker exists, the
        /// client's remaining count is returned instead.
        /// </summary>
        public int PixelsLeftInScanVector
        {
            get
            {
                if (CurrentLine == null)
                    return 0;

                if (ClientTracker != null)
                    return ClientTracker.PixelsLeftInScanVector;

                return CurrentLine.TotalPoints - CurrentOffsetWithinCurrentLine;
            }
        }

        /// <summary>
        /// Rewinds this tracker and its client to the first line, object and frame without raising
        /// any events.
        /// </summary>
        public void Reset()
        {
            ClientTracker?.Reset();

            lineScanShapeEnumerator = ScanObjects.Lines.GetEnumerator();
            lineScanShapeEnumerator.MoveNext();
            CurrentOffsetWithinCurrentLine = 0;
            ScanFramesComplete = 0;

            currentScanObjectIndex = 0;
            currentScanObjectPixelCount = 0;
            currentScanObjectTotalPixelCount = ScanObjects[currentScanObjectIndex].Shape.TotalPoints;
        }

        public int ScanFramesComplete { get; private set; }

        public int ScanFramesRequired { get; private set; }

        public int ScanFrameRepeatCount { get; }

        public int PixelsInCurrentLine => CurrentLine?.TotalPoints ?? 0;

        /// <summary>
        /// Shifts the point from PositionAt by the bounding box's minimum corner; for example,
        /// (0.5, 0.25) in a box starting at (0.25, 0) becomes (0.25, 0.25).
        /// </summary>
        private Point CurrentScanPositionRelativeToCurrentScanObjectsBoundingBox
        {
            get
            {
                if (CurrentLine is not ILineScanShape lineScan)
                    return null;

                var pt = lineScan.PositionAt(CurrentOffsetWithinCurrentLine);

                return new Point(pt.X - this.CurrentScanObjectsBoundingBox.X_Min, pt.Y - this.CurrentScanObjectsBoundingBox.Y_Min);
            }
        }

        public Point PixelLocationRelativeToCurrentScanObjectsBoundingBox
        {
            get
            {
                // Get the current position relative to the top-left corner of the bounding box of the scan objects (eg, the bounding box of the combined lines of the scan objects)

                Point currentScanPosition = this.CurrentScanPositionRelativeToCurrentScanObjectsBoundingBox;
                if (currentScanPosition == null)
                    return null;


                Size pixelSize;
                // Without a scan manager, the pixel size is one over the largest LineSteps across
                // and one over the line count down. For 4 steps and 2 lines that is (0.25, 0.5). A
                // relative position of (0.375, 0.25) then gives 1.5 and 0.5, which round away from
                // zero to pixel (2, 1).
                if (scanManager == null)
                {
                    // If the scan manager is null we are 'guessing' the location of the pixel. As such we use what appears to be the standard geometry

                    int maxLinesteps = ScanObjects.Lines.Max(x => x.LineSteps);
                    int lines = ScanObjects.Lines.Count;

                    pixelSize = new Size(1d / maxLinesteps, 1d / lines);
                }
                else
                {
                    // If we have a scan manager we can get the pixel size direct to use with the scan position
                    pixelSize = scanManager.LegacyAdapter.PixelSize;
                }


                // Rejects a zero or negative size before it is used as a divisor.
                if (pixelSize.Width <= 0 || pixelSize.Height <= 0)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Pixel size is not valid for this acquisition: [{0}, {1}]", pixelSize.Width, pixelSize.Height));


                // Now we use the current scan position to give us the pixel location relative to the top left corner of the bounding box for the scan objects

                // Rounding should return the centre of the pixel. The rounding rule has to be MidpointRounding.AwayFromZero other wise the
                // pixel position is incorrectly calculated. Eg, pixel position [X:1.5, Y:0.5]
                var scanPosition = new Point(Math.Round(currentScanPosition.X / pixelSize.Width, MidpointRounding.AwayFromZero),
                                             Math.Round(currentScanPosition.Y / pixelSize.Height, MidpointRounding.AwayFromZero));


                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture, "PixelSize [{0}, {1}]; ScanPosition [{2},{3}]; RelPos [{4}, {5}]; Valid [{6}]",
                        pixelSize.Width, pixelSize.Height, currentScanPosition.X, currentScanPosition.Y, scanPosition.X, scanPosition.Y,
                        ValidForClient);
                }

                return scanPosition;

            }
        }

        /// <summary>
        /// Returns the raw PositionAt result for the current offset, without the bounding-box shift
        /// or the division by pixel size used above.
        /// </summary>
        public System.Windows.Point? CurrentPositionInNormalizedScanSpace
        {
            get
            {
                if (CurrentLine is not ILineScanShape lineScan)
                    return null;

                return lineScan.PositionAt(CurrentOffsetWithinCurrentLine);
            }
        }

        /// <summary>
        /// The cached value is recomputed only after the offset changes, so repeated reads for the
        /// same pixel run TestPixelValidity once.
        /// </summary>
        public bool ValidForClient
        {
            get
            {
                if (pixelValidityTestRequired)
                {
                    pixelValidityTestRequired = false;
                    pixelValidity = TestPixelValidity();
                }


                return pixelValidity;
            }
        }

        /// <summary>
        /// True when ScanFramesComplete is a multiple of ScanFrameRepeatCount + 1. With no repeats
        /// every frame qualifies, and it is also true at 0 right after Reset.
        /// </summary>
        public bool CompletedFrameRepeat
        {
            get { return this.ScanFramesComplete % (ScanFrameRepeatCount + 1) == 0; }
        }
        /// <summary>
        /// Shared logger for the debug trace of pixel locations.
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    }
}
