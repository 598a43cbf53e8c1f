/*
 * Fits a Gaussian, a Lorentzian or a polynomial to the input array trace over the x range set with
 * SetXAxisRange. Each DoMath checks the input through PrepareFit and maps both x bounds to sample
 * indices on the input's spectrum. It then runs the fit, wraps the resulting function as
 * functional trace data, converts it to the input's x and y units and copies it into the output
 * argument. A failed native fit comes out as a FitFailureException thrown by CurveFitting.
 */
using System;

using FTSCommon;

namespace FTSTraceMath
{
    public class TraceMath_GaussianFit : TraceMath_CurveFit
    {
        /// <summary>
        /// No checks here; PrepareFit runs them when DoMath starts.
        /// </summary>
        protected override void CheckParameters()
        {
            return;
        }

        protected override void DoMath()
        {
            CurveFitting curveFit = this.PrepareFit();
            TraceData_FunctionalData data;
            ISpectrum            spectrum = (m_term1.GetData() as TraceData_ArrayData).GetSpectrum();

            // The indices go to the fit in this order, and CheckFit then sets the function's x
            // range from the lower and the higher of the two.
            UInt32 IndexFromX = (UInt32)spectrum.GetIndexAtX( this.m_fitFromX );
            UInt32 IndexToX   = (UInt32)spectrum.GetIndexAtX( this.m_fitToX );

            data = TraceData_FunctionalData.Create( curveFit.FitGaussian( IndexFromX, IndexToX ) );
            // The unit conversion puts the fitted function on the same axes as its input.
            data.ConvertXAxisDataTo( this.XAxisUnitOfInputTrace() );
            data.ConvertYAxisDataTo( this.YAxisUnitOfInputTrace() );

            // The output argument decides how the function is stored, for example in a collection
            // slot or in an intermediate trace.
            m_output.CopyDataToTrace( data );
        }
    }

    public class TraceMath_LorentzianFit : TraceMath_CurveFit
    {
        protected override void CheckParameters()
        {
            return;
        }

        protected override void DoMath()
        {
            CurveFitting curveFit = this.PrepareFit();
            TraceData_FunctionalData data;
            ISpectrum spectrum = (m_term1.GetData() as TraceData_ArrayData).GetSpectrum();

            UInt32 IndexFromX = (UInt32)spectrum.GetIndexAtX(this.m_fitFromX);
            UInt32 IndexToX   = (UInt32)spectrum.GetIndexAtX(this.m_fitToX);
            
            data = TraceData_FunctionalData.Create( curveFit.FitLorentzian(IndexFromX, IndexToX) );
            data.ConvertXAxisDataTo( this.XAxisUnitOfInputTrace() );
            data.ConvertYAxisDataTo( this.YAxisUnitOfInputTrace() );

            m_output.CopyDataToTrace(data);
        }
    }

    public class TraceMath_PolynomialFit : TraceMath_CurveFit
    {
        /// <summary>
        /// Order passed to the fit; 0 unless set, which fits a single constant coefficient.
        /// </summary>
        protected UInt32 m_polyOrder;

        public UInt32 PolynomialOrder
        {
            set
            {
                this.m_polyOrder = value;
            }
        }

        protected override void CheckParameters()
        {
            return;
        }

        protected override void DoMath()
        {
            CurveFitting curveFit = this.PrepareFit();
            TraceData_FunctionalData data;
            ISpectrum spectrum = (m_term1.GetData() as TraceData_ArrayData).GetSpectrum();

            UInt32 IndexFromX = (UInt32)spectrum.GetIndexAtX(this.m_fitFromX);
            UInt32 IndexToX   = (UInt32)spectrum.GetIndexAtX(this.m_fitToX);
            
            data = TraceData_FunctionalData.Create( curveFit.FitPolynomial( IndexFromX, IndexToX, this.m_polyOrder) );
            data.ConvertXAxisDataTo( this.XAxisUnitOfInputTrace() );
            data.ConvertYAxisDataTo( this.YAxisUnitOfInputTrace() );

            m_output.CopyDataToTrace(data);
        }
    }
}
