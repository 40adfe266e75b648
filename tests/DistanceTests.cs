/*
 * Checks that a caller's subclass of Distance sees the two points given to the base constructor as
 * m_a and m_b, and that the parameterless distance() uses whichever metric the subclass picks as
 * its default.
 */
using System;
using Metrics;
using Xunit;

namespace Tests
{
    public class DistanceTests
    {
        /// <summary>A caller's metric: 0 is Manhattan, 1 is Euclidean.</summary>
        private class PlaneDistance : Distance<double[]>
        {
            public PlaneDistance(double[] a, double[] b) : base(a, b) { }

            public override double distance() { return distance(1); }

            public override double distance(int method)
            {
                double dx = m_a[0] - m_b[0], dy = m_a[1] - m_b[1];
                switch (method)
                {
                    case 0: return Math.Abs(dx) + Math.Abs(dy);
                    case 1: return Math.Sqrt(dx * dx + dy * dy);
                    default: throw new ArgumentOutOfRangeException(nameof(method));
                }
            }
        }

        [Fact]
        public void ACallersMetricReadsThePointsGivenToTheBase()
        {
            Distance<double[]> metric = new PlaneDistance(new[] { 1.0, 2.0 }, new[] { 4.0, 6.0 });

            Assert.Equal(5.0, metric.distance());
            // Here dx = -3 and dy = -4, so the default Euclidean metric gives 5 and Manhattan
            // gives 3 + 4 = 7.
            Assert.Equal(7.0, metric.distance(0));
        }
    }
}
