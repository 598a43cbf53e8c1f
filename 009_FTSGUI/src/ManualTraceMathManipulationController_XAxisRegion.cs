/*
 * Base for controllers that work on an x-axis subrange of the active trace. The GUI registers the
 * line markers, display settings and fixed markers before use. GetCurrentMathRegionIndex then
 * offers the marker span and the displayed zoom range in a dialog and stores the chosen limits
 * together with the active trace's x unit.
 */
using System;
using System.Windows.Forms;

using DortaTo;

using FTSCommon;
using DataPlot;
using GraphAxes;
using LinePlot;

namespace FTSGUI
{
	internal abstract class ManualTraceMathManipulationController_XAxisRegion : ManualTraceMathManipulationController
	{
		protected LineMarkerCollection m_lineMarkers;
		protected DataPlot.DisplaySettings m_displaySettings;
		protected FTSCommon.FixedMarker m_fixedMarkers;
		protected double m_limitLow;
		protected double m_limitHigh;
		protected FTSCommon.Unit m_limitUnit;

		
		#region Setup
		public virtual void RegisterLineMarkers(LineMarkerCollection t)
		{
			this.m_lineMarkers = t;
		}
		public virtual void RegisterDisplaySettings(DataPlot.DisplaySettings settings)
		{
			this.m_displaySettings = settings;
		}
		public virtual void RegisterFixedMarkers(FTSCommon.FixedMarker markers)
		{
			this.m_fixedMarkers = markers;
		}
		#endregion



		/// <summary>
		/// Get the x-axis subrange to operate on. Throws OperationCanceledException if cancelled by user.
		/// </summary>
		protected void GetCurrentMathRegionIndex()
		{
			QueryMathRegionDialog dlg = new QueryMathRegionDialog();
			// Marker bounds are passed only when all markers are enabled, and are ordered so low
			// is not above high whichever marker lies left.
			if ((this.m_lineMarkers.AreAllEnabled()))
			{
				dlg.m_markerLow = Math.Min(this.m_lineMarkers[0].Position, this.m_lineMarkers[1].Position);
				dlg.m_markerHigh = Math.Max(this.m_lineMarkers[0].Position, this.m_lineMarkers[1].Position);
			}
			dlg.m_displayedLowX = this.m_displaySettings.zoomRangeX.min;
			dlg.m_displayedHighX = this.m_displaySettings.zoomRangeX.max;
			dlg.spec = bcj.GetDisplayedSpectrum(bcj.ActiveTraceIdx);
			if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
				throw new OperationCanceledException();

			this.m_limitLow = dlg.m_selectedLowX;
			this.m_limitHigh = dlg.m_selectedHighX;
			// The limits are x values, not sample indices, so the active trace's x unit is stored
			// alongside them.
			m_limitUnit = bcj.GetTraceData(bcj.ActiveTraceIdx).GetXAxisUnit();
		}
	}; // class ManualTraceMathManipulationController_XAxisRegion
}; // namespace FTSGUI
