/*
 * Holds the power threshold for color analysis as a value plus unit, defaulting to 1e-9 in a mW
 * unit. It converts to and from an XML element named ColorAnalysis that has a single Threshold
 * child. Only the numeric value goes into and comes back from XML; the unit stays whatever the
 * constructor or the thresholdUnit setter gave it.
 */
using System.Globalization;

using System.Xml.Linq;



namespace FTSCommon
{
	public class ColorAnalysisSettings : UserSettingsElement,
		                                 ISettingsWithThreshold
	{
		private ValueWithUnit m_threshold;

		// ---------------------------------------------------------------------

		private void SetTo(ColorAnalysisSettings other)
		{
			m_threshold = other.m_threshold;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public ColorAnalysisSettings()
		{
			// Default values: 1e-9 mW
			m_threshold.Value = 0.000000001;
			m_threshold.Unit = new Unit_Y_mW();
		}

		/// <summary>
		/// Clone method
		/// </summary>
		public virtual object Clone()
		{
			ColorAnalysisSettings clonedObject = new ColorAnalysisSettings();
			// The clone starts from the defaults and then takes this instance's threshold, so both
			// its value and its unit come from this object.
			clonedObject.m_threshold = this.m_threshold;

			return (object)clonedObject;
		}

		public virtual string SerializedName()
		{
			return "ColorAnalysis";
		}

		public virtual XElement Serialize()
		{
			// Threshold for color analysis
			double threshold = m_threshold.Value;
			// The "G" format with invariant culture always writes a '.' decimal separator. This
			// matches the invariant parse in XElementParser.TryGetFloatElement, so a threshold of
			// 1e-9 is written as "1E-09" and reads back the same.
			XElement THRESHOLD = new XElement("Threshold",
											  threshold.ToString("G", CultureInfo.InvariantCulture));


			// Write ColorAnalysisSettings element
			return new XElement(this.SerializedName(),
								THRESHOLD);
		}

		public virtual void DeSerialize(XElement serialization)
		{
			double threshold = 0.0;

			// If the input is null or has no Threshold child, the current value is kept. If the
			// Threshold text is not a number, double.Parse throws instead of returning false.
			if ((null != serialization) &&
				new XElementParser(serialization).TryGetFloatElement("Threshold", ref threshold))
			{
				m_threshold.Value = threshold;
			}
		}

		// ---------------------------------------------------------------------
		// Accessors

		public virtual double threshold
		{
			get
			{
				return m_threshold.Value;
			}

			set
			{
				m_threshold.Value = value;
			}
		}

		public virtual Unit thresholdUnit
		{
			get
			{
				return m_threshold.Unit;
			}

			set
			{
				m_threshold.Unit = value;
			}
		}

		/// <summary>
		/// Copies the threshold and returns this, so the call can be chained the way an assignment
		/// expression can.
		/// </summary>
		public ColorAnalysisSettings op_Assign(ColorAnalysisSettings other)
		{
			m_threshold = other.m_threshold;
			return this;
		}
	}

}
