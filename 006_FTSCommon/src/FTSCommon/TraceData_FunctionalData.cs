namespace FTSCommon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using System.Security.Permissions;
    using System.Xml;
    using System.Xml.Serialization;
    using DortaTo;
    using System.Xml.Linq;
    using System.Runtime.InteropServices;



    public partial class TraceData_FunctionalData : TraceData
    {
        /// <summary>
        /// String uniquely identifying the spectrum being displayed.
        /// </summary>
        protected String Name;
        /// <summary>
        /// Comment added by the user
        /// </summary>
        protected String Comment;
        /// <summary>
        /// The function with its data objects
        /// </summary>
        protected IFunction m_data;
        /// <summary>
        /// temporarily displayed function
        /// </summary>
        protected IFunction m_displayedData;

        /// <summary>
        /// (Deep) copy constructor.
        /// </summary>
        /// <param name="func">function to be copied</param>
        public TraceData_FunctionalData(IFunction func)
        {
            // Deep copy: a new Function is built and the units are copied, so the new trace shares
            // no unit objects with func.
            m_data = new Function(func.function);
            // A missing unit stays null on the copy and is not replaced by a default.
            if (null != (Unit)func.InputUnit)
            {
                m_data.InputUnit = func.InputUnit.Copy();
            }
            if (null != (Unit)func.OutputUnit)
            {
                m_data.OutputUnit = func.OutputUnit.Copy();
            }

            Comment = "";
            Name = "";
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public TraceData_FunctionalData()
        {
            Comment = "";
            Name = "";
            m_data = new Function();
            m_displayedData = null;
            CreateDefaultFunction();
        }

        /// <summary>
        /// Builds the trace from a copy, then puts the original function object back, so the trace
        /// ends up holding the caller's instance.
        /// </summary>
        static public TraceData_FunctionalData Create(DortaTo.MathFunction function)
        {
            // deep copy the function
            Function funcOfNewTrace = new Function(function);
            TraceData_FunctionalData trace = new TraceData_FunctionalData(funcOfNewTrace);
            if (null == trace)
            {
                throw new ArgumentException("Failed to create a functional trace from the specified math function.");
            }
            trace.m_data.function = function;

            return trace;
        }

        /// <summary>
        /// Factory function which deserializes the given XML data.
        /// </summary>
        /// <exception cref="System.ArgumentException">Thrown when the spectrum data is unreadable or does not 
        /// contain the propert information.</exception>
        static public TraceData_FunctionalData Create(System.Xml.Linq.XElement element)
        {
            // The default constructor sets up a Gaussian first; DeSerialize then replaces it with
            // the data from the XML.
            TraceData_FunctionalData trace = new TraceData_FunctionalData();
            trace.DeSerialize(element);
            return trace;
        } /* end of Create() */

        /// <summary>
        /// deep copy
        /// </summary>
        /// <returns>new cloned trace</returns>
        public override TraceData Clone()
        {
            // do not call MemberwiseCopy to perform a deep copy explicity
            TraceData_FunctionalData clone = new TraceData_FunctionalData(m_data);
            clone.Name = Name;
            clone.Comment = Comment;
            clone.SetFileName(GetFileName());
            // The copy constructor copies only m_data, so the displayed version has to be cloned
            // on its own.
            IFunction displayed = m_displayedData;
            if ((IFunction)null != displayed)
            {
                // we have to redo the deep copy
                // (C# doc: MemberwiseClone does a shallow copy)
                clone.m_displayedData = displayed.Clone();
            }

            return clone;
        } /* end of Clone() */

        /// <summary>
        /// Descriptive string of the trace
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return m_data.ToString();
        } /* end of ToString() */

        public override void Free()
        {
            Clear();
        } /* end of Free() */

        public override void Clear()
        {
            // Leaves a Function with no math function in it, so IsEmpty reports true afterwards.
            m_data = new Function();
            m_displayedData = null;
        } /* end of Clear() */

        /// <summary>
        /// Checks whether the container currently stores data.
        /// </summary>
        /// <returns>True if there is currently a valid trace stored, false otherwise</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public override bool IsEmpty()
        {
            return null == m_data.function;
        } /* end of IsEmpty() */

        /// <summary>
        /// Name of the trace
        /// </summary>
        /// <returns></returns>
        public override String GetName()
        {
            return Name;
        } /* end of GetName() */

        /// <summary>
        /// Description of the trace
        /// </summary>
        /// <returns></returns>
        public override String GetComment()
        {
            return Comment;
        } /* end of GetComment() */

        /// <summary>
        /// Change the name of the trace
        /// </summary>
        /// <param name="newName">new name</param>
        public override void SetName(String newName)
        {
            Name = newName;
        } /* end of SetName() */

        /// <summary>
        /// Change the description of the trace
        /// </summary>
        /// <param name="newComment">new comment</param>
        public override void SetComment(String newComment)
        {
            Comment = newComment;
        } /* end of SetComment() */

        /// <summary>
        /// Type of the function, e.g. "Gaussian", "Lorentzian", ...
        /// </summary>
        /// <returns>function type</returns>
        public override String TypeDescription
        {
            get
            {
                // Checked in order; a function that is none of these three types is reported as
                // "Function".
                if ((null != m_data.function as Polynomial))
                {
                    return "Polynomial";
                }
                if ((null != m_data.function as Gaussian))
                {
                    return "Gaussian";
                }
                if ((null != m_data.function as Lorentzian))
                {
                    return "Lorentzian";
                }

                return "Function";
            }
        } /* end of TypeDescription */

        /// <summary>
        /// Changes the unit of the spectrum while preserving values
        /// 
        /// This will also change xMin and xMax accordingly.
        /// </summary>
        /// <param name="newUnit">new unit</param>
        public override void ConvertXAxisDataTo(Unit newUnit)
        {
            // special case when the trace is still empty
            if (this.IsEmpty())
            {
                // An empty trace has no values to convert, so only the unit label changes.
                this.ReInterpretXAxisUnit(newUnit);
                return;
            }

            if ((Unit)null == m_data.InputUnit)
            {
                // always "reinterpret" if no valid unit is in the trace
                this.m_data.InputUnit = newUnit;
                this.m_displayedData = null;
                return;
            }

            // Switching back to the stored unit drops the converted copy, so the original function
            // is shown again.
            if (m_data.InputUnit.ToInt() == newUnit.ToInt())
            {
                // nothing to do
                this.m_displayedData = null;
                return;
            }

            // convert m_displayedData = "deep copy of m_data" + conversion
            if (null != m_displayedData)
            {
                // check whether m_displayedData is already what we want
                if (m_displayedData.InputUnit.ToInt() != newUnit.ToInt())
                {
                    // The displayed copy is rebuilt from m_data; the old output unit is applied
                    // after newUnit to keep the earlier display conversion.
                    Unit oldOutUnit = ((Unit)null != m_displayedData.OutputUnit) ? m_displayedData.OutputUnit.Copy() : null;
                    m_displayedData = m_data.Clone();
                    newUnit.ConvertFunctionTo(this.m_displayedData);
                    if ((Unit)null != oldOutUnit)
                    {
                        oldOutUnit.ConvertFunctionTo(m_displayedData);
                    }
                }
            }
            else
            {
                // m_data always stays in its stored unit; only m_displayedData holds the converted
                // form.
                m_displayedData = m_data.Clone();
                newUnit.ConvertFunctionTo(m_displayedData);
            }
        } /* end of ConvertXAxisDataTo() */

        /// <summary>
        /// Changes the unit of the function values while preserving x values
        /// 
        /// This will also change yMin and yMax accordingly.
        /// </summary>
        /// <param name="newUnit">new unit</param>
        public override void ConvertYAxisDataTo(Unit newUnit)
        {
            // special case when the trace is still empty
            if (this.IsEmpty())
            {
                this.ReInterpretYAxisUnit(newUnit);
                return;
            }

            // Works the same way as the x-axis version, but on the output unit.
            if ((Unit)null == m_data.OutputUnit)
            {
                // always "reinterpret" if no valid unit is in the trace
                this.m_data.OutputUnit = newUnit;
                this.m_displayedData = null;
                return;
            }

            if (m_data.OutputUnit.ToInt() == newUnit.ToInt())
            {
                // nothing to do
                this.m_displayedData = null;
                return;
            }

            // convert m_displayedData = "deep copy of m_data" + conversion
            if (null != m_displayedData)
            {
                // check whether m_displayedData is already what we want
                if (m_displayedData.OutputUnit.ToInt() != newUnit.ToInt())
                {
                    // The old input unit is read here and applied before newUnit when the
                    // displayed copy is rebuilt.
                    Unit oldInUnit = m_displayedData.InputUnit.Copy();
                    m_displayedData = m_data.Clone();
                    oldInUnit.ConvertFunctionTo(m_displayedData);
                    newUnit.ConvertFunctionTo(this.m_displayedData);
                }
            }
            else
            {
                m_displayedData = m_data.Clone();
                newUnit.ConvertFunctionTo(m_displayedData);
            }
        } /* end of ConvertYAxisDataTo() */

        /// <summary>
        /// Changes the unit of the x axis without altering the data.
        /// 
        /// The objects of this class do not have statically bound x-axis units and thus behave 
        /// identical to calling ConvertXAxisDataTo(newUnit).
        /// </summary>
        /// <param name="newUnit">new unit</param>
        public override void ReInterpretXAxisUnit(Unit newUnit)
        {
            // Replaces the unit without converting, and drops any converted copy because it no
            // longer matches.
            this.m_data.InputUnit = newUnit;
            this.m_displayedData = null;
        } /* end of ReInterpretXAxisUnit() */

        /// <summary>
        /// Changes the unit of the y axis without altering the data.
        /// 
        /// The objects of this class do not have statically bound y-axis units and thus behave 
        /// identical to calling ConvertYAxisDataTo(newUnit).
        /// </summary>
        /// <param name="newUnit">new unit</param>
        public override void ReInterpretYAxisUnit(Unit newUnit)
        {
            this.m_data.OutputUnit = newUnit;
            // don't set the temporary displayed function to null cause if ReInterpretXAxisUnit(Unit)
            // was called before, the temporary data must be retained.
        } /* end of ReInterpretYAxisUnit() */

        /// <summary>
        /// Retrieves the function object.
        /// It is not a copy, so modifications to it will modify the trace.
        /// </summary>
        /// <returns></returns>
        public virtual DortaTo.MathFunction GetFunction()
        {
            // Fills in any missing part, so the result is never null; a blank trace becomes the
            // default Gaussian.
            if (null == m_data)
            {
                m_data = new Function();
            }
            if (null == m_data.function)
            {
                CreateDefaultFunction();
            }
            return m_data.function;
        } /* end of GetFunction() */

        public virtual DortaTo.MathFunction GetDisplayedFunction()
        {
            IFunction displayed = m_displayedData;
            if ((IFunction)null != displayed)
            {
                return displayed.function;
            }
            // With no converted copy, the stored function is returned, building a default one if
            // needed.
            return GetFunction();
        } /* end of GetDisplayedFunction() */

        /// <summary>
        /// Sets a new function.  The xMin and xMax are assumed as having already been set.
        /// </summary>
        /// <param name="function">Parametric function to use.</param>
        public void SetFunction(MathFunction function)
        {
            if (null == m_data)
            {
                m_data = new Function();
            }
            // Any converted copy is dropped because it was built from the old function.
            m_data.function = function;
            m_displayedData = null;
        } /* end of SetFunction() */

        /// <summary>
        /// Retrieves the function's value at the specified x value in the function's uint system.
        /// </summary>
        /// <param name="X">x value in the unit reflected by GetXAxisUnit().</param>
        /// <returns>
        /// Value of function at the given X value
        /// </returns>
        public override double GetValueAtX(double X)
        {
            IFunction displayed;
            IFunction data = m_data;
            // Gives 0.0 when there is no function and never throws for an empty trace.
            if ((IFunction)null != data && null != data.function)
            {
                displayed = m_displayedData;
                if ((IFunction)null != displayed)
                {
                    return displayed.function.GetValueAt(X);
                }
                data = m_data;
                return data.function.GetValueAt(X);
            }
            return 0.0;
        } /* end of GetValueAtX() */

        /// <summary>
        /// no cached values available, thus always returns 0
        /// </summary>
        /// <param name="X"></param>
        /// <returns></returns>
        public override double GetValueAtIndex(double X)
        {
            return 0.0;
        } /* end of GetValueAtIndex() */

        /// <summary>
        /// no cached values available, thus always returns 0
        /// </summary>
        /// <param name="X"></param>
        /// <returns></returns>
        public override double GetIndexAtX(double X)
        {
            return 0.0;
        } /* end of GetIndexAtX() */

        /// <summary>
        /// Retrieves the x-axis unit of the function.
        /// </summary>
        /// <returns></returns>
        public override Unit GetXAxisUnit()
        {
            IFunction displayed = m_displayedData;
            if ((IFunction)null != displayed)
            {
                return displayed.InputUnit;
            }
            return m_data.InputUnit;
        } /* end of XAxisUnit() */

        /// <summary>
        /// Retrieves the yAxisUnit of the function.
        /// </summary>
        /// <returns></returns>
        public override Unit GetYAxisUnit()
        {
            IFunction displayed = m_displayedData;
            if ((IFunction)null != displayed)
            {
                return displayed.OutputUnit;
            }
            return m_data.OutputUnit;
        } /* end of YAxisUnit() */

        /// <summary>
        /// Minimum x value over which the function is valid
        /// </summary>
        public override double XMin()
        {
            // An empty trace reports 0.0 for its range.
            if (null == m_data.function)
            {
                return 0.0;
            }
            IFunction displayed = m_displayedData;
            if ((IFunction)null != displayed)
            {
                return displayed.function.xMin;
            }
            return m_data.function.xMin;
        } /* end of XMin() */

        /// <summary>
        /// Maximum x value over which the function is valid
        /// </summary>
        public override double XMax()
        {
            if (null == m_data.function)
            {
                return 0.0;
            }
            IFunction displayed = m_displayedData;
            if ((IFunction)null != displayed)
            {
                return displayed.function.xMax;
            }
            return m_data.function.xMax;
        } /* end of XMax() */

        /// <summary>
        /// Obtains the parameters associated with a parametric function.
        /// </summary>
        /// <returns>
        /// A dictionary of parameter name and value pairings.
        /// If the function is not a parametric function, null is returned.
        /// If the function is a parametric function and it has no parameters, an empty
        /// dictionary is returned.
        /// </returns>
        public virtual Dictionary<string, double> GetParameters()
        {
            // Functions that are not parametric give null, which is not the same as an empty
            // dictionary.
            DortaTo.StandardParametricFunction parametric = m_data.function as DortaTo.StandardParametricFunction;
            if (null != parametric)
            {
                return parametric.GetParameters();
            }
            return null;
        } /* end of GetParameters() */

        /// <summary>
        /// Sets the minimum x value over which the function is valid
        /// </summary>
        /// <param name="xMin">minimum x value</param>
        public virtual void SetXMin(double xMin)
        {
            // Setting a limit on an empty trace first creates the default Gaussian, so the trace
            // is no longer empty.
            if (null == m_data.function)
            {
                this.CreateDefaultFunction();
            }
            m_data.function.xMin = xMin;
        } /* end of SetXMin() */

        /// <summary>
        /// Sets the maximum x value over which the function is valid
        /// </summary>
        /// <param name="xMax">maximum x value</param>
        public virtual void SetXMax(double xMax)
        {
            if (null == m_data.function)
            {
                this.CreateDefaultFunction();
            }
            m_data.function.xMax = xMax;
        } /* end of SetXMax() */

        /// <summary>
        /// Converts function into an XML element for persistence
        /// </summary>
        /// <exception cref="System.NullReferenceException">Thrown if no function is available to serialize</exception>
        public virtual XElement Serialize()
        {
            // This throws when no function is set, as documented above, before any unit element is
            // written.
            XElement functionElement = m_data.function.Serialize();

            // A missing unit is saved as "no unit", and m_data is also changed to hold it.
            if (null == (Unit)m_data.InputUnit)
            {
                m_data.InputUnit = new Unit_No_Unit();
            }
            XElement inputUnitElement = new XElement("Unit");
            inputUnitElement.SetAttributeValue("Name", "Input");
            inputUnitElement.SetAttributeValue("Value", m_data.InputUnit.ToString());
            functionElement.Add(inputUnitElement);

            if (null == m_data.OutputUnit)
            {
                m_data.OutputUnit = new Unit_No_Unit();
            }
            XElement outputUnitElement = new XElement("Unit");
            outputUnitElement.SetAttributeValue("Name", "Output");
            outputUnitElement.SetAttributeValue("Value", m_data.OutputUnit.ToString());
            functionElement.Add(outputUnitElement);

            XElement nameElement = new XElement("FunctionName");
            nameElement.Value = Name;
            functionElement.Add(nameElement);
            XElement commentElement = new XElement("FunctionComment");
            commentElement.Value = Comment;
            functionElement.Add(commentElement);
            // Structure: ThorlabsFunction > function element > Unit(Input), Unit(Output),
            // FunctionName, FunctionComment.
            XElement root = new XElement("ThorlabsFunction");
            root.Add(functionElement);
            return root;
        } /* end of Serialize() */

        /// <summary>
        /// Write the functional trace to a file.  The only supported format at the moment is XML.
        /// </summary>
        /// <param name="fileName">Name of the file to save the trace to.</param>
        /// <param name="format">Format of the file to use.</param>
        /// <exception cref="System.ArgumentException">Thrown if the format requested is not XML.</exception>
        public override void SaveToFile(string fileName, SPECTRUM_FILE_FORMAT format)
        {
            // Only XML is supported; any other format throws before a file is written.
            if (SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_XML != format)
            {
                throw new ArgumentException("Failed to write functional trace to file. A functional trace can only be written to an XML file.");
            }
            Serialize().Save(fileName);
        } /* end of SaveToFile() */

        /// <summary>
        /// Since 20 April 2012 the default function is a gaussian.
        /// </summary>
        protected virtual void CreateDefaultFunction()
        {
            m_data.function = new DortaTo.Gaussian();
        }

    } /* end of class TraceData_FunctionalData */
} /* namespace FTSCommon */
