using System;
using System.Linq;
using System.Xml.Linq;

namespace FTSCommon
{
    public partial class TraceData_FunctionalData
    {
        /// <summary>
        /// Reads a function trace written by Serialize: the root element holding the function
        /// element (or the function element itself) with its input and output units, name and
        /// comment.
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the XML holds no function or an unknown unit.</exception>
        public virtual void DeSerialize(XElement element)
        {
            XElement functionElement = (null != element.Attribute("Type")) ? element : element.Elements().FirstOrDefault();
            m_data.function = new DortaTo.MathFunctionFactory().DeSerialize(functionElement);
            foreach (XElement unitElement in functionElement.Elements("Unit"))
            {
                Unit unit = Unit.Create((string)unitElement.Attribute("Value"));
                if ("Input" == (string)unitElement.Attribute("Name"))
                {
                    m_data.InputUnit = unit;
                }
                else if ("Output" == (string)unitElement.Attribute("Name"))
                {
                    m_data.OutputUnit = unit;
                }
            }
            Name = (string)functionElement.Element("FunctionName") ?? "";
            Comment = (string)functionElement.Element("FunctionComment") ?? "";
            m_displayedData = null;
        }

        /// <summary>
        /// Writes the trace like SaveToFile and reports the outcome through FileWriteProgress.
        /// </summary>
        public override unsafe void SaveToFile_Async(string fileName, SPECTRUM_FILE_FORMAT format, uint identifier, bool* fCancel, void* data)
        {
            int status = (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_SUCCESS;
            try
            {
                SaveToFile(fileName, format);
            }
            catch (Exception)
            {
                status = (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_FILE_READ_ERROR;
            }
            if (null != FileWriteProgress)
            {
                FileWriteProgress(identifier, status, 100.0, data, null);
            }
        }

        /// <summary>
        /// Samples the displayed function on the x axis of xTemplate; the result has the
        /// template's x values and x unit and the function's y unit.
        /// </summary>
        public virtual ISpectrum GenerateSpectrum(ISpectrum xTemplate)
        {
            ISpectrum spectrum = xTemplate.Clone();
            for (uint i = 0; i < spectrum.Length; i++)
            {
                spectrum[i] = (float)GetValueAtX(spectrum.GetXAtIndex(i));
            }
            spectrum.yAxisUnit = (uint)GetYAxisUnit().ToInt();
            spectrum.Name = GetName();
            spectrum.Comment = GetComment();
            spectrum.UpdateYLimits();
            return spectrum;
        }

        /// <summary>
        /// Samples the displayed function at length points evenly spread from XMin to XMax.
        /// </summary>
        public virtual ISpectrum GenerateSpectrum(uint length)
        {
            FTSpectrum spectrum = new FTSpectrum(length, false, false);
            spectrum.XMin = XMin();
            spectrum.XMax = XMax();
            spectrum.xAxisUnit = (uint)GetXAxisUnit().ToInt();
            return GenerateSpectrum(spectrum);
        }
    }
}
