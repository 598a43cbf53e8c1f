/*
 * Describes how a trace is recomputed when a new spectrum arrives, as a tree of option objects
 * that are turned into TraceMath operators on demand. The abstract base lazily holds an
 * RTTraceMathFactory. Unary, binary and scalar subclasses add input slots as Update_Argument
 * objects. Their GenerateOperator asks the factory for the kind named by GetMathEnum, then binds
 * each argument (slot 0, slot 1, and slot 2 for the output), using the updated spectrum for a
 * missing input, and finally copies parameters such as order, x range or scalar. Static Create
 * methods map a TraceCalculationOption to a concrete class; Write yields a copy of the incoming
 * spectrum and Fix yields no operator. DependsOn, OnRemovedTraceIndex and RearrangeTraceIndices
 * keep index-based arguments in step when traces are removed or reordered.
 */
using System;
using System.Runtime.CompilerServices;

using FTSCommon;
using FTSTraceMath;

namespace FTSTraceUpdate
{
    /// <summary>
    /// Root of every update option. Here option names the kind, ToString_Compact gives a short
    /// label, and ToString_Operation gives a full sentence.
    /// </summary>
    public abstract class TraceRealTimeUpdateOption : IRealTimeOption
    {
        public     abstract      TraceCalculationOption      option                  { get; }


        /// <summary>
        /// Set through SetTraceMathFactory or created on first use by GetFactory, so subclasses
        /// never need to set it up themselves.
        /// </summary>
        private  RTTraceMathFactory  m_factory;
        private  TraceData_ArrayData  m_outputTrace;

        //      Constructor and references:
        public                                                 TraceRealTimeUpdateOption()     { m_outputTrace = null; m_factory = null; }

        //      Operator Type:
        public     abstract    String                          ToString_Compact                ();
        public     abstract    String                          ToString_Operation              ();


        //      Factory:
        public                                 virtual void    SetTraceMathFactory             (RTTraceMathFactory factory) { m_factory = factory; }
        /// <summary>
        /// Builds a default factory only when none was injected, and keeps it for all later calls.
        /// </summary>
        protected                      RTTraceMathFactory      GetFactory                      ()    {
            if(null == m_factory)
                m_factory = new RTTraceMathFactory();
            return m_factory;
        }

        //      Argument Analysis:
        public                 abstract bool                   DependsOn                       (UInt16 traceIndex);
        public                 abstract void                   OnRemovedTraceIndex             (UInt16 indexToRemove);
        public                 abstract void                   RearrangeTraceIndices           (UInt16[] lookUpTableOfIndices);

        //      Directly Updated Traces:
        public                                 virtual bool    IsDirectlyUpdated               ()  { return false; }
        public                                 virtual void    SetOutputTrace                  (TraceData_ArrayData trace)    { m_outputTrace = trace; }

        //      Composition Logic:
        public abstract TraceMath GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output);

        //      Operators:
        [SpecialName]
        public int op_Equality(ref TraceCalculationOption otherOption) {
            // Returns 1 when this option's kind equals otherOption and 0 otherwise, as an int
            // rather than a bool. The inequality below returns exactly the opposite value.
            return option == otherOption ? 1 : 0;
        }
        [SpecialName]
        public int op_Inequality(ref TraceCalculationOption otherOption) {
            return option == otherOption ? 0 : 1;
        }
    }
    

    /// <summary>
    /// Option with a single input held in Argument. A null Argument means the operator reads the
    /// incoming spectrum itself.
    /// </summary>
    public abstract class   TraceRealTimeUpdateOption_Unary :  TraceRealTimeUpdateOption,   ITraceMath_UnaryOperator
    {
        public Update_Argument  Argument;

        /// <summary>
        /// Chooses which RT_MATH_OPTION the factory builds in GenerateOperator.
        /// </summary>
        protected       abstract    RT_MATH_OPTION      GetMathEnum             ();


        public                      TraceRealTimeUpdateOption_Unary()   { }
        /// <summary>
        /// Maps the envelope, the two derivative and the three fit kinds to new instances. Every
        /// other value throws ArgumentException, including copy and negate, which have classes
        /// below.
        /// </summary>
        public static   TraceRealTimeUpdateOption_Unary     Create   (TraceCalculationOption option) {

            switch(option) {

            case    TraceCalculationOption.TRACE_OPTION_ENVELOPE:               return new TraceUpdate_Envelope();

            case    TraceCalculationOption.TRACE_OPTION_FD_DERIVATIVE:          return new TraceUpdate_Derivative_FiniteDifference();
            case    TraceCalculationOption.TRACE_OPTION_SG_DERIVATIVE:          return new TraceUpdate_Derivative_SavitskyGolay();

            case    TraceCalculationOption.TRACE_OPTION_FIT_GAUSSIAN:           return new TraceUpdate_Fit_Gaussian();
            case    TraceCalculationOption.TRACE_OPTION_FIT_LORENTZIAN:         return new TraceUpdate_Fit_Lorentzian();
            case    TraceCalculationOption.TRACE_OPTION_FIT_POLYNOMIAL:         return new TraceUpdate_Fit_Polynomial();

            default:
                throw new ArgumentException("Cannot set Trace to Average by calling Trace::SetOption_Binary. ");

            }
        }
        
        public override TraceMath   GenerateOperator    (TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output)   {
            // A factory with no operator for this kind returns null, which is reported as
            // ArgumentOutOfRangeException with the enum's numeric value ({0:D}).
            TraceMath newOperator = GetFactory().Generate(GetMathEnum());
            if(null == newOperator)
                throw new ArgumentOutOfRangeException("m_factory->Generate(GetMathEnum()) returned nullptr in TraceRealTimeUpdateOption_Unary::GenerateOperator for type: " + String.Format("{0:D}", GetMathEnum()) + ".");

            // Slot 0 receives the input argument; without one, the operator is fed the updated
            // spectrum directly.
            if(  null != Argument       )        Argument.SetOperatorArgument(newOperator, traces, updatedSpectrum, 0);
            else                                 newOperator.SetInputTrace(updatedSpectrum);

            // Slot 2 binds the output. When output is null, the operator is returned with no
            // output bound.
            if(  null != output   )              output.SetOperatorArgument(newOperator, traces, updatedSpectrum, 2);

            return newOperator;
        }

        public override bool   DependsOn        (UInt16 traceIndex)      {
            // Directly updated means the argument is missing or reports itself as directly
            // updated, and in that case no trace index counts as a dependency.
            if(IsDirectlyUpdated())
                return false;
            if(null == Argument)
                return false;
            return Argument.DependsOn(traceIndex);
        }
        public override bool   IsDirectlyUpdated        ()      {
            // True when there is no argument, or when the argument reports itself as directly
            // updated.
            return (null == Argument || Argument.IsDirectlyUpdated());
        }
        public override void   OnRemovedTraceIndex      (UInt16 indexToRemove)  {
            // Index bookkeeping applies only to options whose input really refers to other traces.
            if( IsDirectlyUpdated() == false &&  null != Argument)
                Argument.OnRemovedTraceIndex(indexToRemove);
        }
        public override void   RearrangeTraceIndices    (UInt16[] lookUpTableOfIndices) {
            if( IsDirectlyUpdated() == false &&  null != Argument)
                Argument.RearrangeTraceIndices(lookUpTableOfIndices);
        }

        //      Setters:
        public virtual      void    SetInputTrace   (ISpectrum data)    {
            // Of the input setters, only the index overload and the nested-option overload build
            // an argument; the spectrum, TraceData and operator overloads throw.
            throw new NotImplementedException("TraceRealTimeUpdateOption_Unary::SetInputTrace");
        }
        public virtual      void    SetInputTrace   (TraceData trace)    {
            throw new NotImplementedException("TraceRealTimeUpdateOption_Unary::SetInputTrace");
        }
        public virtual      void    SetInputTrace   (TraceCollection traces, UInt16 inputIndex) {
            // The collection is not used here; only the index is kept, and the traces are passed
            // in again when GenerateOperator runs.
            Argument = new Update_Argument_Index(inputIndex);
        }
        public virtual      void    SetInputTrace   (ITraceMath_UnaryOperator unaryOperator)   {
            throw new NotImplementedException("TraceRealTimeUpdateOption_Unary::SetInputTrace(_In_ FTSTraceMath::ITraceMath_UnaryOperator^ ) ");
        }
        public virtual      void    SetInputTrace   (TraceRealTimeUpdateOption_Unary updateOption)  {
            // Nests another option as the input, so options form a tree whose leaves are indices,
            // arrays or the incoming spectrum.
            Argument = new Update_Argument_Option(updateOption);
        }
    }

    /// <summary>
    /// Adds a second input, Argument2, to the unary base. The inherited Argument serves as the
    /// first input and is also exposed as Argument1.
    /// </summary>
    public abstract class   TraceRealTimeUpdateOption_Binary :  TraceRealTimeUpdateOption_Unary,     ITraceMath_BinaryOperator
    {
        public Update_Argument  Argument2;

        /// <summary>
        /// new hides the unary Create. The arithmetic, transmission and absorbance kinds map to
        /// instances, and any other value throws ArgumentException.
        /// </summary>
        public    static  new TraceRealTimeUpdateOption_Binary   Create      (TraceCalculationOption option) {

            switch(option) {
            case    TraceCalculationOption.TRACE_OPTION_SUBTRACT:       return new TraceUpdate_Subtraction();
            case    TraceCalculationOption.TRACE_OPTION_ADD:            return new TraceUpdate_Addition();
            case    TraceCalculationOption.TRACE_OPTION_DIVIDE:         return new TraceUpdate_Division();
            case    TraceCalculationOption.TRACE_OPTION_MULTIPLY:       return new TraceUpdate_Multiplication();
            case    TraceCalculationOption.TRACE_OPTION_TRANSMISSION:   return new TraceUpdate_Transmission();
            case    TraceCalculationOption.TRACE_OPTION_ABSORBANCE:     return new TraceUpdate_Absorbance();
            default:
                throw new ArgumentException("Cannot set Trace to Average by calling Trace::SetOption_Binary. ");

            }

        }


        /// <summary>
        /// Alias of the inherited Argument, so binary callers can name the inputs 1 and 2 while
        /// slot 0 wiring keeps using Argument.
        /// </summary>
        public     Update_Argument     Argument1  {
            get               { return Argument;}
            set               {   Argument = value;    }
        }

        public override TraceMath   GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output)   {
            // The as cast turns a factory result of the wrong type into null, so it is reported
            // the same way as a missing operator.
            TraceMath_BinaryOperator pNewOperator = GetFactory().Generate(GetMathEnum()) as TraceMath_BinaryOperator;
            if(null == pNewOperator)
                throw new ArgumentOutOfRangeException("m_factory->Generate(GetMathEnum()) returned nullptr in TraceRealTimeUpdateOption_Binary::GenerateOperator for type: " + String.Format("{0:D}", GetMathEnum()) + ".");

            // Each missing argument falls back to the updated spectrum. With both arguments null,
            // the operator combines the spectrum with itself.
            if(  null != Argument       )        Argument.SetOperatorArgument(pNewOperator, traces, updatedSpectrum, 0);
            else                                 pNewOperator.SetInputTrace(updatedSpectrum);
            // Slot 1 is the second operand, bound the same way as slot 0.
            if(  null != Argument2   )           Argument2.SetOperatorArgument(pNewOperator, traces, updatedSpectrum, 1);
            else                                 pNewOperator.SetInputTrace2(updatedSpectrum);

            if(  null != output   )              output.SetOperatorArgument(pNewOperator, traces, updatedSpectrum, 2);
            return pNewOperator;
        }

        public override bool   DependsOn        (UInt16 traceIndex)      {
            // IsDirectlyUpdated is true whenever either argument is null, so the final line only
            // runs with both arguments set.
            if(IsDirectlyUpdated())
                return false;
            if(null == Argument  &&  null == Argument2)
                return false;
            // A reference to the index from either input makes the whole option depend on it.
            return Argument.DependsOn(traceIndex) || Argument2.DependsOn(traceIndex);
        }
        public override bool   IsDirectlyUpdated        ()      {
            // One missing or directly updated input is enough. For example, Argument set to index
            // 3 with Argument2 null gives true here, so DependsOn(3) returns false.
            return (null == Argument || null == Argument2 || Argument.IsDirectlyUpdated() || Argument2.IsDirectlyUpdated());
        }
        public override void   OnRemovedTraceIndex      (UInt16 indexToRemove)  {
            // When the option is not directly updated, both arguments are non-null, so both
            // receive the removal notice.
            if(false == IsDirectlyUpdated()) {
                if(null != Argument)
                    Argument.OnRemovedTraceIndex(indexToRemove);
                if(null != Argument2)
                    Argument2.OnRemovedTraceIndex(indexToRemove);
            }
        }
        public override void   RearrangeTraceIndices    (UInt16[] lookUpTableOfIndices) {
            if(false == IsDirectlyUpdated()) {
                if(null != Argument)
                    Argument.RearrangeTraceIndices(lookUpTableOfIndices);
                if(null != Argument2)
                    Argument2.RearrangeTraceIndices(lookUpTableOfIndices);
            }
        }

        //      Setters:
        public virtual      void    SetInputTrace2   (ISpectrum data)    {
            throw new NotImplementedException("TraceRealTimeUpdateOption_Binary::SetInputTrace2");
        }
        public virtual      void    SetInputTrace2   (TraceData trace)    {
            // The as cast gives null when trace is not TraceData_ArrayData, and that null is
            // passed on to Update_Argument_Array as is.
            Argument2 = new Update_Argument_Array(trace as TraceData_ArrayData);
        }
        public virtual      void    SetInputTrace2   (TraceCollection traces, UInt16 inputIndex) {
            Argument2 = new Update_Argument_Index(inputIndex);
        }
        public virtual      void    SetInputTrace2   (ITraceMath_UnaryOperator unaryOperator)   {
            throw new NotImplementedException("TraceRealTimeUpdateOption_Binary::SetInputTrace2(_In_ FTSTraceMath::ITraceMath_UnaryOperator^ ) ");
        }
        public virtual      void    SetInputTrace2   (TraceRealTimeUpdateOption_Unary updateOption)  {
            Argument2 = new Update_Argument_Option(updateOption);
        }
    }

    
    /// <summary>
    /// Unary option that also carries a float operand and a reversed flag, both copied onto the
    /// generated TraceMath_ScalarOperator.
    /// </summary>
    public abstract class    TraceRealTimeUpdateOption_Scalar : TraceRealTimeUpdateOption_Unary, ITraceMath_ScalarOperator
    {
	    protected float m_scalar;
	    /// <summary>
	    /// Sets the operand order in both labels and in the operator. With m_scalar 2 and no
	    /// Argument, true puts the formatted scalar, the symbol and "Spectrum" in that order, and
	    /// false reverses it; {0:F} uses the current culture's decimal digits.
	    /// </summary>
	    protected bool        m_reversed;


        /// <summary>
        /// Hides the unary Create; only the four scalar arithmetic kinds are accepted.
        /// </summary>
        public static new TraceRealTimeUpdateOption_Scalar   Create      (TraceCalculationOption option) {
	        switch(option)  {
	        case   TraceCalculationOption.TRACE_OPTION_SCALAR_ADD:
                return new TraceUpdate_Scalar_Addition();
	        case   TraceCalculationOption.TRACE_OPTION_SCALAR_SUBTRACT:
                return new TraceUpdate_Scalar_Subtraction();
	        case   TraceCalculationOption.TRACE_OPTION_SCALAR_DIVIDE:
                return new TraceUpdate_Scalar_Division();
	        case   TraceCalculationOption.TRACE_OPTION_SCALAR_MULTIPLY:
                return new TraceUpdate_Scalar_Multiplication();
	        default:
                throw new ArgumentException("Illegal option passed to TraceRealTimeUpdateOption_Scalar::Create. ");
	        }
        }

	    //      Setters:
        public virtual   float scalar
        {
	        // Write-only; the value is read back only by the label methods and by
	        // GenerateOperator.
	        set   { m_scalar = value;  }
        }
        public virtual   bool reversed
        {
	        set {   m_reversed = value;   }
        }

        //      Operator Type:
	    public override     String  ToString_Compact()  {
		    // A null Argument is labelled "Spectrum" because the operator then reads the incoming
		    // spectrum.
		    if(m_reversed)
                return String.Format("{0:F}{1:S}{2:S}", m_scalar, GetOperator(), (null != Argument ? Argument.ToString_Compact() : "Spectrum"));
		    else
                return String.Format("{0:S}{1:S}{2:F}", (null != Argument ? Argument.ToString_Compact() : "Spectrum"), GetOperator(), m_scalar);
            
	    }
	    public override     String  ToString_Operation()    {
            if(m_reversed)
                return String.Format("This trace is calculated as {0:F} {1:S} {2:S}", m_scalar, GetOperator(), (null != Argument ? Argument.ToString_Compact() : "Spectrum"));
            else
                return  String.Format("This trace is calculated as {0:S} {1:S} {2:F}", (null != Argument ? Argument.ToString_Compact() : "Spectrum"), GetOperator(), m_scalar);
	    }

	    public override     TraceMath       GenerateOperator (TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output)   {
		    // Reuses the unary wiring (factory lookup, slot 0, output slot 2), then requires a
		    // scalar operator. A result of the wrong type gets the same null-result message.
		    TraceMath_ScalarOperator pNewOperator = base.GenerateOperator(traces, updatedSpectrum, output) as TraceMath_ScalarOperator;
            if(null == pNewOperator)
                throw new ArgumentOutOfRangeException("m_factory->Generate(GetMathEnum()) returned nullptr in TraceRealTimeUpdateOption_Scalar::GenerateOperator for type: " + String.Format("{0:D}", GetMathEnum()) + ".");

		    // The parameters are copied when the operator is generated, so later changes to scalar
		    // or reversed only affect operators generated afterwards.
		    pNewOperator.scalar = m_scalar;
		    pNewOperator.reversed = m_reversed;

		    return pNewOperator;
	    }

	    protected   abstract String  GetOperator();
    }
    
    /// <summary>
    /// A trace that is overwritten by each incoming spectrum, limited to one instrument when Serial
    /// is set.
    /// </summary>
    public     class    TraceUpdate_Write : TraceRealTimeUpdateOption
    {
        /// <summary>
        /// Instrument serial to match; the empty default accepts spectra from any instrument.
        /// </summary>
        public String     Serial;

        public TraceUpdate_Write()         { Serial = ""; }
        public override     TraceCalculationOption  option  {     get      {    return TraceCalculationOption.TRACE_OPTION_WRITE;  }   }

        public override     String    ToString_Compact()        {
            // The serial appears in the labels only when it is longer than one character.
            if(Serial.Length > 1)  return  "Write (" + Serial + ")";
            else                   return  "Write";
        }
        public override     String    ToString_Operation()    {
            if(Serial.Length > 1)  return  "This trace will be overwritten on the next acquired spectrum from the instrument " + Serial;
            else                   return  "This trace will be overwritten on the next acquired spectrum";
        }

        public override     bool       DependsOn        (UInt16 traceIndex)              {   return false;       }
        /// <summary>
        /// Fed only by the spectrum, so it has no trace dependencies and index changes need no
        /// handling.
        /// </summary>
        public override     bool       IsDirectlyUpdated()                               {   return true ;       }
        public override     void       OnRemovedTraceIndex(UInt16 indexToRemove)         { }
        public override     void       RearrangeTraceIndices(UInt16[] lookUpTableOfIndices)  { }

        public override     TraceMath  GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output) {
            // A copy operator is made only when a spectrum is present and Serial is empty or
            // equals its InstrumentSerial. A spectrum from a different instrument, or no spectrum
            // at all, returns null.
            if((               null != updatedSpectrum && Serial.Length > 0 && Serial.Equals(updatedSpectrum.InstrumentSerial)  )
            || (               0 == Serial.Length                                     && null != updatedSpectrum)  )   
            {
                // The copy reads the updated spectrum directly; apart from the optional output in
                // slot 2, no Update_Argument is involved.
                TraceMath newOperator = GetFactory().Generate(RT_MATH_OPTION.RT_TRACE_MATH_COPY);
                newOperator.SetInputTrace(updatedSpectrum);
                if(  null != output   )
                    output.SetOperatorArgument(newOperator, traces, updatedSpectrum, 2);
                return newOperator;
            }
            else
                return null;

        }


    }
    
    /// <summary>
    /// A frozen trace. GenerateOperator always returns null, and with the base IsDirectlyUpdated
    /// the option is neither directly updated nor dependent on any trace.
    /// </summary>
    public     class    TraceUpdate_Fix : TraceRealTimeUpdateOption
    {
        public TraceUpdate_Fix()    { }

        public override   TraceCalculationOption    option  {   get      {    return TraceCalculationOption.TRACE_OPTION_FIX;  }   }

        public override     String    ToString_Compact()        {
            return "Fix";
        }
        public override     String    ToString_Operation()    {
            return "This trace is fixed";
        }

        public override     bool       DependsOn        (UInt16 traceIndex)              {   return false;       }
        public override     void       OnRemovedTraceIndex(UInt16 indexToRemove)         { }
        public override     void       RearrangeTraceIndices(UInt16[] lookUpTableOfIndices)  { }

        public override     TraceMath  GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output) {
            return null;
        }

    }
    
    public class TraceUpdate_Copy : TraceRealTimeUpdateOption_Unary  {	    
        public override   TraceCalculationOption    option  {   get      {    return TraceCalculationOption.TRACE_OPTION_COPY;  }   }


        public override     String    ToString_Compact()        {
		    // Both labels read Argument without a null check, so an argument must be set before
		    // they are called; InvariantCulture fixes the formatting.
		    return String.Format(System.Globalization.CultureInfo.InvariantCulture, "={0:S}", Argument.ToString_Compact());
	    }
        public override     String    ToString_Operation()       {
		    return String.Format(System.Globalization.CultureInfo.InvariantCulture, "={0:S}", Argument.ToString_Compact());
	    }

	    protected   override         RT_MATH_OPTION  GetMathEnum     ()    { return RT_MATH_OPTION.RT_TRACE_MATH_COPY; }
    }

    public class TraceUpdate_Negate : TraceRealTimeUpdateOption_Unary    {
        public override     TraceCalculationOption     option  {   get      {    return TraceCalculationOption.TRACE_OPTION_NEGATE;  }   }

        public override     String    ToString_Compact()        {
		    // The label wraps the argument's compact label in a leading minus and parentheses.
		    return String.Format(System.Globalization.CultureInfo.InvariantCulture, "-({0:S})", Argument.ToString_Compact());
	    }
	    public override     String    ToString_Operation()     {
		    return String.Format(System.Globalization.CultureInfo.InvariantCulture, "-({0:S})", Argument.ToString_Compact());
	    }

        protected   override         RT_MATH_OPTION  GetMathEnum     ()    { return RT_MATH_OPTION.RT_TRACE_MATH_NEGATE; }
    }
    
    public class TraceUpdate_Envelope : TraceRealTimeUpdateOption_Unary  {
        public override     TraceCalculationOption     option  {   get      {   return TraceCalculationOption.TRACE_OPTION_ENVELOPE;  }   }

        public override     String    ToString_Compact()        {
            // These labels do not mention the input, so they work with or without an Argument.
            return "Envelope";
        }
        public override     String    ToString_Operation()    {
            return "This trace is set to show the envelope";
        }

        protected override     RT_MATH_OPTION  GetMathEnum ()    { return RT_MATH_OPTION.RT_TRACE_MATH_ENVELOPE; }
    }

    /// <summary>
    /// Shared base of both derivative methods; adds Order, limited to the range 0 to 5.
    /// </summary>
    public abstract class TraceUpdate_Derivative : TraceRealTimeUpdateOption_Unary  {
        private UInt32          m_order;

        public virtual        UInt32    Order     {

            get   { return m_order;  }
            set   {
                // Values above 5 throw, and the previous order stays in place.
                if(value > 5)
                    throw new ArgumentException("Cannot calculate orders of derivatives higher than 5. ");
                m_order = value;
            }

        }

        public override     String    ToString_Compact()        {
            // Order is printed as a plain integer, so a second derivative reads "D2(" followed by
            // the argument label.
            return String.Format("D{0:D}({1:S})", Order, Argument.ToString_Compact());
	    }
        public override     String    ToString_Operation()    {
            return String.Format("This trace is the {0:D} order Derivative of {1:S}", Order, Argument.ToString_Compact());
        }


        public override     TraceMath      GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output) {
            // Builds the operator itself instead of through the unary base, so that it can cast to
            // TraceMath_Derivative. A result of another type throws a plain Exception.
            TraceMath_Derivative pNewOperator = GetFactory().Generate(GetMathEnum()) as TraceMath_Derivative;
            if(null == pNewOperator)
                throw new Exception("Error: factory::Generate returned a non-derivative math object in TraceUpdate_Derivative::GenerateOperator.");

            if(null != Argument)     Argument.SetOperatorArgument(pNewOperator, traces, updatedSpectrum, 0);
            else                     pNewOperator.SetInputTrace(updatedSpectrum);
            if(null != output)       output.SetOperatorArgument(pNewOperator, traces, updatedSpectrum, 2);

            // The setter keeps Order at 5 or below, so narrowing it to byte keeps its value.
            pNewOperator.Order = (byte)Order;
            return pNewOperator;
        }
    }


    public class TraceUpdate_Derivative_FiniteDifference : TraceUpdate_Derivative  {
        public override     TraceCalculationOption    option  {   get      {    return TraceCalculationOption.TRACE_OPTION_FD_DERIVATIVE;  }   }
        protected   override     RT_MATH_OPTION  GetMathEnum     ()    { return RT_MATH_OPTION.RT_TRACE_MATH_DERIVATIVE_FD; }
    }

    public class TraceUpdate_Derivative_SavitskyGolay : TraceUpdate_Derivative  {
        public override     TraceCalculationOption     option  {   get      {    return TraceCalculationOption.TRACE_OPTION_SG_DERIVATIVE;  }   }
        protected   override     RT_MATH_OPTION  GetMathEnum     ()    { return RT_MATH_OPTION.RT_TRACE_MATH_DERIVATIVE_SG; }
    }
    

    /// <summary>
    /// Curve-fit options share an x window, xMin to xMax, which is passed to the operator through
    /// SetXAxisRange; neither bound is checked here.
    /// </summary>
    public abstract class TraceUpdate_Fit : TraceRealTimeUpdateOption_Unary  {
        public     Double          xMin;
        public     Double          xMax;

        public override     TraceMath      GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output) {
            TraceMath_CurveFit pNewOperator = GetFactory().Generate(GetMathEnum()) as TraceMath_CurveFit;
            if(null == pNewOperator)
                throw new Exception("Error: factory::Generate returned a non-curve-fit math object in TraceUpdate_Fit::GenerateOperator.");

            if(null != Argument)     Argument.SetOperatorArgument(pNewOperator, traces, updatedSpectrum, 0);
            else                     pNewOperator.SetInputTrace(updatedSpectrum);
            if(null != output)       output.SetOperatorArgument(pNewOperator, traces, updatedSpectrum, 2);

            // The range is applied after the inputs and the output have been bound.
            pNewOperator.SetXAxisRange(xMin, xMax);
            return pNewOperator;
        }
        
    }
    
    public class TraceUpdate_Fit_Gaussian : TraceUpdate_Fit {
        public override     TraceCalculationOption     option  {   get      {    return TraceCalculationOption.TRACE_OPTION_FIT_GAUSSIAN;  }   }

        public override     String    ToString_Compact()        {
		    return String.Format("GaussFit({0:S})", Argument.ToString_Compact());
	    }
	    public override     String    ToString_Operation()    {
		    return String.Format("This trace is a Gaussian fit of {0:S}", Argument.ToString_Compact());
	    }

        protected   override     RT_MATH_OPTION  GetMathEnum     ()    { return RT_MATH_OPTION.RT_TRACE_MATH_FIT_GAUSSIAN; }
    }
    
    public class TraceUpdate_Fit_Lorentzian : TraceUpdate_Fit {
        public override     TraceCalculationOption     option  {   get      {    return TraceCalculationOption.TRACE_OPTION_FIT_LORENTZIAN;  }   }

        public override     String    ToString_Compact()        {
		    return String.Format("LorentzFit({0:S})", Argument.ToString_Compact());
	    }
	    public override     String    ToString_Operation()    {
		    return String.Format("This trace is a Lorenzian fit of {0:S}", Argument.ToString_Compact());
	    }

        protected   override     RT_MATH_OPTION  GetMathEnum     ()    { return RT_MATH_OPTION.RT_TRACE_MATH_FIT_LORENTZIAN; }
    }

    public class TraceUpdate_Fit_Polynomial : TraceUpdate_Fit {
        /// <summary>
        /// Polynomial degree, converted to uint when the operator is generated.
        /// </summary>
        public     int     Order;

        public override     TraceCalculationOption     option  {   get      {    return TraceCalculationOption.TRACE_OPTION_FIT_POLYNOMIAL;  }   }

        public override     String    ToString_Compact()        {
		    return String.Format("PolyFit({0:S})", Argument.ToString_Compact());
	    }
	    public override     String    ToString_Operation()    {
		    return String.Format("This trace is a Polynomial fit of {0:S}", Argument.ToString_Compact());
	    }

        public override     TraceMath  GenerateOperator(TraceCollection traces, ISpectrum updatedSpectrum, Update_Argument output)    {
		    // Uses a direct cast instead of as, so a curve-fit result that is not
		    // TraceMath_PolynomialFit throws InvalidCastException.
		    TraceMath_PolynomialFit pNewOperator = (TraceMath_PolynomialFit)base.GenerateOperator(traces, updatedSpectrum, output);
		    // Set after the base has already bound the inputs and applied the x-axis range.
		    pNewOperator.PolynomialOrder = (uint)this.Order;
		    return pNewOperator;
	    }

        protected   override     RT_MATH_OPTION  GetMathEnum     ()    { return RT_MATH_OPTION.RT_TRACE_MATH_FIT_POLYNOMIAL; }
    }


}
