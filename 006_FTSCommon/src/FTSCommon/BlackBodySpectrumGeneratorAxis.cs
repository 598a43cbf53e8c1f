using System;

namespace FTSCommon
{
    public partial class BlackBodySpectrumGenerator
    {
        /// <summary>
        /// The x value of point n in the set x unit: from the x array, or evenly spread from
        /// m_xMin to m_xMax.
        /// </summary>
        private unsafe double GetX(uint n)
        {
            if (1 == m_xValueFormat)
            {
                return m_xData[n];
            }
            return (m_dataLength < 2) ? m_xMin : m_xMin + n * (m_xMax - m_xMin) / (m_dataLength - 1);
        }

        /// <summary>
        /// Point n as vacuum wavelength in nm, converted in the standard atmosphere.
        /// </summary>
        private double GetX_nm_vac(uint n)
        {
            return new Unit_X_nm_vac().ConvertValueTo(GetX(n), m_xAxisUnit, new AtmosphericEnvironment());
        }

        /// <summary>
        /// Point n as frequency in THz.
        /// </summary>
        private double GetX_THz(uint n)
        {
            return new Unit_X_THz().ConvertValueTo(GetX(n), m_xAxisUnit, new AtmosphericEnvironment());
        }
    }
}
