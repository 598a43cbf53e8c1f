/*
 * Bridges named parameter dictionaries and XML: SerializeSetup turns each entry of GetParameters
 * into a Parameter element, and DeSerialize collects those elements back into a dictionary for
 * SetParameters before reading the range bounds. Subclasses supply only the two dictionary
 * methods, whose keys must match.
 */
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
            Dictionary<string, double> parameters = GetParameters();

            // One element per parameter, in the order the dictionary enumerates them.
            XElement[] arr = new XElement[parameters.Count];

            int idx = 0;

            foreach (var pair in parameters)
            {
                XElement element = new XElement("Parameter");
				element.SetAttributeValue("Name", pair.Key);
				double value = pair.Value;
                // Invariant formatting keeps a period as decimal separator whatever the machine
                // culture, e.g. a Parameter element named "Mean" holding 1.5.
                element.SetValue(value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                arr[idx] = element;
                idx++;
            }

            return arr;
        }

        public override void DeSerialize(XElement doc)
        {
            // The type check runs before any parameter is read.
            CheckDocumentIsOfThisType(doc);

            // Every Parameter element is read back under its Name; SetParameters picks the ones it needs.
            Dictionary<string, double> parameters = new Dictionary<string, double>();
            foreach (XElement element in doc.Elements("Parameter"))
            {
                double value;
                // A missing Name or unparsable value aborts the whole read; NumberStyles.Any also
                // accepts thousands separators, so "1,000" reads as 1000.
                if (null == element.Attribute("Name") || !double.TryParse(element.Value, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out value))
                {
                    throw new System.ArgumentException("Invalid parameter in XML document passed to StandardParametricFunction::DeSerialize.");
                }
                // Duplicate names keep the last value.
                parameters[element.Attribute("Name").Value] = value;
            }
            SetParameters(parameters);

            // Bounds are parsed after SetParameters, so a failing parameter set leaves them
            // untouched.
            TryParseXMin(doc);
            TryParseXMax(doc);
        }

        #endregion Support functions for serialization
    }
}
