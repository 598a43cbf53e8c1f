/*
 * Holds the settings for one graph's axes: value range, grid division count, tick spacing,
 * alignment, a font size cap and compact-layout flags. Both the constructor and SetToDefault put
 * every field at a default, so a new instance is complete without further calls. TickMarkNum is
 * computed from two stored values on each read rather than kept as a field.
 */
namespace GraphAxes
{
    internal class AxesProperties
    {
        private bool fIsRightAligned;
        private int m_gridDivisions;
        private int m_tickMarkSeparation;
        private bool m_compactLayout;
        private bool m_userSetCompactLayout;
        private double m_graphMin;
        private double m_graphMax;
        private int m_maxFontSize;

        public AxesProperties() {
            SetToDefault();
        }

        /// <summary>
        /// Resets to a 0 to 1 range, ten grid divisions, no tick separation (so TickMarkNum reads
        /// 0), a 72 cap on font size and compact layout off.
        /// </summary>
        public void SetToDefault() {
            fIsRightAligned = true;
            m_graphMin = 0.0;
            m_graphMax = 1.0;
            m_gridDivisions = 10;
            m_tickMarkSeparation = 0;
            m_maxFontSize = 72;
            m_compactLayout = false;
            m_userSetCompactLayout = false;
        }

        public bool IsRightAligned {
            get {
                return fIsRightAligned;
            }
            set {
                fIsRightAligned = value;
            }
        }

        public int GridDivisions {
            get {
                return m_gridDivisions;
            }
            set {
                m_gridDivisions = value;
            }
        }

        public bool CompactLayout {
            get {
                return m_compactLayout;
            }
            set {
                m_compactLayout = value;
            }
        }

        public bool UserSetCompactLayout {
            get {
                return m_userSetCompactLayout;
            }
            // Writing this also copies the value into CompactLayout, while CompactLayout can later
            // be changed on its own without touching this flag.
            set {
                m_userSetCompactLayout = value;
                m_compactLayout = value;
            }
        }

        public int TickMarkSeparation {
            get {
                return m_tickMarkSeparation;
            }
            set {
                m_tickMarkSeparation = value;
            }
        }

        public int TickMarkNum {
            get {
                int separation = m_tickMarkSeparation;
                // A separation of 0 returns 0 instead of dividing by zero; otherwise integer
                // division truncates, so 10 divisions with a separation of 3 give 3 tick marks.
                if (separation == 0)
                    return 0;
                else
                    return m_gridDivisions / separation;
            }
        }

        public double GraphMin {
            get {
                return m_graphMin;
            }
            set {
                m_graphMin = value;
            }
        }

        public double GraphMax {
            get {
                return m_graphMax;
            }
            set {
                m_graphMax = value;
            }
        }

        public uint MaxFontSize {
            get {
                return (uint)m_maxFontSize;
            }
            set {
                m_maxFontSize = (int)value;
            }
        }
    }
}
