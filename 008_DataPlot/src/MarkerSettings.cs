/*
 * Callback types reporting new values from movable line and level markers.
 */
namespace DataPlot
{
	public delegate void MovableLineMarkerValueChanged(double newValue);
	public delegate void MovableLevelMarkerValueChanged(double newValue1, double newValue2);
}
