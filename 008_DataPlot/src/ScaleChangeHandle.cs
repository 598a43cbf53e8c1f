/*
 * Callback types signalling a horizontal scale change or a vertical one for one axis.
 */
namespace DataPlot
{
public delegate void HorizontalScaleChangeHandle();
public delegate void VerticalScaleChangeHandle(uint axis);
}
