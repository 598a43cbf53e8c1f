/*
 * Rebuilds a MathFunction tree from XML written by MathFunction.Serialize. DeSerialize reads the
 * Type attribute and asks GetFunctionWithName for a new instance whose Name() equals it. It then
 * hands the same element to that instance's own DeSerialize, which fills in its setup and limits.
 * Unary_MathOperator calls back into a new factory for its nested FunctionDescription, so a whole
 * tree is rebuilt through this recursion.
 */
using System;
using System.Xml.Linq;

namespace DortaTo
{
    public class MathFunctionFactory
    {
       
        public MathFunctionFactory() {}

        /* Pass XML element created with MathFunction::Serialize(). */
        public MathFunction DeSerialize(XElement A_0)
        {
            if (null == A_0)
            {
                throw new ArgumentNullException("Null input passed to MathFunctionFactory::DeSerialize."); 
            }

            MathFunction f;
            var attr = A_0.Attribute("Type");
            // A missing Type attribute means the element is not a MathFunction serialization;
            // checking it here keeps a null string away from the lookup below.
            if (null == attr)
            {
                throw new ArgumentException("Argument passed to MathFunctionFactory::DeSerialize was not a serialization of a MathFunction."); 
            }

            // The lookup returns a bare instance; its own DeSerialize then fills it from the same
            // element.
            f = GetFunctionWithName(attr.Value); 
            f.DeSerialize(A_0);

            return f;
        }

        /// <summary>
        /// Builds each known type in turn with placeholder arguments, such as null inputs or
        /// Scalar(1), and returns the first whose Name() matches exactly under an ordinal,
        /// case-sensitive comparison. The match is on Name(), not the class name: X reports
        /// "Input". Any unmatched name throws ArgumentException.
        /// </summary>
        private MathFunction GetFunctionWithName(string name)
        {
            MathFunction temp = new Gaussian();
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Lorentzian();
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Polynomial();
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Scalar(1);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new X();
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Sqrt(null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Log10(null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new LogX(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Ln(null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Pow10(null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Exp(null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Addition(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Subtraction(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Multiplication(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Division(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new PowerOf(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Min(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            temp = new Max(null, null);
            if (name.Equals(temp.Name()))
                return temp;

            throw new ArgumentException("No MathFunction with name: " + name + " could be found by MathFunctionFactory.");
        }
    }

}
