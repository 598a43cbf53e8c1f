/*
 * Holds raw pointers to line and point arrays it does not allocate, together with their counts and
 * colours, for the symbol renderer to read. RegisterLines and RegisterPoints store the pointers
 * and count, or only zero the count when it is not positive. Clear zeroes both counts and leaves
 * the pointers as they are. The memory behind the pointers must stay alive and unmoved for as long
 * as a renderer may read it.
 */
#region Using directives

using System.Drawing;

#endregion

namespace LinePlot
{
    /// <summary>
    /// data structure used to store symbol and line data 
    /// for rendering
    /// </summary>
    unsafe class PlotSymbols
    {
        #region Public class objects

        public class lineData
        {
            public int lineNum;
            public int * axis;
            public float* X;
            public float* Y;
            public Color[] color;
        }

        public class pointData
        {
            public int pointNum;
            public int * axis;
            public float* X;
            public float* Y;
            public Color[] color;
        }
        #endregion

        #region Member variables
        public lineData m_lineData;
        public pointData m_pointData;
        #endregion

        #region Constructor/Destructor

        public PlotSymbols()
        {
            // Both sets start with a count of 0 and null pointers, so nothing is drawn before
            // registration.
            m_lineData = new lineData();
            m_lineData.lineNum = 0;

            m_pointData = new pointData();
            m_pointData.pointNum = 0;
        }
        #endregion

        #region Public solver interface

        public void Clear()
        {
            m_lineData.lineNum = 0;
            m_pointData.pointNum = 0;
        }

        public void RegisterLines(float *X, float *Y, int* axis, 
                                  Color[] color, int lineNum)
        {
            // A count of zero or less keeps the previously stored pointers, but the renderer then
            // reads none of them.
            if (lineNum <= 0)
                m_lineData.lineNum = 0;
            else
            {
                m_lineData.lineNum = lineNum;
                m_lineData.X = X; m_lineData.Y = Y;
                m_lineData.axis = axis;
                m_lineData.color = color;
            }
        }

        public void RegisterPoints(float* X, float* Y, int* axis,
                                   Color[] color, int pointNum)
        {
            if (pointNum <= 0)
                m_pointData.pointNum = 0;
            else
            {
                // The count bounds how far the renderer indexes into X, Y, axis and color, so
                // every array must hold at least that many entries.
                m_pointData.pointNum = pointNum;
                m_pointData.X = X; m_pointData.Y = Y;
                m_pointData.axis = axis;
                m_pointData.color = color;
            }
        }

        #endregion
    }
}
