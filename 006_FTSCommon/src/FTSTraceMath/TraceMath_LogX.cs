namespace FTSTraceMath
{
    using FTSCommon;
    using DortaTo;

    public partial class TraceMath_LogX : TraceMath_UnaryOperator
    {
        /// <summary>
        /// Log( x )
        /// </summary>
        public double Base;

        public TraceMath_LogX()
        {
            // The default base is 10.
            Base = 10.0;
        }

        protected override void CheckParameters() { }
    }
}
