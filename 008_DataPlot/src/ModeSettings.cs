/*
 * Groups one mode's display settings and markers; each reference stays null until assigned.
 */
namespace DataPlot
{
	public class ModeSettings
	{
		public DisplaySettings m_displaySettings;
		public LineMarkerCollection m_lineMarkers;
		public LevelMarkerCollection m_levelMarkers;

		public ModeSettings()
		{
			m_displaySettings = null;
			m_lineMarkers = null;
			m_levelMarkers = null;
		}
	}
}
