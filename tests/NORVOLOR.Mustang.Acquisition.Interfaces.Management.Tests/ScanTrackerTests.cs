/*
 * Checks ScanTracker, which counts acquired pixels along the lines of a scan, across scan objects,
 * frames and repeats, and raises an event at each boundary it crosses. Record subscribes to every
 * event and keeps their names in order, so a test can compare the sequence that a run of
 * IncrementPosition calls produces. Further tests cover Reset, Clone, argument checks, a client
 * tracker that follows only the client's lines, and the pixel position in the current object's
 * bounding box.
 */
using System;
using System.Collections.Generic;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;
using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization;
using Xunit;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    public class ScanTrackerTests
    {
        /// <summary>
        /// A horizontal line at x 0 with a 0.25 step and two pixels unless told otherwise.
        /// </summary>
        private static LineScanShape Line(double y, int steps = 2) => new LineScanShape(0, y, 0.25, 0, steps);

        // Object 1: one line of 2 pixels; object 2: two lines of 2 pixels.
        private static ScanObjectCollection TwoObjects() => new ScanObjectCollection
        {
            new ScanObject(new LineScanShapeList(Line(0)), 1),
            new ScanObject(new LineScanShapeList(new[] { Line(0.5), Line(1) }), 2),
        };

        /// <summary>
        /// Only events raised after this call end up in the list.
        /// </summary>
        private static List<string> Record(ScanTracker tracker)
        {
            var events = new List<string>();
            tracker.NewScan += (s, e) => events.Add("NewScan");
            tracker.NewScanFrame += (s, e) => events.Add("NewFrame");
            tracker.NewScanVector += (s, e) => events.Add("NewVector");
            tracker.ScanVectorFinished += (s, e) => events.Add("VectorFinished");
            tracker.ScanObjectStarting += (s, e) => events.Add("ObjectStarting" + e.Identifier);
            tracker.ScanObjectFinished += (s, e) => events.Add("ObjectFinished" + e.Identifier);
            tracker.ScanFrameRepeatFinished += (s, e) => events.Add("RepeatFinished");
            tracker.ScanFrameFinished += (s, e) => events.Add("FrameFinished");
            tracker.ScanFinished += (s, e) => events.Add("ScanFinished");
            return events;
        }

        [Fact]
        public void WalksPixelByPixelThroughObjectsFramesAndRepeats()
        {
            var tracker = new ScanTracker(1, 1, TwoObjects(), null, "acquirer", null);
            var events = Record(tracker);

            // Six pixels cover a whole frame: pixels 1–2 end object 1's line, 3–4 end object 2's
            // first line, and 5–6 end its second, finishing the frame and starting the next.
            tracker.IncrementPosition(6);

            Assert.Equal(new[]
            {
                "VectorFinished", "ObjectFinished1", "ObjectStarting2", "NewVector",
                "VectorFinished", "NewVector",
                "VectorFinished", "ObjectFinished2", "FrameFinished", "NewFrame", "NewVector",
            }, events);
            Assert.Equal(1, tracker.ScanFramesComplete);
            // With the first two arguments 1 and 1 the scan takes two 6-pixel passes, so one pass
            // is still left.
            Assert.False(tracker.CompletedScan);

            events.Clear();
            tracker.IncrementPosition(6);

            // Only the tail is checked: the second pass ends object 2, then the repeat, then the
            // scan.
            Assert.Equal(new[] { "ObjectFinished2", "RepeatFinished", "ScanFinished" }, events.GetRange(events.Count - 3, 3));
            Assert.True(tracker.CompletedScan);
            Assert.Equal(0, tracker.PixelsLeftInScanVector);
            Assert.Null(tracker.CurrentPositionInNormalizedScanSpace);
        }

        [Fact]
        public void ResetRewindsWithoutEventsAndTheNextPassStartsAgain()
        {
            var tracker = new ScanTracker(1, 0, TwoObjects(), null, "acquirer", null);
            tracker.IncrementPosition(6);
            Assert.True(tracker.CompletedScan);

            var events = Record(tracker);
            // Reset raises nothing, clears the frame count and puts the tracker back on the first
            // line with its 2 pixels.
            tracker.Reset();
            Assert.Empty(events);
            Assert.Equal(0, tracker.ScanFramesComplete);
            Assert.Equal(2, tracker.PixelsLeftInScanVector);
        }

        [Fact]
        public void RejectsInvalidShapes()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new ScanTracker(0, 0, TwoObjects(), null, "a", null));
            // An empty collection is refused, and so is a client collection with four lines
            // against the scan's three.
            Assert.Throws<ArgumentException>(() => new ScanTracker(1, 0, new ScanObjectCollection(), null, "a", null));
            var bigger = new ScanObjectCollection { new ScanObject(new LineScanShapeList(new[] { Line(0), Line(1), Line(2), Line(3) })) };
            Assert.Throws<ArgumentException>(() => new ScanTracker(1, 0, TwoObjects(), bigger, "a", null));
        }

        [Fact]
        public void ClientTrackerMovesOnlyOnLinesThatAreNotOverscan()
        {
            var overscan = Line(0, 3);
            overscan.OverScanLine = true;
            var scan = new LineScanShapeList(new ILineScanShape[] { overscan, Line(0.5, 3) });
            var client = new LineScanShapeList(Line(0.5, 3));
            var tracker = new ScanTracker(1, 0, scan, client, "acquirer", null);

            Assert.False(tracker.ValidForClient);
            // On the overscan line the tracker is not valid for the client; its 3 pixels bring the
            // tracker to the client's line with all 3 pixels left.
            tracker.IncrementPosition(3);
            Assert.True(tracker.ValidForClient);
            Assert.Equal(3, tracker.PixelsLeftInScanVector);

            tracker.IncrementPosition(2);
            Assert.Equal(1, tracker.PixelsLeftInScanVector);
            // Two more pixels move the main tracker and its client tracker together, leaving 1 in
            // each.
            Assert.Equal(1, tracker.ClientTracker.PixelsLeftInScanVector);
        }

        [Fact]
        public void CloneStartsAtTheSamePositionAndMovesOnItsOwn()
        {
            var tracker = new ScanTracker(2, 0, TwoObjects(), null, "acquirer", null);
            // Nine of the twelve pixels: one full frame, object 1's line, and one pixel into the
            // line at y 0.5, so x is 0 + 1 × 0.25.
            tracker.IncrementPosition(9);

            var clone = (ScanTracker)tracker.Clone();
            var events = Record(clone);

            Assert.Equal(1, clone.ScanFramesComplete);
            Assert.Equal(tracker.CurrentPositionInNormalizedScanSpace, clone.CurrentPositionInNormalizedScanSpace);
            clone.IncrementPosition();
            // One pixel ends the y 0.5 line and puts the clone at the start of the y 1 line, while
            // the original stays where it was.
            Assert.Equal(new System.Windows.Point(0, 1), clone.CurrentPositionInNormalizedScanSpace);
            Assert.Equal(new System.Windows.Point(0.25, 0.5), tracker.CurrentPositionInNormalizedScanSpace);

            // The clone is inside object 2, so it finishes object 2 at the end of the frame.
            clone.IncrementPosition(2);
            Assert.Equal(new[] { "VectorFinished", "NewVector", "VectorFinished", "ObjectFinished2", "RepeatFinished", "ScanFinished" }, events);
        }

        [Fact]
        public void PixelLocationIsRelativeToTheBoundingBoxInGuessedPixels()
        {
            // Without a scan manager a pixel is 1 / widest line steps by 1 / line count: 0.125 by 0.5.
            var scan = new LineScanShapeList(new[] { new LineScanShape(0.5, 1, 0.125, 0, 8), new LineScanShape(0.5, 1.5, 0.125, 0, 8) });
            var tracker = new ScanTracker(1, 0, scan, null, "acquirer", null);
            tracker.IncrementPosition(11);

            // Eleven pixels pass the 8 of the first line and stop at index 3 of the second: x is
            // (0.875 − 0.5) / 0.125 = 3 and y is (1.5 − 1) / 0.5 = 1.
            var location = tracker.PixelLocationRelativeToCurrentScanObjectsBoundingBox;

            Assert.Equal(3, location.X);
            Assert.Equal(1, location.Y);
        }

        [Fact]
        public void DefaultTrackerWalksOnePixelFrames()
        {
            var tracker = new ScanTracker("acquirer");
            var events = Record(tracker);

            // Built from a name only, the tracker ends the whole scan after one increment, and its
            // single object has identifier 0.
            tracker.IncrementPosition();

            Assert.Equal(new[] { "VectorFinished", "ObjectFinished0", "RepeatFinished", "ScanFinished" }, events);
        }
    }
}
