using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace FTSCommon
{
	public partial class UserSettings
	{
		/// <summary>
		/// Reads settings written by Serialize, given the FTSSettings element or an element holding
		/// it (the UserSettings root of a settings file). Every part missing from the XML keeps its
		/// default; the display starts in spectrum mode with the stored spectrum units.
		/// </summary>
		public UserSettings(XElement serialization)
			: this()
		{
			XElement root = ("FTSSettings" == serialization.Name.LocalName) ? serialization : serialization.Element("FTSSettings");
			if (null == root) {
				return;
			}
			XElement display = root.Element("Display");
			XElement analysis = root.Element("Analysis");
			DeSerializePart(basicSettings, root);
			DeSerializePart(environment, root);
			DeSerializePart(interferogramDisplay, display);
			DeSerializePart(spectrumDisplay, display);
			DeSerializePart(graph, display);
			DeSerializePart(trace, root);
			foreach (UserSettingsElement element in m_analysisSettings.Values) {
				DeSerializePart(element, analysis);
			}
			DeSerializePart(pluginsSettings, root);
			SetXAxisUnit(spectrumDisplay.m_xAxisUnit);
			SetYAxisUnit(0, spectrumDisplay.m_yAxisUnit);
			SetYAxisUnit(1, spectrumDisplay.m_y2AxisUnit);
		}

		private static void DeSerializePart(UserSettingsElement part, XElement parent)
		{
			XElement element = (null == parent) ? null : parent.Element(part.SerializedName());
			if (null != element) {
				part.DeSerialize(element);
			}
		}

		/// <summary>
		/// Makes this a copy of other; the parts are cloned, so the two do not share state.
		/// </summary>
		public void SetTo(UserSettings other)
		{
			screenResolution_DPI = other.screenResolution_DPI;
			spectrumToShow = other.spectrumToShow;
			m_xAxisUnit = other.m_xAxisUnit.Copy();
			m_yAxisUnit = new Unit[] { other.m_yAxisUnit[0].Copy(), other.m_yAxisUnit[1].Copy() };
			zoomOutGraphMode = other.zoomOutGraphMode;
			basicSettings = (BasicDataCollectionSettings)other.basicSettings.Clone();
			spectrumDisplay = (SpectrumDisplaySettings)other.spectrumDisplay.Clone();
			interferogramDisplay = (InterferogramDisplaySettings)other.interferogramDisplay.Clone();
			trace = (TraceSettings)other.trace.Clone();
			pluginsSettings = (PluginsSettings)other.pluginsSettings.Clone();
			graph = (GraphSettings)other.graph.Clone();
			environment = (EnvironmentSettings)other.environment.Clone();
			dataTableBackgroundColor = other.dataTableBackgroundColor;
			dataTableAlternatingColor = other.dataTableAlternatingColor;
			analysisForegroundColor = other.analysisForegroundColor;
			analysisBackgroundColor = other.analysisBackgroundColor;
			m_analysisSettings = new Dictionary<Type, UserSettingsElement>();
			foreach (KeyValuePair<Type, UserSettingsElement> entry in other.m_analysisSettings) {
				m_analysisSettings.Add(entry.Key, (UserSettingsElement)entry.Value.Clone());
			}
			m_dialogConfigurations = (null == other.m_dialogConfigurations) ? null : new Dictionary<Type, XElement>(other.m_dialogConfigurations);
			OnSpectrumXAxisUnitChange = other.OnSpectrumXAxisUnitChange;
		}

		/// <summary>
		/// The y-axis unit of axis 0 (primary) or 1 (secondary), as callers of the yAxisUnit
		/// indexer name it.
		/// </summary>
		public Unit get_yAxisUnit(byte axis)
		{
			return this[axis];
		}

		public void set_yAxisUnit(byte axis, Unit unit)
		{
			this[axis] = unit;
		}
	}
}
