/*
 * Builds the cursor dialog's marker-editing controls from plot geometry and turns what the user
 * enters back into a marker position. The abstract base holds the state the caller fills in: axis
 * units, full and zoomed display rectangles, and this marker's and the other marker's positions.
 * It also supplies value clamping and the primary-to-secondary axis mapping. Each mode subclass
 * hides the controls it doesn't use and sets the ranges and values of the rest. The caller runs
 * the Init methods, then calls UpdateMarkerPosition to read the edited value back into
 * m_markerPosition.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace DataPlot
{
	#region CursorDialog_Logic
	public abstract class CursorDialog_Logic
	{
		public Unit XAxisUnit;
		public Unit Y1AxisUnit;
		public Unit Y2AxisUnit;

		public bool m_fShowY2;

		public RectangleF FullDisplayArea1;
		public RectangleF FullDisplayArea2;

		public RectangleF ZoomDisplayArea1;
		public RectangleF ZoomDisplayArea2;

		/// <summary>
		/// Picks the marker numbers shown in the relative labels: index 0 shows 2 in line mode and
		/// 4 in level mode, and any other index shows 1 or 3.
		/// </summary>
		public uint m_markerIndex;

		public double m_markerPosition;

		public double m_otherMarkerPosition;
		public double m_otherMarkerPosition2;

		public bool m_otherMarkerEnabled;
		
		protected int windowWidth;
		protected int windowHeight;

		public abstract void InitControl_LineMarkersGroupBox(GroupBox lineMarkerBox);

		public abstract void InitControl_LevelMarkersGroupBox(GroupBox levelMarkerBox);

		public abstract void InitControls_PrimaryAxis(NumericUpDown nudPrimary, Label lblUnit, Label lblDescription);

		public abstract void InitControls_SecondaryAxis(NumericUpDown nudSecondary, Label lblUnit, Label lblDescription);

		public abstract void InitControls_RelativeLevel(NumericUpDown nudRelativePrimary, NumericUpDown nudRelativeSecondary, Label lblDescription);

		public abstract void InitControls_AbsolutePosition(NumericUpDown nudAbsolutePosition, Label lblUnit);

		public abstract void InitControls_RelativePosition(NumericUpDown nudRelativePosition, Label lblDescription, Label lblUnit);

		public abstract void UpdateMarkerPosition(NumericUpDown nudPosition);

		public CursorDialog_Logic()
		{
			// The size defaults to 10 by 10 until SetWindowSize is called.
			windowWidth = 10;
			windowHeight = 10;
		
			m_otherMarkerEnabled = false;
			m_otherMarkerPosition = 0;
			m_otherMarkerPosition2 = 0;
		}	
		
		public void SetWindowSize(int width, int height)
		{
			windowWidth = width;
			windowHeight = height;
		}		

		public void InitSecondaryValue(NumericUpDown nudPrimary, NumericUpDown nudSecondary)
		{
			// Nothing is written unless m_fShowY2 is set, so the secondary control keeps its
			// earlier value.
			if(m_fShowY2)
			{
				int ny1Prefix = UserSettings.GetSuitablePrefixOrder(ZoomDisplayArea1.Bottom, Y1AxisUnit.PrefixOrder());
				int ny2Prefix = UserSettings.GetSuitablePrefixOrder(FullDisplayArea2.Bottom, Y2AxisUnit.PrefixOrder());

				// The factor is 1/10^(chosen prefix - unit prefix). For example, a chosen order of
				// 3 with a unit order of 0 gives 0.001, so 2500 in data units displays as 2.5.
				decimal realMagnitude1 = (decimal)(1/Math.Pow(10, ny1Prefix-Y1AxisUnit.PrefixOrder()));
				decimal realMagnitude2 = (decimal)(1/Math.Pow(10, ny2Prefix-Y2AxisUnit.PrefixOrder()));

				decimal rangeY1 = (decimal)(ZoomDisplayArea1.Bottom-ZoomDisplayArea1.Top) * realMagnitude1;
				decimal minY1   = (decimal)(ZoomDisplayArea1.Top) * realMagnitude1;

				// This normalises the primary value to a 0-to-1 fraction of the zoomed Y1 span. If
				// the span has zero height, the decimal division throws DivideByZeroException.
				decimal y1 = (nudPrimary.Value-minY1)/rangeY1;
		
				decimal rangeY2 = (decimal)(ZoomDisplayArea2.Bottom-ZoomDisplayArea2.Top);
				decimal minY2   = (decimal)(ZoomDisplayArea2.Top);

				// The fraction is placed on the zoomed Y2 span before scaling. With Y1 from 0 to
				// 100, a primary value of 25 and Y2 from -10 to 10, this gives (-10 + 0.25*20) =
				// -5 at a factor of 1.
				decimal y2 = (minY2 + y1*rangeY2)*realMagnitude2;

				SetNudValue(nudSecondary, y2);
			}
		}

		/// <summary>
		/// NumericUpDown.Value throws ArgumentOutOfRangeException outside [Minimum, Maximum], so
		/// the value is clamped instead. For example, 80 against a Maximum of 50 stores 50. Minimum
		/// and Maximum must already be set before this is called.
		/// </summary>
		public void SetNudValue(NumericUpDown nud, decimal newValue)
		{
			try
			{
				nud.Value = newValue;
			}
			catch(ArgumentOutOfRangeException)
			{
				if(newValue >= nud.Maximum)
					nud.Value = nud.Maximum;
				else
					nud.Value = nud.Minimum;			
			}
		}
	}
	#endregion // CursorDialog_Logic

	#region CursorDialog_Logic_LineMarkerMode
	public partial class CursorDialog_Logic_LineMarkerMode : CursorDialog_Logic
	{
		public CursorDialog_Logic_LineMarkerMode() 
		{
		}

		public override void InitControl_LineMarkersGroupBox(GroupBox lineMarkerBox)
		{
			;
		}

		public override void InitControl_LevelMarkersGroupBox(GroupBox levelMarkerBox)
		{
			levelMarkerBox.Visible = false;
		}

		public override void InitControls_PrimaryAxis(NumericUpDown nudPrimary, Label lblUnit, Label lblDescription)
		{
			nudPrimary.Visible = false;
			lblUnit.Visible = false;
			lblDescription.Visible = false;
		}

		public override void InitControls_SecondaryAxis(NumericUpDown nudSecondary, Label lblUnit, Label lblDescription)
		{
			nudSecondary.Visible = false;
			lblUnit.Visible = false;
			lblDescription.Visible = false;
		}

		public override void InitControls_RelativeLevel(NumericUpDown nudRelativePrimary, NumericUpDown nudRelativeSecondary, Label lblDescription)
		{
			nudRelativePrimary.Visible = false;
			nudRelativeSecondary.Visible = false;
			lblDescription.Visible = false;
		}

		public override void InitControls_RelativePosition(NumericUpDown nudRelativePosition, Label lblDescription, Label lblUnit)
		{
			// modify the nudRelativePosition properties
			if(m_otherMarkerEnabled)
			{
				nudRelativePosition.Enabled = true;

				// The range is the full X extent shifted by the other marker. With Left 0, Right
				// 1000 and the other marker at 300, the range is -300 to 700, and a marker at 450
				// shows 150.
				nudRelativePosition.Minimum = (decimal)(FullDisplayArea1.Left - m_otherMarkerPosition);
				nudRelativePosition.Maximum = (decimal)(FullDisplayArea1.Right - m_otherMarkerPosition);

				decimal relativeValue = (decimal)(m_markerPosition - m_otherMarkerPosition);

				SetNudValue(nudRelativePosition, relativeValue);

			}
			else
			{
				// The control is disabled rather than hidden, so its unit and description labels
				// are still filled in below.
				nudRelativePosition.Enabled = false;
			}

			lblUnit.Text = XAxisUnit.ToString();

			int markerNumber = m_markerIndex == 0? 2 : 1;
			lblDescription.Text = string.Format("Position Relative Marker {0:D}", markerNumber);
		}

		public override void UpdateMarkerPosition(NumericUpDown nudPosition)
		{
			decimal x = nudPosition.Value;
			// Line mode stores the control value unscaled as the X position.
			m_markerPosition = (double) x;
		}
	}
	#endregion // CursorDialog_Logic_LineMarkerMode

	#region CursorDialog_Logic_LevelMarkerMode
	public class CursorDialog_Logic_LevelMarkerMode : CursorDialog_Logic
	{
		/// <summary>
		/// This holds the scale between stored data values and displayed values. Only element 0
		/// (Y1) is read here. It starts at 1, so UpdateMarkerPosition passes values through
		/// unchanged until an Init method sets a prefix factor.
		/// </summary>
		protected double[] m_magnitude;

		public CursorDialog_Logic_LevelMarkerMode() 
		{
			m_magnitude = new double[2];
			m_magnitude[0] = 1;
			m_magnitude[1] = 1;
		}

		public override void InitControl_LineMarkersGroupBox(GroupBox lineMarkerBox)
		{
			lineMarkerBox.Visible = false;
		}

		public override void InitControl_LevelMarkersGroupBox(GroupBox levelMarkerBox)
		{
		}

		public override void InitControls_PrimaryAxis(NumericUpDown nudPrimary, Label lblUnit, Label lblDescription)
		{
			// modify the nudCommon properties
			if(Y1AxisUnit.IsLinearPower())
			{
				int yPrefix = UserSettings.GetSuitablePrefixOrder(ZoomDisplayArea1.Bottom, Y1AxisUnit.PrefixOrder());

				SetUnitLabelText(lblUnit, yPrefix);

				// The factor is also kept for UpdateMarkerPosition, which multiplies by it to undo
				// the scaling. For example, with a factor of 1000, a position of 2500 shows as
				// 2.5, and 2.5 is stored back as 2500.
				m_magnitude[0] = Math.Pow(10, yPrefix-Y1AxisUnit.PrefixOrder());
				double realMagnitude = 1/m_magnitude[0];
				
				nudPrimary.Minimum = (decimal)(FullDisplayArea1.Top * realMagnitude);
				nudPrimary.Maximum = (decimal)(FullDisplayArea1.Bottom * realMagnitude);

				// The assignment is clamped, so a marker outside the full area is shown at the
				// nearest bound.
				SetNudValue(nudPrimary, (decimal)(m_markerPosition*realMagnitude));
			}
			else
			{
				// In this branch m_magnitude[0] is left as it was, and both range and value are in
				// raw data units.
				nudPrimary.Minimum = (decimal)(FullDisplayArea1.Top);
				nudPrimary.Maximum = (decimal)(FullDisplayArea1.Bottom);				
	
				if(m_markerPosition >= FullDisplayArea1.Top && m_markerPosition <= FullDisplayArea1.Bottom)
				{
					nudPrimary.Value = (decimal)m_markerPosition;
				}
				else
				{
					// Unlike the linear branch, an out-of-range marker is shown at Minimum here,
					// not at the nearest bound.
					nudPrimary.Value = nudPrimary.Minimum;
				}

				lblUnit.Text = "[" + Y1AxisUnit.ToString() + "]";
			}
		}

		public override void InitControls_SecondaryAxis(NumericUpDown nudSecondary, Label lblUnit, Label lblDescription)
		{
			nudSecondary.Visible = false;
			lblUnit.Visible = false;
			lblDescription.Visible = false;
		}

		public override void InitControls_RelativeLevel(NumericUpDown nudRelativePrimary, NumericUpDown nudRelativeSecondary, Label lblDescription)
		{
			// modify the nudRelativePrimary properties
			if(m_otherMarkerEnabled)
			{
				nudRelativePrimary.Enabled = true; 

				int markerNumber = m_markerIndex == 0? 4 : 3;
				lblDescription.Text = string.Format("Position Relative Marker {0:D}", markerNumber);

				decimal relativeValue = 0;

				if(Y1AxisUnit.IsLinearPower())
				{
					int yPrefix = UserSettings.GetSuitablePrefixOrder(ZoomDisplayArea1.Bottom, Y1AxisUnit.PrefixOrder());

					// This repeats the factor calculation from InitControls_PrimaryAxis, so the
					// relative control and UpdateMarkerPosition use the same scale whichever Init
					// method runs last.
					m_magnitude[0] = Math.Pow(10, yPrefix-Y1AxisUnit.PrefixOrder());
					double realMagnitude = 1/m_magnitude[0];
					
					// Both the offset range and the value are measured from the other marker, then
					// scaled. For example, with Top 0, Bottom 100, the other marker at 40 and a
					// factor of 1, the range is -40 to 60.
					nudRelativePrimary.Minimum = (decimal)((FullDisplayArea1.Top - m_otherMarkerPosition) * realMagnitude);
					nudRelativePrimary.Maximum = (decimal)((FullDisplayArea1.Bottom - m_otherMarkerPosition) * realMagnitude);

					relativeValue = (decimal)((m_markerPosition - m_otherMarkerPosition) * realMagnitude);
				}
				else
				{
					nudRelativePrimary.Minimum = (decimal)(FullDisplayArea1.Top - m_otherMarkerPosition);
					nudRelativePrimary.Maximum = (decimal)(FullDisplayArea1.Bottom - m_otherMarkerPosition);

					relativeValue = (decimal)(m_markerPosition - m_otherMarkerPosition);
				}

				SetNudValue(nudRelativePrimary, relativeValue);
			}
			else
			{
				// With no other marker, the relative controls are hidden rather than disabled.
				nudRelativePrimary.Visible = false;
				nudRelativeSecondary.Visible = false;
				lblDescription.Visible = false;
			}
		}

		public override void InitControls_AbsolutePosition(NumericUpDown nudAbsolutePosition, Label lblUnit)
		{
			nudAbsolutePosition.Visible = false;
			lblUnit.Visible = false;
		}

		public override void InitControls_RelativePosition(NumericUpDown nudRelativePosition, Label lblDescription, Label lblUnit)
		{
			nudRelativePosition.Visible = false;
			lblUnit.Visible = false;
			lblDescription.Visible = false;
		}

		public override void UpdateMarkerPosition(NumericUpDown nudPosition)
		{
			decimal y = nudPosition.Value;
			// The displayed value is converted back to data units through the factor set by the
			// last Init call for the primary axis or relative level.
			m_markerPosition = (double) y * m_magnitude[0];
		}

		protected void SetUnitLabelText(Label lblUnit, int refLevelOrder)
		{
			// The label combines the SI prefix for the chosen order with "W" in brackets.
			lblUnit.Text = "[" + Unit.GetSIPrefix(refLevelOrder) + "W]";
		}
	}
	#endregion  // CursorDialog_Logic_LevelMarkerMode

}
