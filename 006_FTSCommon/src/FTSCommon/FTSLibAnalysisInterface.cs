/*
 * Exposes the native FTSLib colour, optical power and OSNR routines as virtual methods on an
 * FTSAnalysis subclass, so a subclass can override any of them. Each method forwards its arguments
 * unchanged and returns the int that the library call returns. Computed results come back through
 * the float and double pointer parameters, so the caller must point them at writable storage.
 * Spectrum overloads hand over spectrum.GetRawData(), while the _Array forms take bare x and y
 * buffers plus their length and unit codes.
 */
using FTSLib = Module1;
namespace FTSCommon
{
    public class FTSLibAnalysisInterface : FTSAnalysis
    {
        public FTSLibAnalysisInterface() : base() 
        {
        }
       
        /// <summary>
        /// spectrum.GetRawData() is evaluated in managed code first, so a null spectrum throws
        /// NullReferenceException before the library is reached.
        /// </summary>
        unsafe public virtual int GetColor(Spectrum spectrum,float threshold,
                                            float* x, float* y, float* z,
                                            float * mainWavelength,float* colorPurity,float* correlatedColorTemperature) 
        {
            int rtn = FTSLib.FTS_GetColor(spectrum.GetRawData(), threshold, x, y, z, mainWavelength, colorPurity, correlatedColorTemperature);
            return rtn;
        }
        /// <summary>
        /// dataLength is passed as the element count shared by the lambda and spectralData buffers.
        /// </summary>
        unsafe public virtual int GetColor_Array(float* lambda, float* spectralData, uint dataLength,
                                             ushort xUnit, ushort yUnit, float resolution_wnr,                                             
                                             float threshold, float* x, float* y, float* z,
                                             float* mainWavelength, float* colorPurity, float* correlatedColorTemperature)
        {
            return FTSLib.FTS_GetColor_Array(lambda, spectralData, dataLength, xUnit, yUnit, resolution_wnr, 
                                             threshold, x, y, z, mainWavelength, colorPurity, correlatedColorTemperature);
        }
        /// <summary>
        /// The computed value is written to *result; the returned int is whatever FTS_OpticalPower
        /// returns, not the power itself.
        /// </summary>
        unsafe public virtual int OpticalPower(Spectrum  spectrum, float xMin, float xMax, double* result)
        {
            int rtn = FTSLib.FTS_OpticalPower(  spectrum.GetRawData(), xMin, xMax, result);
            return rtn;
        }

        unsafe public virtual int OpticalPower_Array(float* xData, float* yData, uint length,
                                                 int xAxisUnit, int yAxisUnit, uint xValueOption, float resolution_wnr,
                                                 float xMin, float xMax, double* result) 
        {
            int rtn = FTSLib.FTS_OpticalPower_Array( xData,  yData,  length,
                                                     xAxisUnit,  yAxisUnit,  xValueOption,  resolution_wnr,
                                                     xMin,  xMax,  result);
            return rtn;
        }

        /// <summary>
        /// peakNum is the count passed along with the four per-peak arrays peakCenter,
        /// peakPower_dBm, peakNoise_dBm and peakOSNR_dB.
        /// </summary>
        unsafe public virtual int OSNR_Ext(Spectrum spec, float* peakCenter, float* peakPower_dBm, float* peakNoise_dBm, float* peakOSNR_dB, uint peakNum, float Br, float* noisePt, float* noiseLevel) {

            int rtn = FTSLib.FTS_OSNR_Ext(spec.GetRawData(),peakCenter,peakPower_dBm,peakNoise_dBm,peakOSNR_dB,peakNum,Br,noisePt,noiseLevel);
            return rtn;
        }
    }
}
