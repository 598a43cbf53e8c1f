using System;

namespace FTSGUI
{
    /// <summary>
    /// Base class for one manual trace operation. Register the traces, GUI and settings first, then
    /// call Run; m_statusMessage holds the outcome afterwards.
    /// </summary>
    abstract class ManualTraceManipulationController
    {
        /// <summary>
        /// Executes operation
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public abstract bool Run();

        /// <summary>
        /// Retrieves and checks input data. Not intended to be overriden in GUI context. 
        /// </summary>
        protected abstract void CheckInputData();

        /// <summary>
        /// Accept user input on additional parameters for operation.
        /// </summary>
        protected abstract void GetUserInput();

        /// <summary>
        /// Generate a status message on successful operation. 
        /// </summary>
        protected abstract void GenerateSuccessStatusMessage();

        /// <summary>
        /// Generate a status message on failed operation.
        /// </summary>
        /// <param name="e">
        /// Reference to the exception which generated the failure. 
        /// </param>
        protected abstract void GenerateFailureStatusMessage(System.Exception e);

        /// <summary>
        /// Registers the collection of traces to use with this instance.
        /// </summary>
        /// <param name="t"></param>
        public virtual void RegisterTraces(FTSCommon.TraceCollection t)
        {
            m_rawTraces = t;

            // Input and output both default to the trace active at registration time, so an
            // operation left unchanged overwrites its own source trace.
            this.m_inputTrace = t.ActiveTraceIdx;
            this.m_outputTrace = this.m_rawTraces.ActiveTraceIdx;
        }

        /// <summary>
        /// Registers the GUI that the controller is associated with.
        /// </summary>
        /// <param name="gui"></param>
        public virtual void RegisterGUIInterface(FTSGUIMainUserInterface gui)
        {
            this.m_gui = gui;
        }

        /// <summary>
        /// Registers the settings with the dialog.
        /// </summary>
        /// <param name="settings">
        /// Reference to the settings instance.
        /// </param>
        public virtual void RegisterSettings(FTSCommon.UserSettings settings)
        {
            this.m_settings = settings;
        }


        /// <summary>
        /// Retrieves the status message.
        /// </summary>
        /// <returns></returns>
        public virtual string GetStatusMessage()
        {
            return this.m_statusMessage;
        }

        /// <summary>
        /// Checks to see if the data input by the user is non-corrupt, performs variable
        /// substitution etc. if needed. 
        /// </summary>
        protected virtual void CheckUserInputData()
        {
            // Do nothing
        }

        /// <summary>
        /// Pushes the output trace to the undo buffer. 
        /// </summary>
        protected void PushUndo()
        {
            // The output trace is saved before it is overwritten, so PopUndo can restore it if the
            // operation fails.
            m_rawTraces.PushUndo(this.m_outputTrace);
        }
        /// <summary>
        /// Pops the undo buffer back. 
        /// </summary>
        protected void PopUndo()
        {
            m_rawTraces.PopUndo();
        }

        /// <summary>
        /// Asserts that the active trace does contain data. 
        /// </summary>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the active trace is empty. 
        /// </exception>
        protected void AssertActiveTraceIsNotEmpty()
        {
            // The message is stored before the throw so that GetStatusMessage shows the reason
            // even when the caller only catches the exception.
            if (this.m_rawTraces.IsEmpty(m_rawTraces.ActiveTraceIdx))
            {
                string msg = string.Format("Active trace is empty.");
                this.m_statusMessage = msg;
                throw new System.ArgumentException(msg);
            }
        }

        /// <summary>
        /// Asserts that the active trace is not a function. 
        /// </summary>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the trace is a function. 
        /// </exception>
        protected void AssertActiveTraceIsNotFunction()
        {
            if (this.m_rawTraces.IsFunction(m_rawTraces.ActiveTraceIdx))
            {
                string msg = string.Format("Operation cannot be performed on a function.");
                this.m_statusMessage = msg;
                throw new System.ArgumentException(msg);
            }
        }

        /// <summary>
        /// Reference to collection of raw traces to manipulate.
        /// </summary>
        protected FTSCommon.TraceCollection m_rawTraces;

        /// <summary>
        /// The derived controllers reach m_rawTraces under this name.
        /// </summary>
        protected FTSCommon.TraceCollection bcj { get { return m_rawTraces; } }

        /// <summary>
        /// Reference to the GUI instance.
        /// </summary>
        protected FTSGUIMainUserInterface m_gui;

        /// <summary>
        /// Reference to the settings instance.
        /// </summary>
        protected FTSCommon.UserSettings m_settings;

        /// <summary>
        /// Operation status message
        /// </summary>
        protected string m_statusMessage;
        /// <summary>
        /// Chosen input trace.
        /// </summary>
        protected ushort m_inputTrace;
        /// <summary>
        /// Chosen output trace
        /// </summary>
        protected ushort m_outputTrace;
    }

    abstract class ManualTraceMathManipulationController : ManualTraceManipulationController
    {
        #region Methods
        /// <summary>
        /// Runs the <see cref="DoTraceMath"/> method from the main application thread. 
        /// </summary>
        /// <returns>See <seealso cref="ManualTraceManipulationController.Run"/> </returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool Run()
        {
            // Every failure is turned into a false return with a status message; no exception
            // escapes Run.
            try
            {
                // Do the trace math.
                this.DoTraceMath();
            }
            catch (System.OperationCanceledException)
            {
                // A user cancel is not an error, so the status line is cleared rather than given a
                // failure message.
                this.m_statusMessage = "";
                if (null != this.m_gui)
                {
                    m_gui.ShowStatusMessage("");
                }
                // The undo entry already pushed by DoTraceMath is not popped on these paths, so a
                // failed operation still leaves that entry in the undo buffer.
                return false;
            }
            catch (FTSTraceMath.CalculationFailureException ecp)
            {
                this.GenerateFailureStatusMessage(ecp);
                if (null != this.m_gui)
                {
                    m_gui.ShowStatusMessage(this.m_statusMessage);
                }
                return false;
            }
            catch (System.ArgumentException eaa)
            {
                this.GenerateFailureStatusMessage(eaa);
                if (null != this.m_gui)
                {
                    m_gui.ShowStatusMessage(this.m_statusMessage);
                }
                return false;
            }
            catch (Exception e)
            {
                this.GenerateFailureStatusMessage(e);
                if (null != this.m_gui)
                {
                    m_gui.ShowStatusMessage(this.m_statusMessage);
                }
                return false;
            }

            return true;
        }

        #endregion Methods
        #region Methods_overridable
        /// <summary>
        /// Performs a complete binary operation in the context of the GUI thread. 
        /// Namely: CheckInputData, GetUserInput, CheckUserInputData, GetOperator, DoOperation, GenerateSuccessStatusMessage.
        /// </summary>
        /// <remarks>
        /// All methods except GetOperator are themselves virtual, since it is likely that they would need to be altered for more
        /// complicated operations, e.g. operations that take more than two traces as input or operations which modify the selected 
        /// trace, deselect or delete another, etc. 
        /// </remarks>
        /// <exception cref="System.OperationCanceledException">
        /// Thrown if the operation is cancelled by the user (in GetUserInput). 
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the data in the selected traces or the properties of the GUI is the wrong type or form to be able to perform 
        /// the requested operation.
        /// </exception>
        protected virtual void DoTraceMath()
        {
            // Each step may throw. A cancel in GetUserInput or a bad check stops the run before
            // PushUndo, so no undo entry is created.
            CheckInputData();
            
            GetUserInput();
            
            this.CheckUserInputData();
            
            FTSTraceMath.TraceMath operation = this.GetOperator();

            if (null != this.m_gui)
            {
                m_gui.ShowStatusMessage("Performing operation");
            }
            // The undo push comes directly before DoOperation, so only runs that reach the
            // calculation create an undo entry.
            PushUndo();
            operation.DoOperation();

            GenerateSuccessStatusMessage();

            this.NotifyGUIOfSuccess();
        }

        /// <summary>
        /// By default this method sends information to the GUI that a new trace has just arrived,
        /// which triggers a number of GUI services. If your operation does not change the selected 
        /// trace you should override this method. 
        /// </summary>
        protected virtual void NotifyGUIOfSuccess()
        {
            // Notify GUI App that true trace changed:
            if (null != this.m_gui)
            {
                // Reports the output trace as newly loaded; a subclass whose result goes elsewhere
                // must override this method.
                this.m_gui.OnRawTraceLoaded(
                    this.m_outputTrace,
                    false);

                m_gui.ShowStatusMessage(this.m_statusMessage);
            }
        }
        #endregion Methods_overridable
        #region Methods_protected
        /// <summary>
        /// Fills in information that is shared among all unary operators, namely 
        /// input trace and output trace.
        /// </summary>
        /// <param name="operation">
        /// The operatator to be operated on. 
        /// </param>
        protected void SetInputAndOutputTrace(FTSTraceMath.TraceMath_UnaryOperator operation)
        {
            operation.SetInputTrace(m_rawTraces, this.m_inputTrace);
            operation.SetOutputTrace(m_rawTraces, this.m_outputTrace);
        }

        /// <summary>
        /// Factory for the trace math operator. 
        /// </summary>
        /// <returns>
        /// An instance of FTSTraceMath.TraceMath (sub class) defining the operator.
        /// </returns>
        protected abstract FTSTraceMath.TraceMath GetOperator();
        #endregion Methods_protected
    }
}
