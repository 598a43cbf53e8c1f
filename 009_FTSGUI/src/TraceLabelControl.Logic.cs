/*
 * Non-visual logic behind the label for one trace, found by its index in a shared TraceCollection.
 * NotifyOfUpdate records the trace's state after a draw, and NeedsUpdate later compares that
 * record with the live collection, so the caller redraws only when something changed. Click and
 * menu actions are passed to the collection, and most of them also make the trace visible. The
 * class also builds the tooltip text, fill and edge colors, axis arrow text and device menu items,
 * and exports trace data as two-column text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Diagnostics;

using FTSCommon;
using FTSTraceUpdate;

namespace FTSGUI
{
    partial class TraceLabelControl_Logic
    {
        public bool m_averageEnabled = true;
        public bool m_envelopeEnabled = false;

        /// <summary>
        /// Index of this trace in m_traces; every query and action below passes it to the
        /// collection.
        /// </summary>
        protected UInt16 m_number;
        protected TraceCollection m_traces;

        /// <summary>
        /// These cached values are written only by NotifyOfUpdate and read by NeedsUpdateTooltip,
        /// which compares each one with the collection's current value.
        /// </summary>
        protected bool m_lastDrawnActive;
        protected bool m_lastDrawnShow;
        protected Type m_lastDrawnType;
        protected Int32 m_lastDrawnAxis;
        protected TraceCalculationOption m_lastDrawnOption;
        protected string m_lastErrorMessage;                //for checking of this needs redraw
        protected string m_LastTooltip;                     //for storing of this needs redraw
        protected Color m_lastDrawnColor;
        /// <summary>
        /// AverageNum of the displayed spectrum when NotifyOfUpdate last ran, or 0 when the trace
        /// is not a TraceData_Spectrum; AveragedNumberChanged compares against it.
        /// </summary>
        protected Int32 m_lastAveragedNumber = 0;


        #region Constructor            

        /// <summary>
        /// The tooltip cache starts empty, so the first tooltip comparison reports a change for any
        /// non-empty tooltip.
        /// </summary>
        public TraceLabelControl_Logic ( TraceCollection __traces, UInt16 number )
        {
            m_number = number;
            m_traces = __traces;
            m_lastErrorMessage = null;
            m_LastTooltip = "";
        }
        #endregion

        public UInt16 Number
        {
            get
            {
                return m_number;
            }
        }
        public string Letter
        {
            get
            {
                return FTSCommon.Trace.GetLetterStringFromIndex ( m_number );
            }
        }


        /// <summary>
        /// Call this after drawing the label, so that later NeedsUpdate calls compare against what
        /// was drawn. It does not touch m_LastTooltip, because NeedsUpdateTooltip updates that
        /// cache itself.
        /// </summary>
        public void NotifyOfUpdate ()
        {
            m_lastDrawnActive = m_traces.IsActive ( m_number );
            m_lastDrawnShow = m_traces.IsShown ( m_number );
            m_lastDrawnType = m_traces.GetType ( m_number );
            m_lastDrawnAxis = m_traces.GetPlotAxis ( m_number );
            m_lastDrawnColor = m_traces.GetColor ( m_number );
            m_lastErrorMessage = m_traces.GetErrorMessage ( m_number );
            m_lastDrawnOption = m_traces.GetOption ( m_number );
            TraceData_Spectrum spectrum = m_traces.GetTraceData ( m_number ) as TraceData_Spectrum;
            if ( null == spectrum )
            {//trace is not a spectrum
                m_lastAveragedNumber = 0;
            }
            else
            {
                m_lastAveragedNumber = ( Int32 ) spectrum.GetDisplayedSpectrum ().AverageNum;
            }
        }//NotifyOfUpdate


        /// <summary>
        /// Short-circuits: when the tooltip check returns true, the average count is not checked.
        /// That is harmless because AveragedNumberChanged changes no state.
        /// </summary>
        public bool NeedsUpdate ()
        {
            if ( NeedsUpdateTooltip () )
            {
                return true;
            }
            if ( AveragedNumberChanged () )
            {
                return true;
            }
            return false;
        } //NeedsUpdate


        /// <summary>
        /// The cached fields are checked in order and the first mismatch returns true. A change in
        /// the error message is not compared directly. It is caught by the tooltip comparison,
        /// because the tooltip is the message itself when the message is longer than three
        /// characters.
        /// </summary>
        public bool NeedsUpdateTooltip ()
        {
            string message = m_traces.GetErrorMessage ( m_number );
            if ( m_lastDrawnActive != m_traces.IsActive ( m_number ) )
            {
                return true;
            }
            if ( m_lastDrawnShow != m_traces.IsShown ( m_number ) )
            {
                return true;
            }
            if ( m_lastDrawnColor != m_traces.GetColor ( m_number ) )
            {
                return true;
            }
            if ( m_lastDrawnType != m_traces.GetType ( m_number ) )
            {
                return true;
            }
            if ( m_lastDrawnOption != m_traces.GetOption ( m_number ) )
            {
                return true;
            }
            if ( m_lastDrawnAxis != m_traces.GetPlotAxis ( m_number ) )
            {
                return true;
            }

            // This is the only check that refreshes its own cache. A tooltip change therefore
            // reports true once, and the next call returns false unless something changes again.
            string tooltip = GetToolTipString ();
            if ( tooltip != m_LastTooltip )
            {
                m_LastTooltip = tooltip;
                return true;
            }
            return false;
        }//NeedsUpdateTooltip
        #region Click			
        /// <summary>
        /// Hides every other index in the collection and leaves this trace's shown state as it is.
        /// </summary>
        public void HideOtherTraces ()
        {
            for ( UInt16 index = 0;
                  index < m_traces.Count ();
                  index++ )
            {
                if ( index != m_number )
                {
                    m_traces.Hide ( index );
                }
            }
        }

        public void ToggleShow ()
        {
            if ( true == m_traces.IsShown ( m_number ) )
            {
                m_traces.Hide ( m_number );
            }
            else
            {
                m_traces.Show ( m_number );
            }
        }
        /// <summary>
        /// Axis 0 becomes 1, and any other axis value goes back to 0.
        /// </summary>
        public void ToggleAxis ()
        {
            if ( 0 == m_traces.GetPlotAxis ( m_number ) )
            {
                m_traces.SetPlotAxis ( m_number, 1 );
            }
            else
            {
                m_traces.SetPlotAxis ( m_number, 0 );
            }
        }
        #endregion Click

        #region Operation
        /// <summary>
        /// Makes this the collection's active trace and makes sure it is visible.
        /// </summary>
        public void SetToActive ()
        {
            m_traces.ActiveTraceIdx = m_number;
            m_traces.Show ( m_number );
        }
        /// <summary>
        /// A null serial selects the collection's overload that takes no serial. The trace is shown
        /// in either case.
        /// </summary>
        public void SetToWrite ( string instrumentSerial )
        {
            if ( null != instrumentSerial )
            {
                m_traces.SetToWrite ( m_number, instrumentSerial );
            }
            else
            {
                m_traces.SetToWrite ( m_number );
            }
            m_traces.Show ( m_number );
        }
        /// <summary>
        /// Like the overload above, but the serial is taken from the active spectrum device, if the
        /// device manager has one.
        /// </summary>
        public void SetToWrite ()
        {
            ISpectrumDevice device = GlobalData.DeviceManager ().GetActiveISpectrumDevice ();
            if ( null != device )
            {
                m_traces.SetToWrite ( m_number, device.GetSerial () );
            }
            else
            {
                m_traces.SetToWrite ( m_number );
            }
            m_traces.Show ( m_number );
        }
        /// <summary>
        /// The trace is cleared first, then given the Min option and shown. SetToMax and
        /// SetToEnvelope follow the same order with their own options.
        /// </summary>
        public void SetToMin ()
        {
            m_traces.Clear ( m_number );
            m_traces.SetOption ( m_number, TraceCalculationOption.TraceCalculation_Min );
            m_traces.Show ( m_number );
        }
        public void SetToMax ()
        {
            m_traces.Clear ( m_number );
            m_traces.SetOption ( m_number, TraceCalculationOption.TraceCalculation_Max );
            m_traces.Show ( m_number );
        }
        /// <summary>
        /// Unlike the other operations, this one does not call Show, so a hidden trace stays
        /// hidden.
        /// </summary>
        public void SetToFix ()
        {
            m_traces.SetToFix ( m_number );
        }
        public void SetToEnvelope ()
        {
            m_traces.Clear ( m_number );
            m_traces.SetOption ( m_number, TraceCalculationOption.TraceCalculation_Envelope );
            m_traces.Show ( m_number );
        }
        /// <summary>
        /// With no active device, an empty string is passed as the serial.
        /// </summary>
        public void SetToAverage ( uint averageNum, bool autoStop )
        {
            ISpectrumDevice device = GlobalData.DeviceManager ().GetActiveISpectrumDevice ();
            if ( null != device )
            {
                m_traces.SetToAverage ( m_number, averageNum, autoStop, device.GetSerial () );
            }
            else
            {
                m_traces.SetToAverage ( m_number, averageNum, autoStop, "" );
            }
            m_traces.Show ( m_number );
        }
        #endregion

        public bool IsShown ()
        {
            return m_traces.IsShown ( m_number );
        }


        /// <summary>
        /// Builds one item per device, labelled "model (serial)", in list order. Each item's Tag
        /// holds the serial so that the shared callback can tell from the sender which device was
        /// picked. The array length equals devices.Count, so every slot is filled.
        /// </summary>
        public ToolStripMenuItem [] BuildDeviceMenu ( LinkedList<ISpectrumDevice> devices, EventHandler callback )
        {
            ToolStripMenuItem [] items = new ToolStripMenuItem [ devices.Count ];
            UInt32 index = 0;

            foreach ( ISpectrumDevice device in devices )
            {
                string serial = device.GetSerial ();
                string model = device.GetDeviceModel ();
                string label = model + " (" + serial + ")";
                ToolStripMenuItem index_item = new ToolStripMenuItem ( label, null, callback );
                index_item.Tag = serial;
                items[ index ] = index_item;
                index++;
            }
            return items;
        }

        /// <summary>
        /// Keeps, in their original order, only the devices that also implement
        /// IInterferogramAcquisitionDevice. They are still returned typed as ISpectrumDevice.
        /// </summary>
        public LinkedList<ISpectrumDevice> ListAllInterferogramDevices ()
        {
            LinkedList<ISpectrumDevice> devices = GlobalData.DeviceManager ().GetAllSpectrumDevices ();
            LinkedList<ISpectrumDevice> interferogram_devices = new LinkedList<ISpectrumDevice> ();

            foreach ( ISpectrumDevice device in devices )
            {
                if ( null != device as IInterferogramAcquisitionDevice )
                {
                    interferogram_devices.AddLast ( device );
                }
            }
            return interferogram_devices;
        }
        public LinkedList<ISpectrumDevice> ListAllSpectrumDevices ()
        {
            return GlobalData.DeviceManager ().GetAllSpectrumDevices ();
        }


        public FTSCommon.Trace GetTrace ()
        {
            return m_traces.GetTraceInfo ( m_number );
        }
        public TraceCollection GetTraceCollection ()
        {
            return m_traces;
        }

        /// <summary>
        /// Returns an empty string when there is no collection. An error message longer than three
        /// characters replaces the whole tooltip, followed by a line break. Otherwise the text is
        /// built line by line: whether the trace is active, its type, its operation, and then
        /// either that it is hidden or which axis it is shown on.
        /// </summary>
        public string GetToolTipString ()
        {
            TraceCollection trace_collection = m_traces;
            if ( null == trace_collection )
            {
                return "";
            }
            string message = trace_collection.GetErrorMessage ( m_number );
            if ( message != null && message.Length > 3 )
            {
                return message + "\r\n";
            }


            StringBuilder text = new StringBuilder ();
            if ( m_traces.IsActive ( m_number ) )
            {
                string letter = FTSCommon.Trace.GetLetterStringFromIndex ( m_number );
                text.Append ( "Trace " + letter + " is the active trace" );
            }
            else
            {
                string letter = FTSCommon.Trace.GetLetterStringFromIndex ( m_number );
                text.Append ( "Trace " + letter + " is not the active trace" );
            }
            text.Append ( "\r\n  This trace is a " );
            text.Append ( m_traces.GetTraceData ( m_number ).TypeDescription );
            // The collection's description of the trace is appended straight after the type
            // description, with no separator added here.
            text.Append ( m_traces.ToString ( m_number ) );
            
            text.AppendFormat ( "\r\n  {0:S}", m_traces.ToString_Operation ( m_number ) );
            if ( false == m_traces.IsShown ( m_number ) )
            {
                text.Append ( "\r\n  This trace is hidden" );
            }
            else
            {
                if ( 0 == m_traces.GetPlotAxis ( m_number ) )
                {
                    text.Append ( "\r\n  This trace is shown on the primary (left) axis" );
                }
                else
                {
                    text.Append ( "\r\n  This trace is shown on the secondary (right) axis" );
                }
            }
            return text.ToString ();
        }


        /// <summary>
        /// Confirmation text that names the trace by its display letter.
        /// </summary>
        public string GetClearTraceWarning ()
        {
            string letter = FTSCommon.Trace.GetLetterStringFromIndex ( m_number );
            return "This will remove trace " + letter + " and all data in the trace. Proceed?";
        }

        #region Functions

        /// <summary>
        /// True for any axis other than the primary axis 0.
        /// </summary>
        public bool NeedAxisArrow ()
        {
            if ( 0 != m_traces.GetPlotAxis ( m_number ) )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Windows versions with a major number of 5 or lower get ASCII arrows instead of the
        /// Unicode ones. Either way the arrow points left for axis 0 and right for any other axis.
        /// </summary>
        public string GetAxisArrow ()
        {
            if ( Environment.OSVersion.Version.Major > 5 )
            {//greater than XP
                if ( 0 == m_traces.GetPlotAxis ( m_number ) )
                {
                    return "(←)";
                }
                else
                {
                    return "(→)";
                }
            }
            else
            {
                if ( 0 == m_traces.GetPlotAxis ( m_number ) )
                {
                    return "(<-)";
                }
                else
                {
                    return "(->)";
                }
            }
        }
        /// <summary>
        /// An error message longer than three characters takes precedence over the active state.
        /// Traces that are neither in error nor active use the system Control color, so they blend
        /// with the form. GetEdgeColor applies the same order with darker colors.
        /// </summary>
        public System.Drawing.Color GetFillColor ()
        {
            string message = m_traces.GetErrorMessage ( m_number );
            if ( message != null && message.Length > 3 )
            {
                return Color.Red;
            }
            if ( m_traces.IsActive ( m_number ) )
            {
                return Color.CornflowerBlue;
            }
            return System.Drawing.SystemColors.Control;
        }
        public System.Drawing.Color GetEdgeColor ()
        {
            string message = m_traces.GetErrorMessage ( m_number );
            if ( message != null && message.Length > 3 )
            {
                return Color.DarkRed;
            }
            if ( m_traces.IsActive ( m_number ) )
            {
                return Color.SlateBlue;
            }
            return System.Drawing.SystemColors.Control;
        }


        /// <summary>
        /// Samples the function at 65536 equal steps from XMin up to, but not including, XMax.
        /// Example: XMin 0 and XMax 10 give a step of 10/65536, and X runs 0, step, 2·step …
        /// 65535·step, which is 65536 rows. Numbers use invariant "G" formatting, so the decimal
        /// point is '.' in every locale. The capacity of 65536 is only the initial buffer size.
        /// </summary>
        protected string GetTraceDataText ( TraceData_FunctionalData data, string separator )
        {
            StringBuilder text = new StringBuilder ( 65536 );
            string endline = "\r\n";
            text.Append ( "X [" + data.GetXAxisUnit () + "]" + separator );
            text.Append ( "Y [" + data.GetYAxisUnit () + "]" + endline );
            double range = data.XMax () - data.XMin ();
            double max_point = 65536;
            // Each X is computed from XMin plus a step count, so the loop always advances. If XMax
            // equals XMin the step is zero, but the loop condition is false at once and only the
            // header is written.
            double step = ( range ) / max_point;
            double x_value = data.XMin ();
            int step_index = 0;
            // x_value is computed from the step count and copied into x, so the printed X and the
            // X passed to GetValueAtX are the same value.
            for ( double x = x_value;
                  x < data.XMax ();
                  x = x_value = data.XMin () + ( ++step_index ) * step )
            {
                text.Append ( x_value.ToString ( "G", NumberFormatInfo.InvariantInfo ) + separator );
                double y_value = data.GetValueAtX ( x );
                text.Append ( y_value.ToString ( "G", NumberFormatInfo.InvariantInfo ) + endline );
            }
            return text.ToString ();
        }
        /// <summary>
        /// One row per point of the displayed spectrum, in the same layout as the functional
        /// overload.
        /// </summary>
        protected string GetTraceDataText ( TraceData_ArrayData data, string separator )
        {
            // Writes one row per stored point, for indices 0 to Length-1, taking X and Y straight
            // from the displayed spectrum with no resampling.
            ISpectrum spectrum = data.GetDisplayedSpectrum ();
            StringBuilder text = new StringBuilder ( 65536 );
            text.Append ( "X [" + data.GetXAxisUnit () + "]" + separator );
            text.Append ( "Y [" + data.GetYAxisUnit () + "]" + "\r\n" );
            for ( uint index = 0; index < spectrum.Length; index++ )
            {
                text.Append ( spectrum.GetXAtIndex ( index ).ToString ( "G", NumberFormatInfo.InvariantInfo ) + separator );
                text.Append ( spectrum.get_Value ( index ).ToString ( "G", NumberFormatInfo.InvariantInfo ) + "\r\n" );
            }
            return text.ToString ();
        }
        /// <summary>
        /// Public entry point that picks the overload by the kind of data. The header row and the
        /// number format are the same for both.
        /// </summary>
        public string GetTraceDataText ( TraceData data, string separator )
        {
            if ( ( data.IsSpectrum () ) ||
                 ( data.IsInterferogram () ) )
            {
                // Spectra and interferograms go to the array-data overload. Every other kind of
                // data is cast to functional data, so any other type that is not
                // TraceData_FunctionalData throws InvalidCastException.
                return GetTraceDataText ( ( TraceData_ArrayData ) data, separator ); ;
            }
            else
            {
                return GetTraceDataText ( ( TraceData_FunctionalData ) data, separator );
            }
        }
        /// <summary>
        /// Only a trace in the Write operation may be switched to averaging.
        /// </summary>
        public bool CanAverageCurrentOperation ()
        {
            TraceCalculationOption option = m_traces.GetTraceInfo ( m_number ).option;
            return ( option == TraceCalculationOption.TraceCalculation_Write );
        }

        public bool IsAveragedTrace ()
        {
            TraceCalculationOption option = m_traces.GetTraceInfo ( m_number ).option;
            return ( option == TraceCalculationOption.TraceCalculation_Average );
        }

        /// <summary>
        /// Compares the displayed spectrum's current average count with the value recorded by
        /// NotifyOfUpdate. Traces that are not spectra never report a change.
        /// </summary>
        public bool AveragedNumberChanged ()
        {
            TraceData_Spectrum spectrum = m_traces.GetTraceData ( m_number ) as TraceData_Spectrum;
            if ( null == spectrum )
            {//trace is not a spectrum
                return false;
            }

            return ( ( Int32 ) spectrum.GetDisplayedSpectrum ().AverageNum != m_lastAveragedNumber );
        }

        /// <summary>
        /// True only when the option is None and the displayed spectrum's AverageNum is above 1.
        /// Example: option None with AverageNum 10 returns true, while AverageNum 1 returns false.
        /// A non-spectrum trace returns false before its AverageNum is read.
        /// </summary>
        public bool WasAveragedNowFixedTrace ()
        {
            bool
            was_fixed = ( m_traces.GetTraceInfo ( m_number ).option == TraceCalculationOption.TraceCalculation_None ),
            was_averaged = false;

            TraceData_Spectrum spectrum = m_traces.GetTraceData ( m_number ) as TraceData_Spectrum;
            if ( null == spectrum )
            {//trace is not a spectrum
                return false;
            }
            was_averaged = ( spectrum.GetDisplayedSpectrum ().AverageNum > 1 );
            return ( was_fixed && was_averaged );
        }
        /// <summary>
        /// Returns 0 when the trace's update option is not a TraceUpdate_Average.
        /// </summary>
        public uint GetAverageNum ()
        {
            TraceUpdate_Average update = m_traces.GetTraceInfo ( m_number ).UpdateOption () as TraceUpdate_Average;
            if ( null == update )
            {
                return 0;
            }
            return update.AverageNum;
        }
        /// <summary>
        /// Returns false when the trace's update option is not a TraceUpdate_Average.
        /// </summary>
        public bool IsAutoStop ()
        {
            TraceUpdate_Average update = m_traces.GetTraceInfo ( m_number ).UpdateOption () as TraceUpdate_Average;
            if ( null == update )
            {
                return false;
            }
            return update.AverageAndStop;
        }
        /// <summary>
        /// True only when the trace holds array data whose underlying spectrum is an
        /// FTSCommon.FTSpectrum.
        /// </summary>
        public bool IsTraceFromOSA()
        {
            TraceData_ArrayData spectrum = m_traces.GetTraceData (m_number) as TraceData_ArrayData;
            if (null != spectrum && null!= (spectrum.GetSpectrum() as FTSCommon.FTSpectrum))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Tag holds the count as a UInt32 so a click handler can read it back. The number in Name
        /// keeps the name different for each count.
        /// </summary>
        public void SetupAverageMenuItem ( ToolStripMenuItem item, UInt32 averageNumber )
        {
            item.Name = "menu_Average" + averageNumber;
            item.Size = new System.Drawing.Size ( 152, 22 );
            item.Text = averageNumber.ToString ();
            item.ToolTipText = String.Format ( "Sets this trace to be calculated as a running average of the last {0:D} acquisitions", averageNumber );
            item.Tag = averageNumber;
        }
        /// <summary>
        /// Same layout as SetupAverageMenuItem, with its own name prefix and a tooltip for a
        /// fixed-count average.
        /// </summary>
        public void SetupAverageAndStopMenuItem ( ToolStripMenuItem item, UInt32 averageNumber )
        {
            item.Name = "menu_AverageAndStop" + averageNumber;
            item.Size = new System.Drawing.Size ( 152, 22 );
            item.Text = averageNumber.ToString ();
            item.ToolTipText = String.Format ( "Sets this trace to be calculated as an average of {0:D} acquisitions", averageNumber );
            item.Tag = averageNumber;
        }

        #endregion
    }
}
