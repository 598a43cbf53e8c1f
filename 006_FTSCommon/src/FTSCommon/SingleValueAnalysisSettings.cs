/*
 * Holds the shared settings of analyses that report a single value (running-average flag,
 * averaging count and display decimals) and round-trips them through XML. Each subclass supplies
 * only an element name and a Clone that builds a fresh instance and copies the three fields
 * through SetTo. Serialize writes three child elements under the subclass's name. DeSerialize
 * reads them back through XElementParser, passing each field by ref. op_Assign also goes through
 * SetTo and returns the target.
 */
using System;
using System.Xml.Linq;
using System.Globalization;

namespace FTSCommon
{
    /// <summary>
    /// Base for settings serialized under the element name given by SerializedName.
    /// </summary>
    public abstract class SingleValueAnalysisSettings : UserSettingsElement
    {
        public bool runningAverage;
		public UInt32 averageNum;
		public int displayDecimals;

		public abstract Object Clone();
		public abstract string SerializedName();

		protected void SetTo(SingleValueAnalysisSettings other)
		{
			this.runningAverage = other.runningAverage;
			this.averageNum = other.averageNum;
			this.displayDecimals = other.displayDecimals;

		}
	   
		/// <summary>
		/// Defaults are averaging on, a count of 1 and a decimals value of -1. Clone and
		/// DeSerialize both start from these.
		/// </summary>
		public SingleValueAnalysisSettings()	
		{
			runningAverage = true;
			averageNum = 1;
			displayDecimals = -1;
		}
 
		public virtual XElement Serialize()
		{
			object[] obj =
				{
					new XElement("RunningAvg", this.runningAverage.ToString()),
					new XElement("AverageNum",averageNum.ToString("D", CultureInfo.InvariantCulture)),
					new XElement("Decimals", this.displayDecimals.ToString("D", CultureInfo.InvariantCulture)),
				};
			XElement serialization = new XElement(SerializedName(), obj);
			return serialization;
		}
		public virtual void DeSerialize(XElement serialization)
		{
			if (null != serialization)
			{
				XElementParser p = new XElementParser(serialization);
				p.TryGetInt32Element("Decimals", ref displayDecimals);
				// The UInt32 goes through a local copy that is passed by ref and then written back
				// to averageNum.
				UInt32 localA = averageNum;
				p.TryGetUInt32Element("AverageNum", ref localA);
				averageNum = localA;
				p.TryGetBooleanElement("RunningAvg", ref runningAverage);
			}
			else
			{
				// A null element is only reported on the console; every field keeps its current
				// value.
				Console.WriteLine("Provided serialization does not represent a " + this.SerializedName());
			}

		}

	
		#region Assignment Operator

		/// <summary>
		/// Performs the task of an assignment operator.
		/// </summary>
		public SingleValueAnalysisSettings op_Assign(SingleValueAnalysisSettings other)
		{
			// Copies the three fields and returns this, so the call can be chained like an
			// assignment.
			this.SetTo(other);
			return this;
		}
	
		#endregion 

	}
    public class WavemeterAnalysisSettings : SingleValueAnalysisSettings
    {
        public WavemeterAnalysisSettings()
            : base()
        {
        }

        public override object Clone()
        {
            WavemeterAnalysisSettings localObject = new WavemeterAnalysisSettings();
            // The new instance's defaults are overwritten by this object's values through SetTo.
            localObject.SetTo(this);
            return localObject;
        }

        public override string SerializedName()
        {
            return "WavelengthMeter";
        }
    }

    public class CoherenceAnalysisSettings : SingleValueAnalysisSettings
    {
        public CoherenceAnalysisSettings()
            : base()
        {
            
        }

        public override object Clone()
        {
            CoherenceAnalysisSettings localObject = new CoherenceAnalysisSettings();
            localObject.SetTo(this);
            return localObject;
        }

        public override string SerializedName()
        {
            return "CoherenceAnalysis";
        }
    }
    
    public class StatisticsAnalysisSettings : XLimitedAnalysisSettings
    {
		public StatisticsAnalysisSettings()
        {
        }
        
        public override object Clone()
        {
            // The copy is made with the SetTo available to StatisticsAnalysisSettings through its
            // base class.
            StatisticsAnalysisSettings localObject = new StatisticsAnalysisSettings();
            localObject.SetTo(this);
			return localObject;
        }

  
        public override string SerializedName()
        {
            return "StatisticsAnalysis";
        }



        #region Assignment Operator

        /// <summary>
        /// Performs the task of an assignment operator.
        /// </summary>
        public StatisticsAnalysisSettings op_Assign(StatisticsAnalysisSettings other)
        {
            // Returns this after copying, matching the assignment operator of the base settings.
            this.SetTo(other);
            return this;
        }

        #endregion 

    }
}
