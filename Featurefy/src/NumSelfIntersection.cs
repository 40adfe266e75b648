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
        /// Solves p1 + t (p2 - p1) = p3 + u (p4 - p3), then requires the crossing to lie strictly
        /// inside both pieces (t and u strictly between 0 and 1), so touching at an endpoint never
        /// counts. Parallel pieces give an infinite or NaN t, every test fails, and the result is
        /// false.
        /// </summary>
        private bool intersects(Sketch.Point p1, Sketch.Point p2, Sketch.Point p3, Sketch.Point p4)
        {
            double dx1 = p2.X - p1.X, dy1 = p2.Y - p1.Y;
            double dx2 = p4.X - p3.X, dy2 = p4.Y - p3.Y;
            double denominator = dx1 * dy2 - dy1 * dx2;

            double t = ((p3.X - p1.X) * dy2 - (p3.Y - p1.Y) * dx2) / denominator;
            double u = ((p3.X - p1.X) * dy1 - (p3.Y - p1.Y) * dx1) / denominator;
            if ((0 < t) && (t < 1))
                if ((0 < u) && (u < 1))
                {
                    return true;
                }
            return false;
        }
    }
}
