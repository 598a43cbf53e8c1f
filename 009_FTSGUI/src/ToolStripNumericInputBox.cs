using System;
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace FTSGUI
{
    /// <summary>
    /// Standard UpDown-control (NumericUpDown) embedded in a ToolStrip.  
    /// </summary>
    /// <remarks>
    /// Since all events are pushed through the hosted NumericUpDown the existance of 
    /// this object should be completely transparent.
    /// </remarks>
    /// <example>
    /// // Add an UpDown control to the horizontal ToolStrip (Code-line from form-constructor)
    /// horizontalToolStrip.Items.Add(new ToolStripNumberControl());
    /// </example>
    public class ToolStripNumberControl : ToolStripControlHost
    {
        #region Event handlers for properties of the hosted NumericUpDown-control
        /// <summary>
        /// Raised with this host as sender, not the hosted NumericUpDown, so handlers can tell
        /// toolbar controls apart.
        /// </summary>
        public event EventHandler ValueChanged;
        #endregion
        #region Constructors and Destructors
        /// <summary>
        /// Basic Constructor for the ToolStripNumberControl.
        /// </summary>
        public ToolStripNumberControl()
            : base(new NumericUpDown())
        {
            // Do nothing here.
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns the hosted NumericUpDown control.
        /// </summary>
        public NumericUpDown NumericUpDownControl
        {
            get
            {
                // Retrieve the underlying UpDown control type. 
                return Control as NumericUpDown;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Reroutes all event-handling to the subscription method that handles events from the hosted control.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="e">The information that should be sent together with the event</param>
        /// <see cref="OnSubscribeControlEvents"/>
        public void OnValueChanged(object sender, System.EventArgs e)
        {
            // Raise the ValueChanged event of this control.
            EventHandler handler = this.ValueChanged;
            if (null != handler)
            {
                // The handler is copied to a local first, so an unsubscribe between the null check
                // and the call cannot cause a null dereference.
                handler(this, e);
            }
        }
        /// <summary>
        /// Subscribes to all interesting events in the hosted NumericUpDown control. These events
        /// are then rerouted to the control's assigned event handlers.
        /// </summary>
        /// <param name="c"></param>
        protected override void OnSubscribeControlEvents(Control c)
        {
            // Call the method in the base class
            base.OnSubscribeControlEvents(c);

            // Cast the control to a NumericUpDown control.
            NumericUpDown nudControl = (NumericUpDown)c;

            // Add the event handler.
            nudControl.ValueChanged += new System.EventHandler(OnValueChanged);
        }
        /// <summary>
        /// Stops subscription of events from the hosted NumericUpDown control
        /// </summary>
        /// <param name="c"></param>
        protected override void OnUnsubscribeControlEvents(Control c)
        {
            // Call the method in the base class
            base.OnUnsubscribeControlEvents(c);
            // Cast the control to a NumericUpDown control.
            NumericUpDown nudControl = (NumericUpDown)c;
            // Remove the event handler.
            nudControl.ValueChanged -= new System.EventHandler(OnValueChanged);
        }
        #endregion
    }

    /// <summary>
    /// A standard TextBox-control hosted on a ToolStrip that
    /// navigates incoming keystrokes and makes sure that
    /// only numbers are read by the box.
    /// </summary>
    public class ToolStripNumericInputBox : ToolStripTextBox
    {
        #region Constructors and Destructor.
        /// <summary>
        /// Constructor of ToolStripNumericInputBox.
        /// </summary>
        public ToolStripNumericInputBox() : base()
        {
            // Stays true until construction finishes, so a failure in InitializeComponent disposes
            // the partly built box before the exception leaves the constructor.
            bool fDispose = true;

            try
            {
                this.InitializeComponent();
                // A new box reports no user edit, so TryGetValue returns false until a key has
                // been typed.
                this.m_fUserchanged = false;

                fDispose = false;
            }
            finally
            {
                if (fDispose)
                {
                    this.Dispose();
                }
            }
        }
        #endregion Constructors and Destructor.

        /// <summary>
        /// Retrieve status on input box, i.e. has the user changed the input data? 
        /// </summary>
        /// <value>
        /// True of the content of the input box has been edited since the last 
        /// call to TryGetValue(ref Double), false otherwise. 
        /// </value>
        public bool HasUserChangedValue
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_fUserchanged;
            }
        }

        /// <summary>
        /// <para>
        /// Retrieve the current value of the input box, but only if the value has changed
        /// since the last call. 
        /// </para>
        /// <para>
        /// If the value of the input box is empty or ill-formatted it is, however, regarded 
        /// as changed compared to the previous value. 
        /// </para>
        /// </summary>
        /// <param name="doubleValue">Output: The current value of the input box.
        /// If new or updated value updated.</param>
        /// <returns>
        /// Boolean value indicating if the value of the input box has changed since it was last 
        /// retrieved with this method. If true the double will be updated.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool TryGetValue(ref Double doubleValue)
        {
            // Check user-status
            if (false == this.m_fUserchanged)
            {
                // No keystroke since the last successful read, so doubleValue is left exactly as
                // the caller passed it.
                return false;
            }

            // Try to parse; a comma is no thousands separator here, so "1,5" falls to the
            // Swedish attempt and reads as 1.5.
            Double parsed;
            if (double.TryParse(this.Text, NumberStyles.Any & ~NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out parsed) ||
                double.TryParse(this.Text, NumberStyles.Any, new CultureInfo("sv-SE"), out parsed))
            {
                // The flag is cleared only on a successful parse, so an empty or malformed entry
                // keeps reporting as changed on every call.
                doubleValue = parsed;
                this.m_fUserchanged = false;
                return true;
            }

            // On a failed parse doubleValue is left as the caller passed it.
            return false;
        }

        #region Methods_private
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
            		if (components != null)
					    components.Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
			    base.Dispose(false);
            }
        }

        /// <summary>
        /// Event is raised when the text box loses focus.
        /// </summary>
        /// <param name="e">
        /// Extra information on the event.
        /// </param>
        /// <remarks>
        /// Sets the user input status to false, i.e. while the text box does not have focus 
        /// the user cannot change the value in the text box. 
        /// </remarks>
        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus drops any pending edit, so text typed but not read before focus moved
            // is never returned by TryGetValue.
            this.m_fUserchanged = false;
        }

        /// <summary>
        /// Event is raised when a key is pressed while the text box has focus. 
        /// </summary>
        /// <param name="sender">
        /// Control raising the event. Required by MSFT event handler standard
        /// even if it is ignored.
        /// </param>
        /// <param name="e">
        /// Information on the event generated. More importantly the key that was pressed. 
        /// </param>
        /// <remarks>
        /// The method checks and modifies the key pressed and discards invalid data. 
        /// Also, this method keeps track of when the user edits the value in the textbox. 
        /// </remarks>
        private void On_KeyPressed(object sender, KeyPressEventArgs e)
        {
            // Protect against pressing letter keys
            // Only tested with Swedish chars. 
            if (Char.IsLetter(e.KeyChar))
            {
                // Letters are swallowed and also clear the changed flag, so a letter typed after
                // valid digits hides those earlier edits from TryGetValue.
                e.Handled = true;
                this.m_fUserchanged = false;
            }
            else
                if (',' == e.KeyChar)
                {
                    // The comma is turned into a decimal point while typing, so the text usually
                    // parses on the first, invariant attempt.
                    e.KeyChar = '.';
                    this.m_fUserchanged = true;
                }
                else
                {
                    // Every other key counts as an edit, including Backspace, digits, signs and
                    // control characters.
                    this.m_fUserchanged = true;
                }
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.KeyPress += new KeyPressEventHandler(this.On_KeyPressed);
            // Mono sizes a hosted text box to its text; the boxes keep the 70 px the menu gives them.
            this.TextBox.MinimumSize = new System.Drawing.Size(70, 0);
        }

        /// <summary>
        /// The required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Whether or not the user has changed the value in the text box. 
        /// </summary>
        private Boolean m_fUserchanged;
        #endregion Methods_private
    }
}
