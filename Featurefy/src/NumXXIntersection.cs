/*
 * Stores a count of 'XX' intersections, computed elsewhere, as a Multiple_Dynamic feature
 * normalized by Compute.IntersectionNormalizer.
 */
using System;

namespace Featurefy
{
    [Serializable]
    public class NumXXIntersection : Feature
    {
        public NumXXIntersection(int value)
            : base("Number of 'XX' Intersections", Scope.Multiple_Dynamic)
        {
            m_Normalizer = Compute.IntersectionNormalizer;
            m_Value = value;
        }
    }
}
