namespace FTSTraceMath
{
    /// <summary>
    /// Derivative of the given order by finite differences.
    /// </summary>
    public class TraceMath_FiniteDifferenceDerivative : TraceMath_Derivative
    {
        public TraceMath_FiniteDifferenceDerivative(byte order)
        {
            Order = order;
            m_type = (byte)DerivativeType.FINITE_DIFFERENCE;
        }
    }

    /// <summary>
    /// Derivative of the given order by a Savitsky-Golay filter.
    /// </summary>
    public class TraceMath_SavitskyGolayDerivative : TraceMath_Derivative
    {
        public TraceMath_SavitskyGolayDerivative(byte order)
        {
            Order = order;
            m_type = (byte)DerivativeType.SAVITSKY_GOLAY;
        }
    }
}
