using System;
using System.Xml.Linq;
using System.Globalization;

namespace DortaTo
{
    /// <summary>
    /// Base of every node in an expression tree. Each node owns an optional input filter and its
    /// own limits; subclasses supply the setup XML and the evaluation.
    /// </summary>
    public abstract class MathFunction
    {

        // Serialization.
        // XML format:
        // <FunctionDescription Type="Name()">
        // <Setup specific to this type of function../>
        // <Limit Name="XMin" Value="value"/>
        // <Limit Name="XMax" Value="value"/>
        // </FunctionDescription>

        /* Returns any information specific to a particular type of function. */
        protected abstract XElement[] SerializeSetup();

        // Limits, and helper functions for determining xMin and xMax based on function limits.
        protected double m_xMin;
        /// <summary>
        /// Defaults are negative and positive infinity, so an unset limit never narrows the range.
        /// </summary>
        protected double m_xMax;

        // A filter to be applied to incoming X values.
        protected MathFunction m_inputFilter;

        /* This constructor sets m_xMin to negative infinity and m_xMax to 
         * positive infinity. This is the most effective way to tell the function
         * to calculate the limits to be as wide as its children. */
        public MathFunction()
        {
            m_xMin = double.NegativeInfinity;
            m_xMax = double.PositiveInfinity;
        }

        /* Allocates an equivalent MathFunction that can be used independent
         * of the first. This allows for thread safety. That is, it allows the
         * user to create many equivalent copies of a MathFunction. */
        public abstract MathFunction Clone();

        /* Returns a string version of the math routine. */
        public abstract override string ToString();

        /* Returns a version of this object's type in string form. This method
         * allows us to serialize/de-serialize functions. */
        public abstract string Name();

        /* Rebuild the functional hierarchy by interpreting the data in the passed 
         * XML document. If the passed document is not of the type expected by the
         * calling function, then an exception will be thrown. */
        public abstract void DeSerialize( XElement A_0 );

        /* The most important function in this entire mess. Calculates the Y value 
        * of the mathematical function when applied to the passed argument. */
        public abstract double GetValueAt(double X);

        /* Serialize this object into an XNode tree so it can be de-serialized on
         * a different node or sometime later. */
        public virtual XElement Serialize()
        {
            // Thread safety.
            NumberFormatInfo             invariantInfo = NumberFormatInfo.InvariantInfo;

            // Element order is setup first, then XMin, then XMax. TryParseXMin and TryParseXMax
            // search by Name, so they do not depend on this order.
            XElement description = new XElement("FunctionDescription");
            description.SetAttributeValue("Type", Name());
            description.Add(SerializeSetup());
            description.Add(GetXMinDescription());
            description.Add(GetXMaxDescription());

            return description;
        }

        protected virtual XElement GetXMinDescription()
        {
            XElement limit = new XElement("Limit");
            limit.SetAttributeValue("Name", "XMin");
            // Written through the xMin property, so operators save the narrowed effective limit
            // rather than the raw field. Invariant formatting keeps the decimal point the same in
            // every culture, and infinities round-trip as text.
            limit.SetValue(this.xMin.ToString(NumberFormatInfo.InvariantInfo));

            return limit;
        }

        protected virtual XElement GetXMaxDescription()
        {
            XElement limit = new XElement("Limit");
            limit.SetAttributeValue("Name", "XMax");
            limit.SetValue(this.xMax.ToString(NumberFormatInfo.InvariantInfo));

            return limit;
        }


        // Helper functions. 
        protected virtual void TryParseXMin(XElement A_0)
        {
            // Thread safety.
            NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;

            // There really should only be two limits, but there might be more.
            var alleged_limits = A_0.Elements("Limit");
            // Elements() returns an empty sequence, never null, so a missing limit reaches the
            // throw at the end instead.
            if (null == alleged_limits) 
            {
                throw new System.ArgumentException("Invalid XML document passed to MathFunction::TryParseXMin.");
            }

            // Check each one to see if its the XMin, if not skip it.
            foreach (var limit in alleged_limits)
            {
                // A Limit element without a Name attribute throws a NullReferenceException here.
                if (limit.Attribute("Name").Value.Equals("XMin"))
                {
                    double temp;
                    // The first XMin whose value parses wins. If every XMin entry is unparsable,
                    // the method throws as if none were present.
                    if (double.TryParse(limit.Value, NumberStyles.Any, invariantInfo, out temp))
                    {
                        m_xMin = temp;
                        return;
                    }
                }
            }

            throw new System.ArgumentException("No XMin limit found in document passed to MathFunction");
        }

        protected virtual void TryParseXMax(XElement A_0)
        {
            // Thread safety.
            NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;

            // There really should only be two limits, but there might be more.
            var alleged_limits = A_0.Elements("Limit");
            if (null == alleged_limits)
            {
                throw new System.ArgumentException("Invalid XML document passed to MathFunction::TryParseXMax.");
            }

            // Check each one to see if its the XMax, if not skip it.
            foreach (var limit in alleged_limits)
            {
                // Behaves like TryParseXMin: it skips unparsable entries, and a Limit element
                // without a Name attribute throws here.
                if (limit.Attribute("Name").Value.Equals("XMax"))
                {
                    double temp;
                    if (double.TryParse(limit.Value, NumberStyles.Any, invariantInfo, out temp))
                    {
                        m_xMax = temp;
                        return;
                    }
                }
            }

            throw new System.ArgumentException("No XMax limit found in document passed to MathFunction");
        }

        /* Applies the input filter to the input X.. */
        protected double GetX(double X) 
        { 
            // Without a filter the raw X is used unchanged; otherwise X passes through the filter
            // tree first.
            if (null == m_inputFilter) 
            {
                return X;
            } 
            else 
            {
                return m_inputFilter.GetValueAt(X);
            }
        }

        protected void CheckDocumentIsOfThisType(XElement A_0)
        {
            var attr = A_0.Attribute("Type");
            // Guards against reading one type's XML into another, for example a Scalar element
            // into an X.
            if ( null == attr || !Name().Equals(attr.Value) )
            {
                throw new System.ArgumentException("Invalid XML document passed to MathFunction::DeSerialize.");
            }
        }

        /* Sets or returns the input to the function or operator. We do not 
         * keep this property as-is because it would be destroyed if we 
         * widened the functional range or limits. */
        public virtual MathFunction InputFilter
        {
            set
            {
                m_inputFilter = value;
            }
            get
            {
                return m_inputFilter;
            }
        }

        public virtual double xMin
        {
            set
            {
                m_xMin = value;
            }
            get
            {
                return m_xMin;
            }
        }

        public virtual double xMax
        {
            set
            {
                m_xMax = value;
            }
            get
            {
                return m_xMax;
            }
        }
    }
}
