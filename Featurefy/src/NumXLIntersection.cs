/*
 * Stores a count of 'XL' intersections, computed elsewhere, as a Multiple_Dynamic feature
 * normalized by Compute.IntersectionNormalizer.
 */
using System;

namespace Featurefy
{
    [Serializable]
    public class NumXLIntersection : Feature
    {
        public NumXLIntersection(int value)
            : base("Number of 'XL' Intersections", Scope.Multiple_Dynamic)
        {
            m_Normalizer = Compute.IntersectionNormalizer;
            m_Value = value;
        }
    }
}
