using System.Collections.Generic;
using System.Xml.Linq;

namespace DortaTo
{
    /// <summary>
    /// StandardParametricFunction
    ///
    /// This class implements the IParametricFunction interface, and adds appropriate serialization code to
    /// the MathFunction base class.
    /// </summary>
    public abstract class StandardParametricFunction : MathFunction, IParametricFunction
    {
        #region Interface member implementations

        public abstract Dictionary<string, double> GetParameters();
        public abstract void SetParameters(Dictionary<string, double> parameters);

        #endregion Interface member implementations.

        #region Support functions for serialization
        protected override XElement[] SerializeSetup()
        {
            // One Parameter element is written per dictionary entry, named by its key. DeSerialize
            // implementations look values up by these names.
            Dictionary<string, double> parameters = GetParameters();

            XElement[] arr = new XElement[parameters.Count];

            int idx = 0;

            foreach (var pair in parameters)
            {
                XElement element = new XElement("Parameter");
				element.SetAttributeValue("Name", pair.Key);
				double value = pair.Value;
                // The invariant culture keeps the decimal separator as '.', so files read back the
                // same under any locale.
                element.SetValue(value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                arr[idx] = element;
                idx++;
            }

            return arr;
        }

        #endregion Support functions for serialization
    }
}
