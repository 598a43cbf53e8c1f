/*
 * Holds a cloned input spectrum plus an offset and scale, so subclasses read calibrated samples
 * through GetYAtIndex as (raw - offset) * scale.
 */
namespace FTSCommon
{
    public abstract class MathOnArrayData
    {
        protected FTSMath m_mathInterface;
        protected ISpectrum m_inputData;
        protected double dataOffset;
        protected double dataScaling;

        public MathOnArrayData()
        {
            dataOffset = 0d;
            dataScaling = 1d;
        }

        public void SetArrayData( TraceData_ArrayData data )
        {
            // SetData resets offset and scale to 0 and 1, so the trace's own values must be
            // assigned after it, not before.
            SetData( data.GetDisplayedSpectrum() );

            double danglingFactor = data.ScaleFactor;

            dataOffset = data.Offset;
            dataScaling = danglingFactor;
        }

        public void SetData( ISpectrum spectrum )
        {
            m_inputData = spectrum.Clone();

            dataOffset = 0d;
            dataScaling = 1d;
        }

        public void SetScalingFactors( double offset, double scaleFactor )
        {
            dataOffset = offset;
            dataScaling = scaleFactor;
        }

        public Unit XAxisUnitOfInputData()
        {
            return Unit.Create( (int)m_inputData.xAxisUnit );
        }

        public Unit YAxisUnitOfInputData()
        {
            return Unit.Create( (int)m_inputData.yAxisUnit );
        }

        protected double GetYAtIndex( int index )
        {
            // Example: raw 5, offset 1 and scale 2 give 8.
            return ( m_inputData[ (uint) index ] - dataOffset ) * dataScaling;
        }
    }
}
