/*
 * Translates the dialog's combo box indices into spectrum types and units, and checks the imported
 * data against the chosen type. A type index i selects m_types[i], a SpectrumType value that keys
 * both unit dictionaries; a unit index is then a position in the array found there. The setters
 * only store indices and the getters resolve them, so an index outside its array surfaces as an
 * exception at lookup time. The data pointers set by SetData are read only by
 * IsSelectedTypeValidToData.
 */
using System;
using System.Collections.Generic;
using FTSCommon;
using DortaTo;



namespace FTSGUI
{
    internal class ImportSpectrumFileDialogController
    {
        /// <summary>
        /// Combo indices, not SpectrumType values; GetSelectedType converts the type index.
        /// </summary>
        private int m_selectedType;
        private int m_selectedXAxisUnit;
        private int m_selectedYAxisUnit;

        /// <summary>
        /// Must stay in the same order as the names from GetTypes, since one combo index picks
        /// both: index 3 is "Absorbance Spectrum" and TYPE_ABSORBANCE.
        /// </summary>
        private int[] m_types;

        /// <summary>
        /// The spectrum types offered, under the names this dialog uses.
        /// </summary>
        private enum Function_type
        {
            interferogram = SpectrumType.TYPE_INTERFEROGRAM,
            spectrum = SpectrumType.TYPE_EMISSION,
            transmittance = SpectrumType.TYPE_TRANSMITTANCE,
            absorbance = SpectrumType.TYPE_ABSORBANCE,
            interferogram_envelope = SpectrumType.TYPE_INTERFEROGRAM_ENVELOPE
        }
        /// <summary>
        /// Keyed by SpectrumType value; each array's order is the order its strings appear in the
        /// unit combo. The three spectrum types share one x array, and the two interferogram types
        /// share one x and one y array, so they hold the same Unit instances.
        /// </summary>
        private Dictionary<int, Unit[]> m_xAxisUnits;
        private Dictionary<int, Unit[]> m_yAxisUnits;

        /// <summary>
        /// Borrowed from the caller; neither copied nor freed here.
        /// </summary>
        private unsafe float* m_XValues;
        private unsafe float* m_YValues;
        private UInt32 m_nDataLength;

        public unsafe ImportSpectrumFileDialogController()
        {
            Unit[] spectrumXUnits = new Unit[]
                                                  {
                                                      new Unit_X_wavenumbers(),
                                                      new Unit_X_THz(),
                                                      
                                                      new Unit_X_nm_air(),
                                                      new Unit_X_nm_vac(),

                                                      new Unit_X_eV(),
                                                      new Unit_X_Index()
                                                  };
            Unit[] interferogramXUnits = new Unit[]{new Unit_X_cm()};

            m_xAxisUnits = new Dictionary<int, Unit[]>()
            {
                {(int)Function_type.interferogram, interferogramXUnits},
                {(int)Function_type.spectrum, spectrumXUnits},
                {(int)Function_type.transmittance, spectrumXUnits},
                {(int)Function_type.absorbance, spectrumXUnits},
                {(int)Function_type.interferogram_envelope , interferogramXUnits},
            };

            Unit[] interferogramYUnits = new Unit[]{new Unit_Y_Counts(), new Unit_No_Unit()};

            m_yAxisUnits = new Dictionary<int, Unit[]>()
            {
                {(int)Function_type.interferogram, interferogramYUnits},
                {(int)Function_type.spectrum, new Unit[]
                {
                    new Unit_Y_mW(),
                    new Unit_Y_dBm(),
                    new Unit_Y_dB(),
                    new Unit_Y_Counts(),
                    new Unit_Y_Percent(),
                    new Unit_Y_Kelvin(),
                    new Unit_Y_Radians(),
                    new Unit_Y_Degrees(),
                    new Unit_Y_Intensity(),
                    new Unit_Y_CalibratedIntensity(),
                    new Unit_No_Unit()
                }
                },
                {(int)Function_type.transmittance , new Unit[]{new Unit_Y_Percent(),new Unit_No_Unit()} },
                {(int)Function_type.absorbance, new Unit[]{new Unit_Y_AU(), new Unit_No_Unit()} },
                {(int)Function_type.interferogram_envelope, interferogramYUnits}
            };

            m_types = new int[] 
            { 
                (int)Function_type.interferogram,
                (int)Function_type.spectrum,
                (int)Function_type.transmittance,
                (int)Function_type.absorbance,
                (int)Function_type.interferogram_envelope 
            };

            // Null means no data has been set, and then every type passes the validity check.
            this.m_XValues = null;
            this.m_YValues = null;
            m_nDataLength = 0;
        }

        public string[] GetTypes()
        {
            return new string[]{"Interferogram", "Spectrum", "Transmittance Spectrum", "Absorbance Spectrum", "Interferogram Envelope"};
        }
        /// <summary>
        /// The index must be 0 to 4; the -1 a combo reports with no selection throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string[] GetXAxisUnits(int selectedIndexInComboBox)
        {
            int i = m_types[selectedIndexInComboBox];
            return PrintUnitArray(m_xAxisUnits[i]);
        }
        public string[] GetYAxisUnits(int selectedIndexInComboBox)
        {
            int i = m_types[selectedIndexInComboBox];
            return PrintUnitArray(m_yAxisUnits[i]);
        }

        /// <summary>
        /// No range check here; a bad index fails later in GetSelectedType or a unit getter.
        /// </summary>
        public void SetSelectedType(int selectedIndexInComboBox)
        {
            this.m_selectedType = selectedIndexInComboBox;
        }
        public void SetSelectedXAxisUnit(int selectedIndexInComboBox)
        {
            m_selectedXAxisUnit = selectedIndexInComboBox;
        }
        public void SetSelectedYAxisUnit(int selectedIndexInComboBox)
        {
            m_selectedYAxisUnit = selectedIndexInComboBox;
        }

        public Unit GetSelectedXAxisUnit()
        {
            // Type index 1 with unit index 2, for example, gives the Unit_X_nm_air entry of the
            // spectrum list.
            return m_xAxisUnits[(int)GetSelectedType()][m_selectedXAxisUnit];
        }
        public Unit GetSelectedYAxisUnit()
        {
            return m_yAxisUnits[(int)GetSelectedType()][m_selectedYAxisUnit];
        }

        public UInt32 GetSelectedType()
        {
            // For example, index 2 gives TYPE_TRANSMITTANCE.
            return (UInt32)m_types[m_selectedType];
        }
        public string GetUnitDescription(Unit unit)
        {
            // Produces "<description> (<text>)", where the text is the unit's ToString.
            return unit.ToString_Description() + " (" + unit + ")";
        }
        public unsafe void SetData(float* xValues, float* yValues, UInt32 nLength)
        {
            this.m_XValues = xValues;
            this.m_YValues = yValues;
            this.m_nDataLength = nLength;
        }


        /// <summary>
        /// A spectrum's x values (wavelength, wavenumber, frequency or energy) are all above zero,
        /// so data with an x value of zero or below fits only the interferogram types.
        /// </summary>
        public unsafe bool IsSelectedTypeValidToData(int selectedIndexInComboBox, ref string message)
        {
            int type = m_types[selectedIndexInComboBox];
            // Interferogram types and data without x values pass at once; only the three spectrum
            // types scan the x values.
            if (type == (int)Function_type.interferogram || type == (int)Function_type.interferogram_envelope || null == m_XValues)
                return true;
            for (UInt32 i = 0; i < m_nDataLength; i++)
            {
                // Stops at the first x of zero or below: for x = {2.5, 0, 3} it returns false at i
                // = 1. message is written only on this path.
                if (m_XValues[i] <= 0)
                {
                    message = "The data has x values of zero or below, which a spectrum cannot have.";
                    return false;
                }
            }
            return true;
        }

        private string[] PrintUnitArray(Unit[] unitArray)
        {
            int i;
            int unitArrayLength = unitArray.Length;
            string[] s = new string[unitArrayLength];
            for (i = 0; i < unitArrayLength; i++)
            {
                // Strings keep the order of the units, so a combo index equals the array index the
                // getters use.
                s[i] = GetUnitDescription(unitArray[i]);
            }
            return s;
        }
    }
}
