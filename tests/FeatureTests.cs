using Featurefy;
using Sketch;
using Xunit;

namespace Tests
{
    public class FeatureTests
    {
        [Theory]
        [InlineData(2, 5, 1)]
        [InlineData(4, 4, 0)] // the last piece ends on the first one: a touch, not a crossing
        public void NumSelfIntersectionCountsCrossingsOnly(float lastX, float lastY, int crossings)
        {
            Point[] stroke = { new Point(0, 0), new Point(10, 10), new Point(12, 0), new Point(lastX, lastY) };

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
                Assert.Equal(0.3, features[i].Value, 12);
            }
        }
    }
}
