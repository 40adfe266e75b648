/*
 * Stores a count of 'LL' intersections, computed elsewhere, as a Multiple_Dynamic feature
 * normalized by Compute.IntersectionNormalizer.
 */
using System;

namespace Featurefy
{
    [Serializable]
    public class NumLLIntersection : Feature
    {
        public NumLLIntersection(int value)
            : base("Number of 'LL' Intersections", Scope.Multiple_Dynamic)
        {
            m_Normalizer = Compute.IntersectionNormalizer;
            m_Value = value;
        }
    }
}
