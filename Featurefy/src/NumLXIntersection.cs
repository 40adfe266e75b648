/*
 * Stores a count of 'LX' intersections, computed elsewhere, as a Multiple_Dynamic feature
 * normalized by Compute.IntersectionNormalizer.
 */
using System;

namespace Featurefy
{
    [Serializable]
    public class NumLXIntersection : Feature
    {
        public NumLXIntersection(int value)
            : base("Number of 'LX' Intersections", Scope.Multiple_Dynamic)
        {
            m_Normalizer = Compute.IntersectionNormalizer;
            m_Value = value;
        }
    }
}
