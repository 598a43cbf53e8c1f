/*
 * Base for controllers that can take x-axis values from another trace. RegisterTraces records, in
 * trace order, the indices of the traces that TraceContainsXAxisData accepts, and
 * ListPossibleXSourceTraces names them in that same order, so position i in the name list selects
 * m_traceWithXAxisData[i]. The list is a snapshot taken at registration.
 */
using System;
using FTSCommon;

namespace FTSGUI
{
	internal abstract class ManualTraceMathManipulationController_TraceXData : ManualTraceMathManipulationController
	{
		protected UInt16[] m_traceWithXAxisData = null;

		#region interface to Form1 ( beyond what the parent class specifies. )
		public override void RegisterTraces(FTSCommon.TraceCollection t)
		{
			base.RegisterTraces(t);

			UInt16 i;
			UInt16 nValidTraces = 0;
			// The first pass counts matches so the array can be sized exactly, and the second
			// fills it; if only traces 1 and 3 qualify, the array is {1, 3}.
			for (i = 0; i < bcj.Count(); i++)
			{
				if (TraceContainsXAxisData(i))
					++nValidTraces;
			}

			if (nValidTraces != 0)
			{
				this.m_traceWithXAxisData = new UInt16[nValidTraces];
				Int32 current = 0;
				for (i = 0; i < bcj.Count(); i++)
				{
					
					if ( TraceContainsXAxisData( i ) )
					{
						this.m_traceWithXAxisData[current] = i;
						++current;
					}
				}
			}
			else this.m_traceWithXAxisData = null;
		}

		/// <summary>
		/// Extract the list of Traces that contain x-axis data
		/// </summary>
		public String[] ListPossibleXSourceTraces()
		{
			// No qualifying trace gives null, not an empty array.
			if (null == this.m_traceWithXAxisData)
				return null;

			UInt16 i;
			String[] names = new String[this.m_traceWithXAxisData.Length];

			for (i = 0; i < this.m_traceWithXAxisData.Length; i++)
			{
				names[i] = "Trace " + FTSCommon.Trace.GetLetterStringFromIndex(
					this.m_traceWithXAxisData[i]);
			}

			return names;
		}
		#endregion


		#region Local Methods
		/// <summary>
		/// Return true iff the trace contains, or is an x-vs-y spectrum.
		/// </summary>
		protected virtual Boolean TraceContainsXAxisData(UInt16 index)
		{
			if ( bcj.IsEmpty(index) == false && bcj.IsFunction(index) == false)
				return true;
			return false;
		}
		#endregion Local Methods
	}; // class ManualTraceMathManipulationController_TraceXData
} // namespace FTSGUI
