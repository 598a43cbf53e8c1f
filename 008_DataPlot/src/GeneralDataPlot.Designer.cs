using System.Drawing;
using System.Windows.Forms;
using DynaSlider;

namespace DataPlot
{
	public abstract partial class GeneralDataPlot
	{
		/// <summary>
		/// Lays out the controls made by CreateUIComponents: primary Y slider and axis left of the
		/// plot, secondary Y axis and slider right of it, X axis and slider below. Each Y side takes
		/// slider + axis + 10 pixels, the widths ShowSecondaryYAxis works with.
		/// </summary>
		protected void InitializeComponent()
		{
			CreateUIComponents();
			SuspendLayout();
			Size = new Size(600, 400);
			int sliderW = 16, axisW = 60, axisH = 30, side = sliderW + axisW + 10;
			int plotW = Width - 2 * side, plotH = Height - axisH - sliderW;

			dscYAxis1.IsHorizontal = false;
			dscYAxis1.SetBounds(0, 0, sliderW, plotH);
			yAxisCtrl.IsHorizontal = false;
			yAxisCtrl.IsRightAligned = true;
			yAxisCtrl.SetBounds(sliderW + 5, 0, axisW, plotH);
			lpGraph.SetBounds(side, 0, plotW, plotH);
			y2AxisCtrl.IsHorizontal = false;
			y2AxisCtrl.IsRightAligned = false;
			y2AxisCtrl.SetBounds(side + plotW + 5, 0, axisW, plotH);
			dscYAxis2.IsHorizontal = false;
			dscYAxis2.SetBounds(Width - sliderW, 0, sliderW, plotH);
			xAxisCtrl.IsHorizontal = true;
			xAxisCtrl.SetBounds(side, plotH, plotW, axisH);
			dscXAxis.IsHorizontal = true;
			dscXAxis.SetBounds(side, plotH + axisH, plotW, sliderW);

			dscYAxis1.Anchor = yAxisCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			dscYAxis2.Anchor = y2AxisCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			lpGraph.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			xAxisCtrl.Anchor = dscXAxis.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			foreach (DynaSliderControl slider in new DynaSliderControl[] { dscXAxis, dscYAxis1, dscYAxis2 })
			{
				slider.SetRange(0, SliderResolution);
			}
			Controls.AddRange(new Control[] { dscYAxis1, yAxisCtrl, lpGraph, y2AxisCtrl, dscYAxis2, xAxisCtrl, dscXAxis });

			lpGraph.HorizontalDrag += lpGraph_HorizontalDrag;
			lpGraph.VerticalChanged += lpGraph_VerticalChanged;
			lpGraph.VerticalBarChanged += lpGraph_VBarChanged;
			lpGraph.HorizontalBarChanged += lpGraph_HBarChanged;
			dscXAxis.PositionChanged += dscXAxisChanged;
			dscYAxis1.PositionChanged += dscY1AxisChanged;
			dscYAxis2.PositionChanged += dscY2AxisChanged;
			xAxisCtrl.DoubleClick += ShowXAxisOptionDialog;
			yAxisCtrl.DoubleClick += ShowY1AxisOptionDialog;
			y2AxisCtrl.DoubleClick += ShowY2AxisOptionDialog;

			SetGridDensity(m_gridDensityX, AXIS_BOTTOM);
			SetGridDensity(m_gridDensityY, AXIS_LEFT);
			UpdateYAxisUnit();
			ResumeLayout(false);
		}
	}
}
