using System;
using System.Linq;

namespace Featurefy
{
    [Serializable]
    public class NumSelfIntersection : Feature
    {
        public NumSelfIntersection(Sketch.Point[] points)
            : base("Number of Self Intersections", Scope.Single)
        {
            m_Normalizer = Compute.IntersectionNormalizer;

            int value = 0;
            // Each pair of line pieces between consecutive points is tested once, with the earlier
            // piece first. The work grows with the square of the point count.
            for (int k = 1; k < points.Length; k++)
            {
                for (int l = 1; l < k; l++)
                {
                    if (this.intersects(points[l], points[l - 1], points[k], points[k - 1]))
                    {
                        value++;
                    }
                }
            }

            m_Value = value;
        }

        /// <summary>
        /// Intersects the two infinite lines, then requires the crossing to lie strictly inside
        /// both pieces on x and y, so touching at an endpoint never counts. Parallel pieces give an
        /// infinite or NaN x_est, every test fails, and the result is false.
        /// </summary>
        private bool intersects(Sketch.Point p1, Sketch.Point p2, Sketch.Point p3, Sketch.Point p4)
        {
            double m1 = ((double)(p2.Y - p1.Y) / (double)(p2.X - p1.X));
            double b1 = p1.Y - m1 * p1.X;
            double m2 = ((double)(p4.Y - p3.Y) / (double)(p4.X - p3.X));
            double b2 = p3.Y - m2 * p3.X;

            double x_est = (b2 - b1) / (m1 - m2);
            double y_est = m1 * x_est + b1;
            if (((p1.X < x_est) && (p2.X > x_est)) || ((p2.X < x_est) && (p1.X > x_est)))
                if (((p3.X < x_est) && (p4.X > x_est)) || ((p4.X < x_est) && (p3.X > x_est)))
                    if (((p1.Y < y_est) && (p2.Y > y_est)) || ((p2.Y < y_est) && (p1.Y > y_est)))
                        if (((p3.Y < y_est) && (p4.Y > y_est)) || ((p4.Y < y_est) && (p3.Y > y_est)))
                        {
                            return true;
                        }
            return false;
        }
    }
}
