/*
 * Holds the inputs of the unit conversion dialog and maps its combo-box indices to unit objects.
 * The source and target units, the input value and the environment are public fields read and
 * written directly. The constructor sets defaults of nm (air) to wavenumbers, with the environment
 * set by SetTo_ISO5011.
 */
using System;

using FTSCommon;

namespace FTSGUI
{
    class UnitConversionDialogController : DialogLogic
    {
        public Unit m_unitFrom, m_unitTo;
        public double m_inputValue, m_resolutionAt;
        public AtmosphericEnvironment env;
        /// <summary>
        /// Mode is 0 for x-axis units, 1 for y-axis units and 2 for resolution units, set by the
        /// three methods below.
        /// </summary>
        private UInt16 Mode;

        public UnitConversionDialogController()
        {
            env = new AtmosphericEnvironment();
            env.SetTo_ISO5011();
            m_unitFrom = new Unit_X_nm_air();
            m_unitTo = new Unit_X_wavenumbers();
            Mode = 0;
        }

        public void SetToXAxisUnitMode()
        {
            Mode = 0;
        }

        public void SetToYAxisUnitMode()
        {
            Mode = 1;
        }

        public void SetToResolutionUnitMode()
        {
            Mode = 2;
        }

        /// <summary>
        /// Each index must match the position of the label in GetXAxisUnitList. For example, index
        /// 0 is "cm⁻¹", which maps to wavenumbers. Any other index throws.
        /// </summary>
        public Unit ConvertXAxisUnitIndexToUnit(int index)
        {
            switch (index)
            {
                case 0:
                    return new Unit_X_wavenumbers();
                case 1:
                    return new Unit_X_nm_air();
                case 2:
                    return new Unit_X_nm_vac();
                case 3:
                    return new Unit_X_THz();
                case 4:
                    return new Unit_X_eV();
                default:
                    throw new Exception("Illegal selected index in cbFromUnitX");

            }
        }

        /// <summary>
        /// Index 0 is mW and index 1 is dBm, in the same order as GetYAxisUnitList. Any other index
        /// throws.
        /// </summary>
        public Unit ConvertYAxisUnitIndexToUnit(int index)
        {
            switch (index)
            {
                case 0:
                    return new Unit_Y_mW();
                case 1:
                    return new Unit_Y_dBm();
                default:
                    throw new Exception("Illegal selected index in cbFromUnitX");

            }
        }

        public string[] GetXAxisUnitList()
        {
            string[] xUnit = new string[5];
            xUnit[0] = "cm⁻¹";
            xUnit[1] = "nm (air)";
            xUnit[2] = "nm (vac)";
            xUnit[3] = "THz";
            xUnit[4] = "eV";
            return xUnit;
        }

        public string[] GetYAxisUnitList()
        {
            string[] yUnit = new string[2];
            yUnit[0] = "mW";
            yUnit[1] = "dBm";
            return yUnit;
        }
    }
}
