using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using FTSCommon;

namespace FTSGUI
{
	/// <summary>
	/// Property list of a function trace: its type, expression and range, then one line per
	/// parameter of a parametric function.
	/// </summary>
	internal class TraceInfoGenerator_Function : TraceInfoGenerator
	{
		public TraceInfoGenerator_Function (Trace t)
		{
			trace = t;
			m_numberFormat = NumberFormatInfo.CurrentInfo;
		}

		/// <summary>
		/// The parameter lines depend on the function, so the layout is built from the current
		/// trace and rebuilt by UpdateTracePropertiesList when the function type changes.
		/// </summary>
		public override void SetupTracePropertiesList (ListView A_0)
		{
			A_0.Clear();
			InitializePropertiesList(A_0);
			var function = new ListSection();
			function.header = "Function";
			function.items = new string[] { "Type", "Expression", "Min(X)", "Max(X)" };
			var parameters = new ListSection();
			parameters.header = "Parameters";
			Dictionary<string, double> values = (trace.data as TraceData_FunctionalData)?.GetParameters();
			parameters.items = (values == null) ? new string[0] : new List<string>(values.Keys).ToArray();
			m_layout = new ListLayout();
			m_layout.sections = (parameters.items.Length == 0) ? new ListSection[] { function } : new ListSection[] { function, parameters };
			m_previousType = FunctionType();
			FillListViewWithListLayoutElements(A_0);
			BuildLineDictionary(A_0);
		}

		public override void UpdateTracePropertiesList (ListView A_0)
		{
			TraceData_FunctionalData data = trace.data as TraceData_FunctionalData;
			if (null == data)
			{
				return;
			}
			if (m_lineDictionary == null || m_previousType != FunctionType())
			{
				SetupTracePropertiesList(A_0);
			}
			SetDisplayedValue(A_0, m_lineDictionary["Type"], data.TypeDescription);
			SetDisplayedValue(A_0, m_lineDictionary["Expression"], data.ToString());
			SetDisplayedValue(A_0, m_lineDictionary["Min(X)"], NumberFormat.FormatValue((float)data.XMin(), data.GetXAxisUnit()));
			SetDisplayedValue(A_0, m_lineDictionary["Max(X)"], NumberFormat.FormatValue((float)data.XMax(), data.GetXAxisUnit()));
			Dictionary<string, double> values = data.GetParameters();
			if (values != null)
			{
				foreach (KeyValuePair<string, double> parameter in values)
				{
					int line;
					if (m_lineDictionary.TryGetValue(parameter.Key, out line))
					{
						SetDisplayedValue(A_0, line, parameter.Value.ToString("G6", m_numberFormat));
					}
				}
			}
		}

		Type FunctionType ()
		{
			return (trace.data as TraceData_FunctionalData)?.GetFunction()?.GetType();
		}
	}
}
