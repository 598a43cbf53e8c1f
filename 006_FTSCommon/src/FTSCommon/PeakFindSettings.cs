/*
 * Holds the peak-search parameters: a minimum peak height in dB, a threshold value with a unit,
 * and a wavenumber range. It can copy, clone and write them to XML. Only the height and the
 * threshold value are written and read, under the PeakSearch element. The threshold unit and the
 * wavenumber limits are neither serialized nor deserialized, so they keep whatever values the
 * object already had.
 */
using System.Xml.Linq;
using System.Globalization;

namespace FTSCommon
{
    public class PeakFindSettings : UserSettingsElement, ISettingsWithThreshold
    {
        /// <summary>
        /// A new ValueWithUnit is built from other's value and unit. Unit is a reference type, so
        /// both objects then refer to the same Unit object.
        /// </summary>
        private void SetTo(PeakFindSettings other)
        {
            this.minPeakHeight_dB = other.minPeakHeight_dB;
            var thresholdTemp = new ValueWithUnit (other.m_threshold.Value, other.m_threshold.Unit);
            this.m_threshold = thresholdTemp;
            this.minWavenumber = other.minWavenumber;
            this.maxWavenumber = other.maxWavenumber;
        }
        
        public PeakFindSettings()
        {
            // The defaults are a 3 dB peak height, a threshold of 0.001 in Unit_Y_mW, and -1 for
            // both wavenumber limits.
            this.minPeakHeight_dB = 3;
            var thresholdTemp = new ValueWithUnit (0.001, new Unit_Y_mW());
            this.m_threshold = thresholdTemp;
            this.minWavenumber = -1;
            this.maxWavenumber = -1;
        }
        
        public virtual object Clone()
        {
            // Starts from the defaults, then SetTo overwrites every field it copies.
            var ret = new PeakFindSettings();
            ret.SetTo (this);
            return ret;
        }
        
        public virtual string SerializedName() { return "PeakSearch"; }
        
        /// <summary>
        /// Numbers are written with "G" and InvariantCulture, so the decimal separator is '.' in
        /// every locale. The defaults give
        /// &lt;PeakSearch&gt;&lt;Mph_Spe&gt;3&lt;/Mph_Spe&gt;&lt;Th_Spe&gt;0.001&lt;/Th_Spe&gt;&lt;/PeakSearch&gt;.
        /// </summary>
        public virtual XElement Serialize()
        {
            object[] paramArray = new object[(1 + 1)];
            var xElement = new XElement("Mph_Spe", minPeakHeight_dB.ToString("G", CultureInfo.InvariantCulture));
            paramArray [0] = xElement;
            var xElement2 = new XElement("Th_Spe", this.m_threshold.Value.ToString("G", CultureInfo.InvariantCulture));
            paramArray [1] = xElement2;
            XElement ret = new XElement(SerializedName(), paramArray);
            return ret;
        }
        
        public virtual void DeSerialize(XElement serialization)
        {
            // A null element is ignored, and a missing child leaves its field unchanged.
            if (null != serialization) {
                var p = new XElementParser(serialization);
                p.TryGetFloatElement("Mph_Spe", ref this.minPeakHeight_dB);
                // The threshold goes through a local because m_threshold.Value is a property and
                // cannot be passed by ref. The value is assigned only when parsing succeeds.
                double x = 0.0;
                if (p.TryGetFloatElement("Th_Spe", ref x)) {
                    this.m_threshold.Value = x;
                }
            }
        }

		public virtual double threshold {
			get { return this.m_threshold.Value; }
            // m_threshold is a field, so this assignment changes the stored struct in place rather
            // than a copy.
            set { this.m_threshold.Value = value; }
        }

        public virtual Unit thresholdUnit {
			get { return this.m_threshold.Unit; }
            set { this.m_threshold.Unit = value; }
        }

        /// <summary>
        /// Copies other into this object and returns this, so calls can be chained.
        /// </summary>
        public PeakFindSettings op_Assign (PeakFindSettings other)
        {
            this.SetTo (other);
            return this;
        }

        private ValueWithUnit m_threshold;
        public double minPeakHeight_dB;
        public double minWavenumber;
        public double maxWavenumber;
    }
}
