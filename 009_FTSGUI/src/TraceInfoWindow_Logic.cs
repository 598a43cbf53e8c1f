/*
 * Front for the trace information window. SetTrace picks the generator class from the trace's
 * data: a spectrum generator for array data and a function generator otherwise. Every other method
 * forwards to that generator, so SetTrace must run first.
 */
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
	/// <summary>
	/// Generates a Trace Information Window that shows information about an opened trace.
	/// </summary>
	internal class TraceInfoWindow_Logic : ListViewController
	{
		public bool m_userChangedFunctionName;
		public bool m_userChangedTraceName;
		public bool m_userChangedFunctionComment;
		public bool m_userChangedTraceComment;
		private TraceInfoGenerator m_infoGenerator;

		public void SetTrace (Trace t)
		{
			if (null != t.data as TraceData_ArrayData)
			{
				// A generator of the right class is kept and only given the new trace, so a kept
				// spectrum generator rebuilds rows only if the new spectrum's type differs. A
				// newly built spectrum generator has no recorded type, so its first update builds
				// the rows.
				if (m_infoGenerator == null || m_infoGenerator.GetType() != typeof(TraceInfoGenerator_Spectrum))
				{
					this.m_infoGenerator = new TraceInfoGenerator_Spectrum(t);
					return;
				}
				this.m_infoGenerator.UpdateTrace(t);
			}
			else
			{
				if (m_infoGenerator == null || m_infoGenerator.GetType() != typeof(TraceInfoGenerator_Function))
				{
					this.m_infoGenerator = new TraceInfoGenerator_Function(t);
					return;
				}
				this.m_infoGenerator.UpdateTrace(t);
			}
		}

		public void SetupTracePropertiesList (ListView lv)
		{
			m_infoGenerator.SetupTracePropertiesList(lv);
		}

		public void UpdateTracePropertiesList (ListView lv)
		{
			m_infoGenerator.UpdateTracePropertiesList(lv);
		}

		public string GetTraceUpdateString ()
		{
			return m_infoGenerator.GetTraceUpdateString();
		}

		public string GetTraceName ()
		{
			return m_infoGenerator.TraceName();
		}

		public string GetTraceComment ()
		{
			return m_infoGenerator.TraceComment();
		}

		public void SetTraceName (string s)
		{
			m_infoGenerator.SetTraceName(s);
		}

		public void SetTraceComment (string s)
		{
			m_infoGenerator.SetTraceComment(s);
		}
	}
}
