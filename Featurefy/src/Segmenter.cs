/*
 * Splits one stroke's point sequence into pieces at likely corners. segment() first builds the
 * cumulative path length. It then derives speed from that length at a fixed sample rate and
 * curvature from derivatives taken against path length. Last, it picks break indices from speed
 * minima and curvature maxima, merging and sorting them into segmentIndices. SegmentIndices
 * returns that list, and Segments cuts the input into consecutive pieces at those indices. The
 * three thresholds can be set through properties and take effect on the next segment() call;
 * before segment() runs, segmentIndices is empty and Segments returns the whole input as one
 * piece.
 */
using System;
using System.Collections.Generic;
using Sketch;

namespace Featurefy
{
    public class Segmenter
    {
        /// <summary>
        /// One sample lasts 1000 / 133 ≈ 7.52 ms, the time step computeSpeed divides by, so speed
        /// comes out in distance units per millisecond.
        /// </summary>
        private const float SAMPLE_RATE = 133; // samples per second
        /// <summary>
        /// No break is accepted within this many points of either end, and curvature is forced to
        /// zero for this many leading points.
        /// </summary>
        private const int POINTS_AWAY_FROM_END = 10;
        /// <summary>
        /// Minimum gap in points between two accepted speed minima or two accepted curvature
        /// maxima, and the range within which a curvature maximum yields to a speed minimum.
        /// </summary>
        private const int POINTS_AWAY_FROM_EACHOTHER = 10;

        // INPUT
        private Sketch.Point[] points;

        // OUTPUT
        private int[] segmentIndices;
        private int[] speedMinima;
        private int[] curvatureMaxima;

        #region speed-curvature already computed
        /// <summary>
        /// Each array has one entry per input point. segment() fills distance first, because both
        /// speed and curvature read it.
        /// </summary>
        private double[] speed;
        private double[] curvature;
        private double[] distance;
        #endregion

        #region threshold constants
        /// <summary>
        /// Compared with speed divided by the stroke's average speed, so 0.6 means a minimum must
        /// be at most 60% of the average speed to count.
        /// </summary>
        private double SPEED_THRESHOLD = 0.6;
        /// <summary>
        /// Compared with raw curvature at the candidate index, not with a normalized value.
        /// </summary>
        private double CURVATURE_THRESHOLD = 0.0001;
        /// <summary>
        /// A curvature maximum is kept only where the speed array value there is below this; unlike
        /// SPEED_THRESHOLD, it is tested against speed that has not been divided by the average.
        /// </summary>
        private double SPEED_THRESHOLD_HIGH = 0.8; 
        #endregion

        /// <summary>
        /// Sizes the work arrays to the point count. An empty point array makes segment() fail when
        /// computeDistance writes distance[0].
        /// </summary>
        public Segmenter(Sketch.Point[] points)
        {
            this.points = points;
            segmentIndices = new int[0];
            speedMinima = new int[0];
            curvatureMaxima = new int[0];
            speed = new double[points.Length];
            curvature = new double[points.Length];
            distance = new double[points.Length];
        }

        /// <summary>
        /// The order matters: speed and curvature read distance, and the index search reads both
        /// speed and curvature.
        /// </summary>
        public void segment()
        {
            computeDistance();
            computeSpeed();
            computeCurvature();
            computeSegmentIndices();
            // Speed minima come first and curvature maxima are appended after them, so the list
            // must be sorted before Segments cuts pieces; an unsorted list would give a negative
            // piece length there.
            Array.Sort<int>(segmentIndices);
        }

        private void computeDistance()
        {
            // distance[i] is the path length from point 0 to point i; for example, points (0,0),
            // (3,4), (3,10) give 0, 5, 11.
            distance[0] = 0;
            for (int i = 1; i < points.Length; i++)
            {
                distance[i] = distance[i - 1] + Math.Sqrt(Math.Pow(points[i].X - points[i - 1].X, 2) + Math.Pow(points[i].Y - points[i - 1].Y, 2));
            }
        }

        private void computeSpeed()
        {
            int length = points.Length;
            
            // distance.Length equals points.Length. A single point has no neighbour, so its speed
            // is set to zero.
            if (distance.Length > 1)
            {
                // Both ends use a one-step difference over one sample interval; a 3-unit step
                // gives 3 / 7.52 ≈ 0.40.
                speed[0] = (distance[1] - distance[0]) / (1000.0 / SAMPLE_RATE);
                speed[length - 1] = (distance[length - 1] - distance[length - 2]) / (1000.0 / SAMPLE_RATE);

                for (int i = 1; i < length - 1; i++)
                {
                    // Interior points use a central difference spanning two samples, 2000 / 133 ≈
                    // 15.04 ms; a 15-unit span gives about 1.0.
                    speed[i] = (distance[i + 1] - distance[i - 1]) / (2000.0 / SAMPLE_RATE);
                }
            }
            else
            {
                speed[0] = 0;
            }
        }

        private void computeCurvature()
        {
            // Coordinates are copied into double arrays so that the double overload of deriv1 can
            // differentiate them against distance.
            double[] x = new double[points.Length];
            double[] y = new double[points.Length];
            for (int i = 0; i < points.Length; i++) 
            {
                x[i] = points[i].X;
                y[i] = points[i].Y;
            }
            
            // first derivatives
            double[] x1 = deriv1(x, distance);
            double[] y1 = deriv1(y, distance);

            // second derivatives
            double[] x2 = deriv1(x1, distance);
            // Differentiating the first derivatives again against path length gives the second
            // derivatives used in the numerator below.
            double[] y2 = deriv1(y1, distance);

            // compute curvature
            double denominator = 0;
            double numerator = 0;

            // The first POINTS_AWAY_FROM_END entries and the last three are zeroed, so neither
            // edge can form a curvature maximum. A stroke shorter than that margin gets all zeros,
            // and the loop below then does not run.
            if (points.Length >= POINTS_AWAY_FROM_END)
            {
                for (int i = 0; i < POINTS_AWAY_FROM_END; i++)
                {
                    curvature[i] = 0;
                }
                for (int i = points.Length - 3; i < points.Length; i++)
                {
                    curvature[i] = 0;
                }
            }
            else
            {
                for (int i = 0; i < points.Length; i++)
                {
                    curvature[i] = 0;
                }
            }

            // Curvature is |x'y'' − y'x''| / (x'^2 + y'^2)^1.5, with derivatives taken against
            // path length. A zero denominator, meaning no movement around point i, gives 0 instead
            // of a division.
            for (int i = POINTS_AWAY_FROM_END; i < points.Length - 3; i++) // last three points will not be segmented, see above
            {
                denominator = Math.Pow(Math.Pow(x1[i], 2) + Math.Pow(y1[i], 2), 1.5);
                numerator = x1[i] * y2[i] - y1[i] * x2[i];
                if (denominator != 0)
                    curvature[i] = Math.Abs(numerator / denominator);
                else
                    curvature[i] = 0;
            }
        }

        private void computeSegmentIndices()
        {
            // Minima are found on speed normalized by the average speed, while maxima are found on
            // raw curvature.
            int[] speedMinima = findSpeedMinima(speed, NormalizedSpeed, points.Length);
            int[] curvatureMaxima = findCurvatureMaxima(curvature, points.Length);

            // segmentIndices = combine speedMinima and curvatureMaxima
            segmentIndices = findSegmentIndices(speedMinima, curvatureMaxima);
        }

        /// <summary>
        /// Walks the speed array and tracks whether speed is falling (-1) or rising (1); sign stays
        /// 0 across equal leading values. A minimum is taken at the first index where falling speed
        /// rises again, so the recorded index is one past the lowest sample.
        /// </summary>
        private int[] findSpeedMinima(double[] speed, double[] normalizedSpeed, int length) // discrete
        {
            int numSpeedMinima = 0;
            int[] speedMinima = new int[numSpeedMinima];

            int sign = 0;
            double previousSpeed = speed[0];

            for (int i = 1; i < length; i++)
            {
                if (sign == 0) // means this is the 2nd point on the trajectory
                {
                    if (speed[i] < previousSpeed)
                        sign = -1;
                    else if (speed[i] > previousSpeed)
                        sign = 1;
                    previousSpeed = speed[i];
                }
                else if (sign == -1) // means previous movement was decreasing speed
                {
                    if (speed[i] > previousSpeed) // found a minimum
                    {
                        sign = 1; // this is now increasing
                        // A candidate must be slow, with normalized speed at or below
                        // SPEED_THRESHOLD, and lie inside the end margins; for 50 points that
                        // means indices 10 through 40.
                        if (normalizedSpeed[i] <= SPEED_THRESHOLD && i >= POINTS_AWAY_FROM_END && i <= length - POINTS_AWAY_FROM_END)
                        {
                            if (numSpeedMinima > 0)
                            {
                                // The gap is measured from the last accepted minimum. For example,
                                // after 15, index 25 is skipped and 26 is accepted; a skipped
                                // candidate still flips sign to rising.
                                if (i - speedMinima[numSpeedMinima - 1] > POINTS_AWAY_FROM_EACHOTHER)
                                {
                                    // The array grows by one per accepted index, so its length
                                    // always equals numSpeedMinima.
                                    Array.Resize(ref speedMinima, numSpeedMinima + 1);
                                    speedMinima[numSpeedMinima] = i;
                                    numSpeedMinima++;
                                }
                            }
                            else
                            {
                                Array.Resize(ref speedMinima, numSpeedMinima + 1);
                                speedMinima[numSpeedMinima] = i;
                                numSpeedMinima++;
                            }
                        }
                    }
                    previousSpeed = speed[i];
                }
                else if (sign == 1) // means previous movement was increasing speed
                {
                    if (speed[i] < previousSpeed)
                        sign = -1;
                    previousSpeed = speed[i];
                }
                else
                    throw new Exception("Sign has an unexpected value");
            }

            return speedMinima;
        }
        
        /// <summary>
        /// Mirrors findSpeedMinima for peaks. A maximum is taken at the first index where rising
        /// curvature falls. It must reach CURVATURE_THRESHOLD, sit inside the end margins, and come
        /// more than POINTS_AWAY_FROM_EACHOTHER after the last accepted maximum.
        /// </summary>
        private int[] findCurvatureMaxima(double[] curvature, int length) // discrete
        {
            int numCurvatureMaxima = 0;
            int[] curvatureMaxima = new int[numCurvatureMaxima];

            int sign = 0;
            double previousCurvature = curvature[0];

            for (int i = 1; i < length; i++)
            {
                if (sign == 0) // means this is the 2nd point on the trajectory
                {
                    if (curvature[i] < previousCurvature)
                        sign = -1;
                    else if (curvature[i] > previousCurvature)
                        sign = 1;
                    previousCurvature = curvature[i];
                }
                else if (sign == 1) // means previous movement was increasing curvature
                {
                    if (curvature[i] < previousCurvature) // found a maximum
                    {
                        sign = -1; // this is now decreasing
                        // The threshold is tested on curvature[i], the first sample after the
                        // peak, not on the peak sample itself.
                        if (curvature[i] >= CURVATURE_THRESHOLD && i >= POINTS_AWAY_FROM_END && i <= length - POINTS_AWAY_FROM_END)
                        {
                            if (numCurvatureMaxima > 0)
                            {
                                if (i - curvatureMaxima[numCurvatureMaxima - 1] > POINTS_AWAY_FROM_EACHOTHER)
                                {
                                    Array.Resize(ref curvatureMaxima, numCurvatureMaxima + 1);
                                    curvatureMaxima[numCurvatureMaxima] = i;
                                    numCurvatureMaxima++;
                                }
                            }
                            else
                            {
                                Array.Resize(ref curvatureMaxima, numCurvatureMaxima + 1);
                                curvatureMaxima[numCurvatureMaxima] = i;
                                numCurvatureMaxima++;
                            }
                        }
                    }
                    previousCurvature = curvature[i];
                }
                else if (sign == -1) // means previous movement was decreasing curvature
                {
                    if (curvature[i] > previousCurvature)
                        sign = 1;
                    previousCurvature = curvature[i];
                }
                else
                    throw new Exception("Sign has an unexpected value");
            }

            return curvatureMaxima;
        }

        // MODIFIES: releases some of curvatureMaxima not included in segmentation, speedMinima unchanged
        private int[] findSegmentIndices(int[] speedMinima, int[] curvatureMaxima)
        {
            // A curvature maximum is dropped when it is within 10 points of some speed minimum,
            // or within 10 points of the previous curvature maximum.
            bool isCurvatureMaximumUsed;
            // The result starts as the speedMinima array itself. Array.Resize below allocates a
            // new array, so the caller's speedMinima is left unchanged; with nothing appended,
            // that same array is returned.
            int[] segmentIndices = speedMinima;
            int numSegmentIndices = segmentIndices.Length;

            for (int i = 0; i < curvatureMaxima.Length; i++)
            {
                isCurvatureMaximumUsed = true;
                for (int j = 0; j < speedMinima.Length; j++)
                {                    
                    // The test is a strict less-than, so a maximum exactly 10 points from a speed
                    // minimum is not dropped by that part of the test.
                    if (Math.Abs(curvatureMaxima[i] - speedMinima[j]) < POINTS_AWAY_FROM_EACHOTHER || i > 0 && Math.Abs(curvatureMaxima[i] - curvatureMaxima[i - 1]) < POINTS_AWAY_FROM_EACHOTHER)
                    {
                        isCurvatureMaximumUsed = false;
                    }
                }
                // With the default 0.8, a maximum where speed is 0.5 and that clears the spacing
                // test is appended after the speed minima.
                if (speed[curvatureMaxima[i]] < SPEED_THRESHOLD_HIGH)
                {
                    if (isCurvatureMaximumUsed)
                    {
                        numSegmentIndices++;
                        Array.Resize(ref segmentIndices, numSegmentIndices);
                        segmentIndices[numSegmentIndices - 1] = curvatureMaxima[i];
                    }
                }
            }

            return segmentIndices;
        }

        /// <summary>
        /// Arithmetic mean; an empty array would give NaN from 0 / 0.
        /// </summary>
        private double average(double[] values)
        {
            double average = 0.0;
            foreach (double value in values)
            {
                average += value;
            }
            average = average / values.Length;

            return average;
        }


        /// <summary>
        /// Same finite-difference scheme as the double overload below, for integer samples. The int
        /// differences are divided by double differences, so the results are not truncated.
        /// </summary>
        private double[] deriv1(int[] t, double[] u) // t.Length = u.Length
        {
            int length = t.Length;
            double[] deriv = new double[length];

            if (length > 1)
            {
                if (u[1] - u[0] != 0)
                    deriv[0] = (t[1] - t[0]) / (u[1] - u[0]);
                else
                    deriv[0] = 0;
                if (t[length - 1] - t[length - 2] != 0)
                    deriv[length - 1] = (t[length - 1] - t[length - 2]) / (u[length - 1] - u[length - 2]);
                else
                    deriv[length - 1] = 0;
            }
            else
            {
                deriv[0] = 0;
            }

            if (t.Length > 2)
            {
                for (int i = 1; i < length - 1; i++)
                {
                    if (u[i + 1] - u[i - 1] != 0)
                        deriv[i] = (t[i + 1] - t[i - 1]) / (u[i + 1] - u[i - 1]);
                    else
                        deriv[i] = 0;
                }
            }
            return deriv;
        }

        // t.Length = u.Length
        private double[] deriv1(double[] t, double[] u)
        {
            // Derivative of t with respect to u: one-sided at both ends and central, (t[i+1] −
            // t[i−1]) / (u[i+1] − u[i−1]), inside; zero denominators give 0. For example, t = 0,
            // 2, 6 over u = 0, 1, 2 gives 2, 3, 4.
            int length = t.Length;
            double[] deriv = new double[length];

            if (length > 1)
            {
                if (u[1] - u[0] != 0)
                    deriv[0] = (t[1] - t[0]) / (u[1] - u[0]);
                else
                    deriv[0] = 0;

                if (t[length - 1] - t[length - 2] != 0)
                    deriv[length - 1] = (t[length - 1] - t[length - 2]) / (u[length - 1] - u[length - 2]);
                else
                    deriv[length - 1] = 0;
            }
            else
            {
                deriv[0] = 0;
            }

            if (t.Length > 2)
            {
                for (int i = 1; i < length - 1; i++)
                {
                    if (u[i + 1] - u[i - 1] != 0)
                        deriv[i] = (t[i + 1] - t[i - 1]) / (u[i + 1] - u[i - 1]);
                    else
                        deriv[i] = 0;
                }
            }
            return deriv;
        }

        #region getters/setters
        /// <summary>
        /// Break indices in ascending order after segment(); empty before it.
        /// </summary>
        public int[] SegmentIndices
        {
            get
            {
                return segmentIndices;
            }
        }

        /// <summary>
        /// Each piece runs from one break index up to, but not including, the next, so every break
        /// point starts a new piece. For example, 30 points with breaks 12 and 25 give pieces of
        /// 12, 13 and 5 points. Pieces are copies, except in the no-break case, which adds the
        /// input array itself.
        /// </summary>
        public List<Sketch.Point[]> Segments
        {
            get
            {
                List<Sketch.Point[]> segments = new List<Sketch.Point[]>();
                
                int lastIndex = 0;
                if (segmentIndices.Length == 0)
                {
                    segments.Add(points);
                }
                else
                {
                    for (int i = 0; i < segmentIndices.Length; i++)
                    {
                        Sketch.Point[] tempPoints = new Sketch.Point[segmentIndices[i] - lastIndex];
                        Array.Copy(points, lastIndex, tempPoints, 0, segmentIndices[i] - lastIndex);
                        segments.Add(tempPoints);
                        lastIndex = segmentIndices[i];
                    }
                    Sketch.Point[] lastPoints = new Sketch.Point[points.Length - lastIndex];
                    Array.Copy(points, lastIndex, lastPoints, 0, points.Length - lastIndex);
                    segments.Add(lastPoints);
                }

                return segments;
            }
        }

        public double Speed_Threshold 
        { 
            get { return SPEED_THRESHOLD; }
            set { SPEED_THRESHOLD = value; }
        }

        public double Curvature_Threshold
        {
            get { return CURVATURE_THRESHOLD; }
            set { CURVATURE_THRESHOLD = value; }
        }
        
        public double Speed_Threshold_High
        {
            get { return SPEED_THRESHOLD_HIGH; }
            set { SPEED_THRESHOLD_HIGH = value; }
        }

        private double AvgSpeed
        {
            get { return average(speed); }
        }
        private double AvgCurvature
        {
            get { return average(curvature); }
        }

        private double AvgSpeedCurvature
        {
            get { return average(ProductSpeedCurvature); }
        }

        /// <summary>
        /// Speed divided by its average. When every point coincides, the average is 0, each value
        /// becomes NaN, and no speed minimum passes the threshold.
        /// </summary>
        private double[] NormalizedSpeed
        {
            get
            {
                double averageSpeed = AvgSpeed;
                double[] normalized = new double[speed.Length];
                for (int i = 0; i < speed.Length; i++)
                {
                    normalized[i] = speed[i] / averageSpeed;
                }
                return normalized;
            }
        }

        /// <summary>
        /// Reciprocal of normalized speed, using 1000 where normalized speed is 0 so slow points
        /// get a large value instead of a division by zero.
        /// </summary>
        private double[] InverseNormSpeed
        {
            get
            {
                double[] normSpeed = NormalizedSpeed;
                double[] inverseNorm = new double[normSpeed.Length];
                for (int i = 0; i < normSpeed.Length; i++)
                {
                    if (normSpeed[i] != 0)
                    {
                        inverseNorm[i] = 1 / normSpeed[i];
                    }
                    else
                    {
                        inverseNorm[i] = 1000;
                    }
                }
                return inverseNorm;
            }
        }

        /// <summary>
        /// Curvature divided by its average; an all-zero curvature array gives NaN at every point.
        /// </summary>
        private double[] NormalizedCurvature
        {
            get
            {
                double averageCurvature = AvgCurvature;
                double[] normalized = new double[curvature.Length];
                for (int i = 0; i < curvature.Length; i++)
                {
                    normalized[i] = curvature[i] / averageCurvature;
                }
                return normalized;
            }
        }

        /// <summary>
        /// Per-point product of inverse normalized speed and normalized curvature, which is high
        /// where the pen is slow and turning; AvgSpeedCurvature averages it.
        /// </summary>
        private double[] ProductSpeedCurvature
        {
            get
            {
                double[] speedInv = InverseNormSpeed;
                double[] curv = NormalizedCurvature;
                double[] prodSC = new double[speedInv.Length];
                for (int i = 0; i < speedInv.Length; i++)
                {
                    prodSC[i] = speedInv[i] * curv[i];
                }
                return prodSC;
            }
        }
        #endregion Getters/Setters

    }
}
