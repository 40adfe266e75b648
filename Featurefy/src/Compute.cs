namespace Featurefy
{
    /// <summary>
    /// Values shared by the features.
    /// </summary>
    public static class Compute
    {
        /// <summary>
        /// Divides every intersection count.
        /// </summary>
        public const double IntersectionNormalizer = 10.0;
    }
}
