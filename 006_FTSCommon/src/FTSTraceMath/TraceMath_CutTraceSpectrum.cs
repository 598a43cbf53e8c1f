using System;
using FTSCommon;

namespace FTSTraceMath
{
    public partial class TraceMath_CutTrace
    {
        /// <summary>
        /// Keeps only the samples whose x lies within the limits (converted to the x unit of the
        /// stored spectrum): the output is a copy of the input moved down to start at the first
        /// kept sample.
        /// </summary>
        private unsafe void DoMath_Spectrum()
        {
            TraceData_ArrayData input = GetTerm1Array();
            ISpectrum spectrum = input.GetSpectrum();
            double lower = 0.0;
            double upper = 0.0;
            this.GetLimitsInUnitOfTrace(Unit.Create((int)spectrum.xAxisUnit), new AtmosphericEnvironment(spectrum), ref lower, ref upper);
            uint from = (uint)Math.Ceiling(spectrum.GetIndexAtX(lower));
            uint to = (uint)Math.Floor(spectrum.GetIndexAtX(upper));
            MinMax.Order<uint>(ref from, ref to);
            TraceData_ArrayData output = m_output.CopyDataToTrace(input) as TraceData_ArrayData;
            spectrum_t* data = output.GetRawData();
            double xFrom = SpectrumManagement.GetXAt(data, (double)from);
            double xTo = SpectrumManagement.GetXAt(data, (double)to);
            bool hasX = (int)ValueFormat.VALUE_FORMAT_ARRAY == data->xValueFormat;
            for (uint i = 0; i <= to - from; i++)
            {
                data->I[i] = data->I[from + i];
                if (hasX) data->X[i] = data->X[from + i];
                if (null != data->phi) data->phi[i] = data->phi[from + i];
            }
            data->length = to - from + 1;
            data->xMin = xFrom;
            data->xMax = xTo;
        }
    }
}
