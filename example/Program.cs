/*
 * Turns a text file of points into one stroke and prints what is computed from it: the segment cut
 * indices and segment sizes, the self-intersection feature's name and normalized value, and the
 * Euclidean distance between the stroke's ends. The file needs at least one point, since the first
 * and last points are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Featurefy;
using Metrics;

namespace Example
{
    /// <summary>
    /// Reads one stroke from a file, one "x y" point a line, and prints its segments, its
    /// self-intersection feature and the distance between its first and last points.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            List<Sketch.Point> points = new List<Sketch.Point>();
            foreach (string line in File.ReadAllLines(args[0]))
            {
                // A null separator splits on whitespace and empty entries are dropped, so runs of
                // spaces or tabs are fine, and a blank line gives no tokens and is skipped.
                string[] xy = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length == 0)
                    continue;
                // Only the first two tokens are read; invariant culture makes "2.5" parse the same
                // whatever the machine's locale.
                points.Add(new Sketch.Point(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
            }
            Sketch.Point[] stroke = points.ToArray();

            Segmenter segmenter = new Segmenter(stroke);
            // segment() has to run before the two properties are read: until then SegmentIndices
            // is empty and Segments holds only the whole stroke.
            segmenter.segment();
            Console.WriteLine("cut indices: " + string.Join(" ", segmenter.SegmentIndices));
            Console.WriteLine("segment points: " + string.Join(" ", segmenter.Segments.ConvertAll(segment => segment.Length)));

            Feature selfIntersection = new NumSelfIntersection(stroke);
            Console.WriteLine(selfIntersection.Name + ": " + selfIntersection.Value.ToString(CultureInfo.InvariantCulture));

            Distance<Sketch.Point> ends = new PointDistance(stroke[0], stroke[stroke.Length - 1]);
            Console.WriteLine("distance between first and last points: " + ends.distance().ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>distance between two stroke points; method 0 is Euclidean, the only one</summary>
    public class PointDistance : Distance<Sketch.Point>
    {
        public PointDistance(Sketch.Point a, Sketch.Point b) : base(a, b) { }

        public override double distance()
        {
            return distance(0);
        }

        public override double distance(int method)
        {
            if (method != 0)
                throw new ArgumentOutOfRangeException("method", method, "only method 0 (Euclidean) is defined");
            // For (0,0) and (3,4) this gives sqrt(9 + 16) = 5.
            return Math.Sqrt(Math.Pow(m_b.X - m_a.X, 2) + Math.Pow(m_b.Y - m_a.Y, 2));
        }
    }
}
