/*
 * Base class for analysis settings limited by an x-axis range. It holds the low limit, high limit
 * and unit, defaulting to 350–2500 in an nm-air unit. It writes them as xMin, xMax and xUnit
 * children of an element whose name the subclass supplies through SerializedName. Subclasses
 * provide Clone and can build it on SetTo, which copies another instance's range.
 */
using System;
using System.Globalization;

using System.Xml.Linq;

namespace FTSCommon
{
	public abstract class XLimitedAnalysisSettings : UserSettingsElement,
													 ISettingsWithXAxisLimits
	{
		protected XAxisRange m_xRange;

		public abstract Object Clone();
		public abstract String SerializedName();

		protected void SetTo(XLimitedAnalysisSettings other)
		{
			m_xRange.Low  = other.m_xRange.Low;
			m_xRange.High = other.m_xRange.High;
			// The unit is taken through Copy() rather than assigned directly.
			m_xRange.Unit = other.m_xRange.Unit.Copy();
		}

		/// <summary>
		/// Constructor
		/// </summary>

		public XLimitedAnalysisSettings()
		{
			// Default values
			m_xRange.Low  = 350.0;
			m_xRange.High = 2500.0;
			m_xRange.Unit = new Unit_X_nm_air();
		}

		public virtual XElement Serialize()
		{
			XElement pwrRange = new XElement(this.SerializedName(),
											 new XElement("xMin", m_xRange.Low.ToString("G", CultureInfo.InvariantCulture)),
											 new XElement("xMax", m_xRange.High.ToString("G", CultureInfo.InvariantCulture)),
											 new XElement("xUnit", m_xRange.Unit.ToInt().ToString("D", CultureInfo.InvariantCulture)) );
			return pwrRange;
		}

		public virtual void DeSerialize(XElement serialization)
		{
			if (null != serialization)
			{
				XElementParser parser = new XElementParser(serialization);

				// A missing xMin or xMax keeps the current limit, while non-numeric text throws.
				parser.TryGetFloatElement("xMin", ref m_xRange.Low);
				parser.TryGetFloatElement("xMax", ref m_xRange.High);

				// If xUnit is missing, the unit becomes the Unit_Unknown identifier instead of
				// keeping the previous unit.
				UInt32 unit = (UInt32) new Unit_Unknown().ToInt();
				parser.TryGetUInt32Element("xUnit", ref unit);
				m_xRange.Unit = Unit.Create((int) unit);
            }
        }

		public virtual XAxisRange xRange
		{
			get
			{
				return m_xRange;
			}

			set
			{
				m_xRange = value;
			}
		}

		/// <summary>
		/// Copies the other instance's range through SetTo and returns this so the call can be
		/// chained.
		/// </summary>
		public XLimitedAnalysisSettings op_Assign(XLimitedAnalysisSettings other)
		{
			this.SetTo(other);
			return this;
		}
	}
}
