using System.Numerics;

namespace Metrics
{
    /// <summary>abstract class for distance metrics</summary>
    public abstract class Distance<T>
    {
        #region members
        /*############################################################################*/
        /// <summary>first (/vector) point in the calculation of distance</summary>
        protected T m_a;
        /// <summary>second (/vector) point in the calculation of distance</summary>
        protected T m_b;
        #endregion
        #region methods
        /*############################################################################*/
        /// <summary>calculate the distance between {a, b}</summary>
        public abstract double distance();
        /// <summary>
        /// Subclasses decide which method numbers they accept and what happens for any other value.
        /// The base class keeps no list of valid numbers and does not check them. Either overload
        /// reads m_a and m_b, which stay at default(T) when the parameterless constructor is used.
        /// </summary>
        public abstract double distance(int method);
        #endregion
        #region constructors
        /*############################################################################*/
        public Distance() { }
        /// <summary>initialize data-membersfor different data-types</summary>
        /// <param name="a">point a to compare</param>
        /// <param name="b">point b to compare</param>
        public Distance(T a, T b) { m_a = a; m_b = b; }
        #endregion
    }
}
