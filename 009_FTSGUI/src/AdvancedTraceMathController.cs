using System;
using System.Text;
using System.Xml.Linq;

using FTSTraceUpdate;

namespace FTSGUI
{
    /// <summary>
    /// Controller for free-form typed expressions; the output trace and expression text come from
    /// the AdvancedMathWindow dialog instead of a fixed operator.
    /// </summary>
    class AdvancedTraceMathController : ManualTraceMathManipulationController
    {
        /// <summary>
        /// String with explanation on syntax
        /// </summary>
        /// <returns>
        /// The string to display.
        /// </returns>
        public virtual string GetExplanationString()
        {
            return "(Here you can type the expression that you want to calculate\r\n"
            +"Traces are identified by capital letters A through Z.\r\n"
            +"Allowed Operators are: -, +, *, / and ^ .\r\n"
            +"Allowed functions are Ln(X), Log10(X), Sqrt(X), Exp(X).\r\n"
            +"Numbers are written using decimal point.\r\n"
            +"Use round parentheses to change calculation order)";
        }

        /// <summary>
        /// Verifies that an expression can be parsed successfully into a trace math expression.
        /// </summary>
        /// <param name="usersExpression">
        /// String containing the expression to parse. 
        /// </param>
        /// <returns>
        /// True if the expression can be parsed, false otherwise. 
        /// </returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual bool CanParseExpression(String usersExpression, int outputTrace)
        {
            // The current output trace and expression are saved so a trial parse leaves the
            // controller's real state unchanged; they are restored in finally.
            int currentOutputTrace = this.m_outputTrace;
            string currentExpression = this.m_expressionToParse;
            bool outcome = true;

            try
            {
                // The cast to UInt16 truncates, so a negative or out-of-range outputTrace is
                // checked as some other trace index.
                this.m_outputTrace = (UInt16)outputTrace;
                this.m_expressionToParse = usersExpression;

                this.GenerateExpression();
            }
            catch (Exception e)
            {
                this.m_statusMessage = e.Message;
                outcome = false;
            }
            finally
            {
                this.m_outputTrace = (UInt16)currentOutputTrace;
                this.m_expressionToParse = currentExpression;
            }

            return outcome;
        }

        /// <summary>
        /// A negative value lets the user choose the output trace; a value of zero or more locks
        /// the dialog to that trace.
        /// </summary>
        public void FixOutputTrace(int outputTrace)
        {
            this.m_fixedOutputTrace = outputTrace;
        }

        #region Methods_overriden
        /// <summary>
        /// Performs a complete complex operation in the context of the GUI thread. 
        /// Namely: CheckInputData, GetUserInput, GenerateExpression, DoOperation, GenerateSuccessStatusMessage.
        /// </summary>
        /// <exception cref="System.OperationCanceledException">
        /// Thrown if the operation is cancelled by the user (in GetUserInput). 
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the data in the selected traces or the properties of the GUI is the wrong type or form to be able to perform 
        /// the requested operation.
        /// </exception>
        protected override void DoTraceMath()
        {
            CheckInputData();
            
            GetUserInput(); // Populates output trace and expression to parse. 
            
            FTSTraceMath.TraceMath operation = this.GenerateExpression();

            // Unlike the base class, m_gui is not checked for null here, so RegisterGUIInterface
            // must have been called before Run.
            m_gui.ShowStatusMessage("Performing operation");

            PushUndo();
            try
            {
                operation.DoOperation();
            }
            catch (FTSTraceMath.CalculationFailureException cfe)
            {
                this.GenerateFailureStatusMessage(cfe);
                System.Windows.Forms.MessageBox.Show(
                                    this.m_statusMessage,
                                    "Calculation Failure",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                // The undo entry pushed just before is removed, so a failed calculation leaves
                // both the undo buffer and the displayed result unchanged.
                PopUndo();
                return;
            }
            catch (ArgumentException e)
            {
                this.GenerateFailureStatusMessage(e);
                System.Windows.Forms.MessageBox.Show(
                                    this.m_statusMessage,
                                    "Error in arguments",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Error);
                PopUndo();
                return;
            }

            GenerateSuccessStatusMessage();
            
            this.NotifyGUIOfSuccess();
        }


        /// <summary>
        /// Does nothing as obtaining the user input and checking respective input data. 
        /// </summary>
        protected override void CheckInputData()
        {
        }

        /// <summary>
        /// Grabs inputs from the advanced trace math dialog which contains fields for output trace and 
        /// math expression.
        /// </summary>
        /// <exception cref="System.OperationCanceledException">
        /// Thrown if the selected control button in the dialog is cancel (i.e. equal to DialogResult.Cancel).
        /// </exception>
        protected override void GetUserInput()
        {
            AdvancedMathWindow dialog = new AdvancedMathWindow(m_rawTraces, this);
            if (this.m_fixedOutputTrace >= 0)
            {
                dialog.FixedOutputTrace = true;
                dialog.SelectedOutputTrace = this.m_fixedOutputTrace;
            }

            // The saved dialog settings are loaded by controller type, so each subclass keeps its
            // own stored configuration.
            dialog.Configuration = this.m_settings.GetDialogConfiguration(this.GetType());

            if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog())
            {
                // Caught by Run, which clears the status line and returns false.
                throw new OperationCanceledException();
            }

            // The cast to UInt16 truncates the dialog's int selection to a trace index.
            this.m_outputTrace = (UInt16)dialog.SelectedOutputTrace;
            this.m_expressionToParse = dialog.ExpressionToCalculate;

            // Settings are stored only after OK, so a cancelled dialog keeps the earlier
            // configuration.
            m_settings.StoreDialogConfiguration(this.GetType(), dialog.Configuration);
        }

        /// <summary>
        /// Generates a succesful status message bases on the type of operation performed and the traces
        /// involved in the calculation. 
        /// </summary>
        protected override void GenerateSuccessStatusMessage()
        {
            this.m_statusMessage = string.Format(
                "Expression Calculated. Result Stored in Trace {0:S}",
                FTSCommon.Trace.GetLetterStringFromIndex(this.m_outputTrace)
                );
        }

        /// <summary>
        /// Generates a failed status message bases on the type of operation performed and the traces
        /// involved in the calculation. 
        /// </summary>
        /// <param name="exception">
        /// Reference to the exception which generated the failure. 
        /// </param>
        protected override void GenerateFailureStatusMessage(Exception exception)
        {
            this.m_statusMessage = string.Format(
                "Failed to calculate Expression: {0:S}. ",
                exception.Message
                );
        }

        protected override FTSTraceMath.TraceMath GetOperator()
        {
            // DoTraceMath is overridden to use GenerateExpression, so this factory must never be
            // reached.
            throw new System.NotSupportedException("AdvancedTraceMathController::GetOperator is not implemented. ");
        }

        #endregion Methods_overriden
        #region Methods_protected
        protected FTSTraceMath.TraceMath GenerateExpression()
        {
            FTSTraceMath.TraceMathExpressionParser parser = new FTSTraceMath.TraceMathExpressionParser();
            // A parse error propagates as an exception; CanParseExpression relies on this to
            // reject bad input.
            FTSTraceMath.TraceMathIntermediateExpression traceMathExpression = parser.Parse(this.m_expressionToParse);
            
            FTSTraceMath.TraceMathExpressionCreator converter = new FTSTraceMath.TraceMathExpressionCreator(m_rawTraces);

            return converter.Convert(traceMathExpression, this.m_outputTrace);
        }
        #endregion Methods_protected
        #region Members_protected
        protected string m_expressionToParse;
        /// <summary>
        /// Integer used to fix the output trace to a particular value, negative and invalid values 
        /// are ignored (i.e. such a request will not be addressed).
        /// </summary>
        protected int m_fixedOutputTrace = -1;
        #endregion Members_protected
    }

    /// <summary>
    /// Variant that only builds a live-update option such as averaging or min/max hold; it changes
    /// no trace and pushes no undo entry.
    /// </summary>
    class AdvancedRealTimeTraceMathController : AdvancedTraceMathController
    { 
        public AdvancedRealTimeTraceMathController(FTSCommon.TraceCollection tracesColl) : base()
        {
            this.m_traces = tracesColl;
        }

        /// <summary>
        /// String with explanation on syntax
        /// </summary>
        /// <returns>
        /// The string to display.
        /// </returns>
        public override string GetExplanationString()
        {
            return "(Here you can type the expression that you want to calculate.\r\n"
            +"Traces are identified by capital letters A through Z.\r\n"
            +"Allowed Operators are: -, +, *, / and ^. \r\n"
            +"Allowed functions are Ln(X), Log10(X), Sqrt(X), Exp(X).\r\n"
            +"Allowed update options are: Average(X, 5), Min_hold(X) and Max_hold(X).\r\n"
            +"Numbers are written using decimal point. Use round parentheses to change calculation order)";
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool CanParseExpression(String usersExpression, int outputTrace)
        {
            int currentOutputTrace = this.m_outputTrace;
            String currentExpression = this.m_expressionToParse;

            try
            {
                this.m_outputTrace = (UInt16)outputTrace;
                this.m_expressionToParse = usersExpression;

                // Only the update-option conversion is tried here, so a plain arithmetic
                // expression is accepted only if that converter accepts it.
                this.GenerateUpdateOption();

                // Back to former values.
                this.m_outputTrace = (UInt16)currentOutputTrace;
                this.m_expressionToParse = currentExpression;

                return true;
            }
            catch (Exception e)
            {
                this.m_statusMessage = e.Message;

                // Return to former values.
                this.m_outputTrace = (UInt16)currentOutputTrace;
                this.m_expressionToParse = currentExpression;

                return false;
            }
        }

        /// <summary>
        /// Recovers the user set option. 
        /// </summary>
        /// <returns>
        /// Upon success; A reference to an <see cref="FTSTraceUpdate.TraceRealTimeUpdateOption"/> option. 
        /// Upon failure; null.
        /// </returns>
        public FTSTraceUpdate.TraceRealTimeUpdateOption GetUserSetOption()
        {
            // Null until Run has completed successfully, and also null after a cancelled or failed
            // run.
            return this.m_userSetUpdateOption;
        }

        /// <summary>
        /// Overrides "DoTraceMath" to ensure that the expression is not generated. Instead, the real-time 
        /// update option is generated and stored. 
        /// </summary>
        protected override void DoTraceMath()
        {
            this.CheckInputData();

            this.GetUserInput();

            // Nothing is calculated or stored in a trace; the caller reads the result through
            // GetUserSetOption.
            this.m_userSetUpdateOption = this.GenerateUpdateOption();
        }
        protected override void GenerateSuccessStatusMessage()
        {
            this.m_statusMessage = string.Format(
                "Expression Calculated. Result Stored in Trace {0:S}",
                FTSCommon.Trace.GetLetterStringFromIndex(this.m_outputTrace)
                );
        }
        protected override void GenerateFailureStatusMessage(Exception exception)
        {
            this.m_statusMessage = string.Format(
                "Failed to calculate Expression: {0:S}. ",
                exception.Message
                );
        }

        protected TraceRealTimeUpdateOption GenerateUpdateOption()
        {
            FTSTraceMath.TraceMathExpressionParser parser = new FTSTraceMath.TraceMathExpressionParser();
            FTSTraceMath.TraceMathIntermediateExpression traceMathExpression = parser.Parse(this.m_expressionToParse);

            FTSTraceUpdate.TraceUpdateExpressionCreator converter = new FTSTraceUpdate.TraceUpdateExpressionCreator(m_traces);

            return converter.ConvertToRealTimeUpdateOption(traceMathExpression);
        }

        /// <summary>
        /// Stores the user option.
        /// </summary>
        private FTSTraceUpdate.TraceRealTimeUpdateOption m_userSetUpdateOption;

        /// <summary>
        /// Reference to the traces (required for accessing their trace letters, bit flags etc.).
        /// </summary>
        private FTSCommon.TraceCollection m_traces;
    }
}
