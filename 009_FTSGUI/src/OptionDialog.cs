using System;
using System.Globalization;
using System.Xml.Linq;

namespace FTSGUI
{
    /// <summary>
    /// An abstract class for any dialog that requires user input. 
    /// </summary>
    abstract class OptionDialog : System.Windows.Forms.Form
    {
        #region Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public OptionDialog() : base()
        {
            // Do nothing.
        }

        /// <summary>
        /// Attempts to extract an int element from an existing XML element.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="elementName"></param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool TryGetInt32Element(XElement config, string elementName, ref int elementValue)
        {
            // A missing element returns false and leaves elementValue untouched, while a present
            // but malformed value throws FormatException.
            XElement element = config.Element(elementName);
            if (null != element)
            {
                elementValue = Int32.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Attempts to extract a UInt16 elements from an existing XML element.
        /// </summary>
        /// <param name="config">
        /// The XElement from which the search of the child element is donw.
        /// </param>
        /// <param name="elementName">
        /// The name of the child element.
        /// </param>
        /// <returns>
        /// True if search is succesful, false otherwise.
        /// </returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool TryGetUInt16Element(XElement config, string elementName, ref UInt16 elementValue)
        {
            XElement element = config.Element(elementName);
            if (null != element)
            {
                // Values outside 0 to 65535 throw OverflowException rather than being clamped.
                elementValue = UInt16.Parse(element.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Retrieves the configuration of the dialog as an XML element.
        /// </summary>
        public abstract XElement Configuration
        {
            // The getter and setter exchange the whole dialog state, so GetUserInput in the
            // controllers can save and restore it by controller type.
            get;
            set;
        }

        /// <summary>
        /// Transfers values of actual GUI controls into internal storage. 
        /// </summary>
        /// <remarks>
        /// Call this function when you need access to some value stored on the GUI. 
        /// </remarks>
        protected abstract void ExtractValuesFromDialog();
        /// <summary>
        /// Transfers values of from internal storage to the actual GUI controls. 
        /// </summary>
        /// <remarks>
        /// Call this function to update the GUI with all the values that have been previously specified. 
        /// </remarks>
        protected abstract void UpdateValuesInDialog();

        #endregion Methods
    }
}
