/*
 * Checks the names, scopes and values of the stroke self-intersection feature and of the four
 * intersection-count features, each value being a count divided by Compute.IntersectionNormalizer.
 */
using Featurefy;
using Sketch;
using Xunit;

namespace Tests
{
    public class FeatureTests
    {
        /// <summary>
        /// The pieces run (0,0)-(10,10)-(12,0)-last; heading from (12,0) toward (2,5), the last
        /// piece meets y = x at (4,4), inside the first piece, so it crosses once, while stopping
        /// exactly at (4,4) only touches and counts zero.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 10, 10, 12, 0, 2, 5, 1)]
        [InlineData(0, 0, 10, 10, 12, 0, 4, 4, 0)] // the last piece ends on the first one: a touch, not a crossing
        [InlineData(0, 5, 10, 5, 5, 10, 5, 0, 1)] // a vertical piece crosses a horizontal one
        public void NumSelfIntersectionCountsCrossingsOnly(float x0, float y0, float x1, float y1, float x2, float y2, float lastX, float lastY, int crossings)
        {
            Point[] stroke = { new Point(x0, y0), new Point(x1, y1), new Point(x2, y2), new Point(lastX, lastY) };

            NumSelfIntersection feature = new NumSelfIntersection(stroke);

            Assert.Equal("Number of Self Intersections", feature.Name);
            Assert.Equal(Scope.Single, feature.Scope);
            Assert.Equal(crossings / Compute.IntersectionNormalizer, feature.Value);
        }

        [Fact]
        public void IntersectionCountFeaturesScaleTheCallersCount()
        {
            Feature[] features =
            {
                new NumLLIntersection(3), new NumLXIntersection(3), new NumXLIntersection(3), new NumXXIntersection(3)
            };
            string[] kinds = { "LL", "LX", "XL", "XX" };

            for (int i = 0; i < features.Length; i++)
            {
                Assert.Equal("Number of '" + kinds[i] + "' Intersections", features[i].Name);
                Assert.Equal(Scope.Multiple_Dynamic, features[i].Scope);
                // 3 / 10 is not exact in binary floating point, so the value is compared to 12
                // decimal places.
                Assert.Equal(0.3, features[i].Value, 12);
            }
        }
    }
}
