using System;

namespace Featurefy
{
    /// <summary>
    /// Base of the features: a named value, divided by its normalizer when read.
    /// </summary>
    [Serializable]
    public abstract class Feature
    {
        private string m_Name;
        private Scope m_Scope;
        /// <summary>raw value, set by the subclass</summary>
        protected double m_Value;
        /// <summary>what Value divides m_Value by, set by the subclass</summary>
        protected double m_Normalizer;

        public Feature(string name, Scope scope)
        {
            m_Name = name;
            m_Scope = scope;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public Scope Scope
        {
            get { return m_Scope; }
        }

        public double Value
        {
            get { return m_Value / m_Normalizer; }
        }
    }
}
