/*
 * Base for the trace property panels. A subclass describes its rows as a ListLayout of sections.
 * FillListViewWithListLayoutElements writes one header row per section, followed by one row per
 * item. BuildLineDictionary then records each item's row index under its name, so value updates
 * can find their row without searching. The layout must be filled before the dictionary is built,
 * and the trace must be set before any name, comment or status accessor runs. Helpers turn type
 * codes and packed dates and times into display text.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using FTSCommon;

namespace FTSGUI
{
	/// <summary>
	/// Generates a List View with all trace info properties.
	/// </summary>
	internal abstract class TraceInfoGenerator : ListViewController
	{
		/// <summary>
		/// Runtime type of the spectrum the current rows were built for; the spectrum subclass
		/// compares it with the displayed spectrum to decide whether to rebuild the layout.
		/// </summary>
		protected Type m_previousType;
		/// <summary>The trace this class represents.</summary>
		protected Trace trace;
		/// <summary>The layout of the list box.</summary>
		protected ListLayout m_layout;
		/// <summary>Dictionary of the line index in the list box. Dictionary elements are keyed with the item name.</summary>
		protected Dictionary<string, int> m_lineDictionary;
		/// <summary>
		/// Number format for numeric cells; nothing here assigns it, and the spectrum subclass sets
		/// it in its constructor.
		/// </summary>
		protected NumberFormatInfo m_numberFormat;

		public abstract void SetupTracePropertiesList(ListView A_0);
		public abstract void UpdateTracePropertiesList(ListView A_0);
		protected class ListSection
		{
			public string header;
			public string[] items;
		}
		protected class ListLayout
		{
			/// <summary>The sections that indicate where the headers are placed and how many items are in each section.</summary>
			public ListSection[] sections;
		}

		public virtual void UpdateTrace (Trace t)
		{
			trace = t;
		}

		public virtual string TraceName ()
		{
			return trace.data.GetName();
		}

		public virtual string TraceComment ()
		{
			return trace.data.GetComment();
		}

		public virtual void SetTraceName (string A_0)
		{
			trace.data.SetName(A_0);
		}

		public virtual void SetTraceComment (string A_0)
		{
			trace.data.SetComment(A_0);
		}

		/// <summary>
		/// Prefers the trace's last error text when it is longer than three characters; a null,
		/// empty or short message falls back to the update option's operation text. The parameter
		/// hides the trace field.
		/// </summary>
		protected string GetTraceUpdateString (Trace trace)
		{
			if (trace.lastErrorMessage != null && trace.lastErrorMessage.Length > 3)
			{
				return trace.lastErrorMessage;
			}
			return trace.UpdateOption().ToString_Operation();
		}

		public string GetTraceUpdateString ()
		{
			if (trace.lastErrorMessage != null && trace.lastErrorMessage.Length > 3)
			{
				return trace.lastErrorMessage;
			}
			return trace.UpdateOption().ToString_Operation();
		}

		#region Setup List

		protected void FillListViewWithListLayoutElements (ListView A_0)
		{
			A_0.Items.Clear();
			// Running row index shared by headers and items: sections of 6 and 9 items fill rows 0
			// to 16, with the headers at rows 0 and 7.
			int num = 0;
			ListSection[] sections = m_layout.sections;
			int num2 = 0;
			while (num2 < sections.Length)
			{
				ListSection listSection = sections[num2];
				int nextLineIndex;
				A_0.Items.Add(this.GetNewListViewHeaderItem(listSection.header, nextLineIndex = num++));
				string[] items = listSection.items;
				for (int i = 0; i < items.Length; i++)
				{
					string itemName = items[i];
					A_0.Items.Add(this.GetNewListViewItem(itemName, nextLineIndex = num++));
				}
				num2++;
			}
		}

		protected void BuildLineDictionary (ListView A_0)
		{
			// Only item names are keyed, not headers, and Dictionary.Add throws if an item name
			// appears twice across sections. Indices are read back from the filled list, so this
			// must run after FillListViewWithListLayoutElements.
			m_lineDictionary = new Dictionary<string, int>(A_0.Items.Count);
			ListSection[] sections = m_layout.sections;
			for (int i = 0; i < sections.Length; i++)
			{
				ListSection listSection = sections[i];
				string[] items = listSection.items;
				for (int j = 0; j < items.Length; j++)
				{
					string name = items[j];
					m_lineDictionary.Add(name, GetIndexOfProperty(A_0, name));
				}
			}
		}

		protected String FormatType (ushort type)
		{
			// Codes 0 to 6 have names; any other code reads "Unknown".
			switch (type)
			{
			case 0:
				return "Interferogram";
			case 1:
				return "Emission spec";
			case 2:
				return "Transmittance spec";
			case 3:
				return "Absorbance spec";
			case 4:
				return "Kubelka-Munk";
			case 5:
				return "Reflectance spec";
			case 6:
				return "Log(1/R)";
			default:
				return "Unknown";
			}
		}

		protected String FormatDate (uint spectrumDate)
		{
			// Splits a packed eight-digit value by integer division: 12345678 gives 1234, then
			// 123456 - 123400 = 56, then 12345678 - 5600 - 12340000 = 78, printed as "1234.56.78".
			int DD = (int)System.Math.Floor((double)(spectrumDate / 10000));
			int MM = (int)(System.Math.Floor((double)(spectrumDate / 100)) - DD * 100);
			int YYYY = (int)(System.Math.Floor((double)spectrumDate) - MM * 100 - DD * 10000);
			return string.Format("{0:D4}.{1:D2}.{2:D2}", DD, MM, YYYY);
		}

		protected String FormatTime (uint spectrumTime, uint spectrumGMTTime)
		{
			// Local time first, then the GMT time in brackets, both through the same formatter.
			return DateTime_SpectrumFormat.ToString(spectrumTime) + " (" +
				   DateTime_SpectrumFormat.ToString(spectrumGMTTime) + " GMT)";
		}

		#endregion
	}
}
