/*
 * Holds the two ends of a highlighted region as floats, each with its own on flag. Assigning Start
 * or Stop stores the value and also switches that end on. ShowStart and ShowStop change only the
 * flags and leave the values alone. IsOn reports true when at least one end is on.
 */
#region Using directives


#endregion

namespace LinePlot
{
    class HighLightedRegion
    {
        #region Member Variables
        /// <summary>
        /// Index 0 holds the start value and index 1 the stop value, and both begin at 0 with their
        /// flags off.
        /// </summary>
        private float[] highLightedRegion;
        private bool[] enabled;
        #endregion

        #region Constructor
        public HighLightedRegion()
        {
            highLightedRegion = new float[2];
            enabled = new bool[2];
        }
        #endregion

        /// <summary>
        /// Returns whether the feature is active
        /// </summary>
        /// <returns> true when turned on </returns>
        public bool IsOn()
        {
            if (enabled[0] || enabled[1])
                return true;
            return false;
        }

        public bool ShowStart
        {
            get { return enabled[0]; }
            set { enabled[0] = value; }
        }

        public bool ShowStop
        {
            get { return enabled[1]; }
            set { enabled[1] = value; }
        }

        public float Start
        {
            get { return highLightedRegion[0]; }
            set
            {
                highLightedRegion[0] = value;
                enabled[0] = true; 
            }
        }

        public float Stop
        {
            get { return highLightedRegion[1]; }
            set
            {
                highLightedRegion[1] = value;
                enabled[1] = true;
            }
        }
    }
}
