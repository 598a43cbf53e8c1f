/*
 * Turns each known analysis-mode object into a newly built instance of exactly the same type,
 * using one virtual creator per type so that a subclass of the factory can change what gets built.
 * Clone checks GetType() for exact equality, one type after another, and hands off to the matching
 * creator. Only the OSNR path carries state over: the source's Result becomes the new object's
 * preset result. Every other creator returns a default-constructed object.
 */
namespace FTSCommon
{
    public class AnalyserFactory
    {
        public AnalyserFactory() { }

        /// <summary>
        /// supplies new objects of the right type for an IAnalysisMode,
        /// but does not copy the IMeasurementAnalysis::Result member.
        /// </summary>
        public virtual IAnalysisMode Clone(IAnalysisMode some)
        {
            //the OSNR does support setting the result
            if (some.GetType() == typeof(ValleyTrackAnalysis))
            {
                return GetValleyTrackAnalysis();
            }
            else if (some.GetType() == typeof(PeakTrackAnalysis))
            {
                return GetPeakTrackAnalysis();
            }
            else if (some.GetType() == typeof(OSNRAnalysis))
            {

                // The "as" cast yields null when Result is not an OSNRData, so in that case the
                // new OSNR analysis starts with a null Result.
                return GetOSNRAnalysis(some.Result as OSNRData);
            }
            else if (some.GetType() == typeof(PowerAnalysis))
            {
                return GetPowerAnalysis();
            }
            else if (some.GetType() == typeof(StatisticsAnalysis))
            {
                return GetStatisticsAnalysis();
            }
            else if (some.GetType() == typeof(ColorAnalysis))
            {
                return GetColorAnalysis();
            }
            else if (some.GetType() == typeof(DetectorSignalAnalysis))
            {
                return GetSignalAnalysis();
            }
            else if (some.GetType() == typeof(WavemeterAnalysis))
            {
                return GetWavemeterAnalysis();
            }
            else if (some.GetType() == typeof(CoherenceAnalysis))
            {
                return GetCoherenceAnalysis();
            }
            else
            {
                // Reached for any type not listed above, including subclasses of listed types,
                // because the checks compare exact types. A null argument never gets here: it
                // fails earlier at some.GetType().
                throw new System.ArgumentException(
                    "Unknown type: " + some + " passed as argument to AnalyserFactory::GetAnalysis");
            }
        }/*end of Clone*/

        public virtual ValleyTrackAnalysis GetValleyTrackAnalysis()
        {
            return new ValleyTrackAnalysis();
        }

        public virtual PeakTrackAnalysis GetPeakTrackAnalysis()
        {
            return new PeakTrackAnalysis();
        }

        /// <summary>
        /// presetResult is assigned as given, null included. This is the only creator that takes an
        /// argument, so overrides must keep setting Result for Clone to carry OSNR results over.
        /// </summary>
        public virtual OSNRAnalysis GetOSNRAnalysis(OSNRData presetResult)
        {
            var newOSNRAnalysis = new OSNRAnalysis();
            newOSNRAnalysis.Result = presetResult;
            return newOSNRAnalysis;
        }

        public virtual PowerAnalysis GetPowerAnalysis()
        {
            return new PowerAnalysis();
        }

        public virtual StatisticsAnalysis GetStatisticsAnalysis()
        {
            return new StatisticsAnalysis();
        }

        public virtual ColorAnalysis GetColorAnalysis()
        {
            return new ColorAnalysis();
        }

        public virtual DetectorSignalAnalysis GetSignalAnalysis()
        {
            return new DetectorSignalAnalysis();
        }

        public virtual WavemeterAnalysis GetWavemeterAnalysis()
        {
            return new WavemeterAnalysis();
        }

        public virtual CoherenceAnalysis GetCoherenceAnalysis()
        {
            return new CoherenceAnalysis();
        }
    }
}
