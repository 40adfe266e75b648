/*
 * Builds strokes whose pen speed changes at known points and checks where Segmenter.segment() cuts
 * them. Cut indices and segment lengths are compared exactly, and a stroke with no cut must come
 * back as its own array, with segments sharing Point objects with the input.
 */
using System.Collections.Generic;
using Featurefy;
using Sketch;
using Xunit;

namespace Tests
{
    public class SegmenterTests
    {
        /// <summary>
        /// A Z of 76 points: right, down-left, right, each leg 25 steps, the pen slowing to a fifth
        /// near both corners.
        /// </summary>
        private static Point[] ZStroke()
        {
            List<Point> points = new List<Point> { new Point(0, 0) };
            float x = 0, y = 0;
            for (int i = 0; i < 25; i++)
            {
                // Leg one is 20 steps of 5 then 5 steps of 1, ending at (105, 0) as point 25.
                float step = i >= 20 ? 1 : 5;
                x += step;
                points.Add(new Point(x, y));
            }
            for (int i = 0; i < 25; i++)
            {
                // Each down-left step is 5 * step long, a 3-4-5 triangle, so points 26-30 and
                // 46-50 move 1 and points 31-45 move 5.
                float step = i < 5 || i >= 20 ? 0.2f : 1;
                x -= 3 * step;
                y += 4 * step;
                points.Add(new Point(x, y));
            }
            for (int i = 0; i < 25; i++)
            {
                // Points 51-55 move 1 and points 56-75 move 5, making 76 points in all.
                x += i < 5 ? 1 : 5;
                points.Add(new Point(x, y));
            }
            return points.ToArray();
        }

        [Fact]
        public void SegmentCutsAStrokeOnceAtEachSlowCorner()
        {
            Point[] stroke = ZStroke();
            Segmenter segmenter = new Segmenter(stroke);

            Assert.Empty(segmenter.SegmentIndices);
            Assert.Same(stroke, Assert.Single(segmenter.Segments));

            segmenter.segment();

            Assert.Equal(new[] { 27, 51 }, segmenter.SegmentIndices);
            List<Point[]> segments = segmenter.Segments;
            // Each cut index starts the next segment: points 0-26, 27-50 and 51-75, with no point
            // shared between segments.
            Assert.Equal(new[] { 27, 24, 25 }, segments.ConvertAll(s => s.Length));
            Assert.Same(stroke[27], segments[1][0]);
        }

        [Fact]
        public void SegmentCutsASharpCornerOnlyBelowTheHighSpeedThresholdSetBeforehand()
        {
            List<Point> points = new List<Point>();
            for (int i = 0; i < 30; i++)
            {
                points.Add(new Point(5 * i, 0));
            }
            for (int i = 0; i < 30; i++)
            {
                points.Add(new Point(150, 5 * i));
            }
            Segmenter segmenter = new Segmenter(points.ToArray());
            segmenter.segment();
            // Every step is 5 long, point 29 to point 30 included, so speed is constant and the
            // one cut lands just past the turn at point 30.
            Assert.Equal(new[] { 31 }, segmenter.SegmentIndices);

            segmenter = new Segmenter(points.ToArray());
            // The threshold has to be set before segment() runs; at 0.5 the same corner is left
            // uncut.
            segmenter.Speed_Threshold_High = 0.5;
            segmenter.segment();
            Assert.Empty(segmenter.SegmentIndices);
        }

        [Fact]
        public void SegmentLeavesAShortOrStillStrokeWhole()
        {
            Point[] still = new Point[30];
            for (int i = 0; i < still.Length; i++)
            {
                still[i] = new Point(1, 1);
            }
            // Points 15-34 take in the slow stretch around the first corner, points 21-30, yet
            // this shorter stroke still gets no cut.
            Point[] aroundCorner = ZStroke()[15..35];

            foreach (Point[] stroke in new[] { still, aroundCorner })
            {
                Segmenter segmenter = new Segmenter(stroke);
                segmenter.segment();
                Assert.Empty(segmenter.SegmentIndices);
                Assert.Same(stroke, Assert.Single(segmenter.Segments));
            }
        }
    }
}
