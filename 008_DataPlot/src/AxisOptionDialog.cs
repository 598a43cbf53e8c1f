/*
 * Builds the axis dialog in code on top of AxisOptionDialog_Logic. AddRow creates each numeric row
 * and sends user edits to a logic handler. Load fills every control from the logic while
 * m_fUpdatingNud is set, so that filling them triggers no handler. OK writes the range, lock, grid
 * density and tick mode back to the logic, and Cancel calls OnCancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DataPlot
{
	/// <summary>
	/// Axis properties dialog: range as min/max or as center/span, value per division, grid
	/// density, lock and tick marks. The values live in AxisOptionDialog_Logic; on OK the range
	/// comes from center/span if those were edited last, otherwise from min/max.
	/// </summary>
	public class AxisOptionDialog : Form
	{
		/// <summary>
		/// The public properties read and write this object; the controls are filled from it in
		/// Load, so values must be set before the dialog is shown.
		/// </summary>
		private AxisOptionDialog_Logic m_logic;
		private NumericUpDown nudMin, nudMax, nudCenter, nudSpan, nudDivision, nudGridDensity;
		private Label lblDivisionUnit;
		private List<Label> m_unitLabels = new List<Label>();
		private CheckBox cbLocked;
		/// <summary>
		/// Both radio buttons sit directly on the form, so checking one unchecks the other.
		/// </summary>
		private RadioButton rbMinMax, rbTickMarks;
		// Set while the dialog itself writes the controls, so that only user edits reach the logic.
		private bool m_fUpdatingNud;

		public AxisOptionDialog(int inputPrefixOrder, int prefixOrder, bool usePrefix, int divNum)
		{
			m_logic = new AxisOptionDialog_Logic(inputPrefixOrder, prefixOrder, usePrefix, divNum);
			InitializeComponent();
		}

		public double AxisMin { get { return m_logic.m_axisMin; } set { m_logic.m_axisMin = value; } }
		public double AxisMax { get { return m_logic.m_axisMax; } set { m_logic.m_axisMax = value; } }
		public bool ShowTickMarks { get { return m_logic.m_showTickMarks; } set { m_logic.m_showTickMarks = value; } }
		public bool LockedAxis { get { return m_logic.m_lockedAxis; } set { m_logic.m_lockedAxis = value; } }
		public int DivisionNum { get { return m_logic.m_axisDivNum; } }

		public void SetUnit(string unit, string diffUnit)
		{
			m_logic.m_unit = unit;
			m_logic.m_diffUnit = diffUnit;
		}

		public void SetAxisLimits(float minLimit, float maxLimit)
		{
			m_logic.m_axisMinLimit = minLimit;
			m_logic.m_axisMaxLimit = maxLimit;
		}

		/// <summary>
		/// The handlers name controls that are created in later lines; this works because a
		/// delegate reads the fields when it runs, not when it is created.
		/// </summary>
		private void InitializeComponent()
		{
			nudMin = AddRow("Minimum", 12, true, delegate { m_logic.OnUserChangeMinValue(nudMin, nudMax, nudDivision); });
			nudMax = AddRow("Maximum", 40, true, delegate { m_logic.OnUserChangeMaxValue(nudMin, nudMax, nudDivision); });
			nudCenter = AddRow("Center", 78, true, delegate { m_logic.OnUserChangeCenterValue(nudCenter, nudSpan); });
			nudSpan = AddRow("Span", 106, true, delegate { m_logic.OnUserChangeSpanValue(nudCenter, nudSpan); });
			nudDivision = AddRow("Value per division", 144, false, delegate { m_logic.OnUserChangeDivisionValue(nudMin, nudMax, nudDivision); });
			nudDivision.Maximum = 1000000000;
			lblDivisionUnit = new Label { Location = new Point(240, 146), AutoSize = true };
			nudGridDensity = AddRow("Grid divisions", 172, false, null);
			nudGridDensity.DecimalPlaces = 0;
			cbLocked = new CheckBox { Text = "Lock axis", Location = new Point(12, 204), AutoSize = true };
			rbMinMax = new RadioButton { Text = "Show min/max only", Location = new Point(12, 230), AutoSize = true };
			rbTickMarks = new RadioButton { Text = "Show tick marks", Location = new Point(160, 230), AutoSize = true };
			Button btnOK = new Button { Text = "OK", Location = new Point(156, 264) };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(240, 264) };
			btnOK.Click += delegate
			{
				if (m_logic.m_curModifiedNud == nudCenter)
					m_logic.SetDisplayRange_CenterSpan(nudCenter.Value, nudSpan.Value);
				else
					m_logic.SetDisplayRange_MinMax(nudMin.Value, nudMax.Value);
				m_logic.SetLockedAxis(cbLocked.Checked);
				m_logic.SetGridDensity(nudGridDensity.Value);
				m_logic.SetShowTickMarks(rbTickMarks.Checked);
				DialogResult = DialogResult.OK;
			};
			btnCancel.Click += delegate { m_logic.OnCancel(); DialogResult = DialogResult.Cancel; };
			Controls.AddRange(new Control[] { lblDivisionUnit, cbLocked, rbMinMax, rbTickMarks, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(330, 298);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Load += delegate
			{
				m_fUpdatingNud = true;
				m_logic.InitControl_Min(nudMin);
				m_logic.InitControl_Max(nudMax);
				m_logic.InitControl_Center(nudCenter);
				m_logic.InitControl_Span(nudSpan);
				m_logic.InitControl_Divisions(nudDivision);
				m_logic.InitControl_GridDensity(nudGridDensity);
				m_logic.InitControl_LockedAxis(cbLocked);
				m_logic.InitControl_ShowMinMax(rbMinMax);
				m_logic.InitControl_ShowTickMarks(rbTickMarks);
				m_unitLabels.ForEach(l => l.Text = m_logic.GetUnitString());
				lblDivisionUnit.Text = m_logic.GetDivisionUnitString();
				m_fUpdatingNud = false;
			};
		}

		/// <summary>
		/// Adds a caption and a numeric control at height y (with a unit label if withUnit); a user
		/// edit runs onUserChange, whose own writes to the controls do not trigger further edits.
		/// </summary>
		private NumericUpDown AddRow(string caption, int y, bool withUnit, Action onUserChange)
		{
			// Until the logic's InitControl calls run in Load, the control keeps the NumericUpDown
			// default range of 0 to 100.
			NumericUpDown nud = new NumericUpDown { Location = new Point(130, y), Width = 100, DecimalPlaces = 4 };
			nud.ValueChanged += delegate
			{
				// The grid density row has no handler, so its edits reach the logic only when OK
				// is pressed.
				if (m_fUpdatingNud || onUserChange == null)
					return;
				// Setting the flag first stops the handler's own writes to other rows from
				// re-entering it; finally clears the flag even if the handler throws.
				m_fUpdatingNud = true;
				try { onUserChange(); }
				finally { m_fUpdatingNud = false; }
			};
			Controls.Add(new Label { Text = caption, Location = new Point(12, y + 2), AutoSize = true });
			Controls.Add(nud);
			if (withUnit)
			{
				// Load gives all of these labels the same GetUnitString text; the division row
				// uses lblDivisionUnit instead.
				m_unitLabels.Add(new Label { Location = new Point(240, y + 2), AutoSize = true });
				Controls.Add(m_unitLabels[m_unitLabels.Count - 1]);
			}
			return nud;
		}
	}
}
