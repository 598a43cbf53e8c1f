/*
 * Holds the view state of a line plot with a left Y axis, a right Y axis and a bottom X axis: each
 * axis's current zoom window, the full range it has covered, the pixel size of the plot and the
 * pixels-per-unit scales derived from them. Any change to Width, Height or an axis window
 * recomputes the scales as pixel extent divided by the window's span. The Y-window setters can
 * raise the minimum to a per-axis floor, and the bottom-axis setter falls back to the full range
 * when a requested window is unusable.
 */
using System;
using DortaTo;
using System.Drawing;

namespace LinePlot
{
    public class PlotProperties
    {
        /// <summary>
        /// Axis indices for the first dimension of zoomRange and fullPlotRange and for m_fixed.
        /// Y_AXIS and Y2_AXIS equal Left and Right, so m_scaleY, m_defaultMinY and marginSpaceY can
        /// use either pair.
        /// </summary>
        private const int Y_AXIS = 0, Y2_AXIS = 1, X_AXIS = 2;
        private const int MIN = 0, MAX = 1;
        private const int Left = 0, Right = 1;
        private const double FadeOutDefaultSpeed = 0.75;

        /// <summary>
        /// Starts with every axis zoomable, every window and full range at [0,10] and scales of 1.
        /// These scales stay until Width, Height or a range setter recomputes them. A floor of
        /// double.MinValue means SetYZoomRange never raises a minimum until set_DefaultMinY is
        /// called.
        /// </summary>
        public PlotProperties()
        {
            m_fixed[X_AXIS] = false;
            m_fixed[0] = false;
            m_fixed[1] = false;

            m_scaleX = 1;
            m_scaleY[0] = 1;
            m_scaleY[1] = 1;

            zoomRange[0, 0] = 0;
            zoomRange[0, 1] = 10;
            zoomRange[1, 0] = 0;
            zoomRange[1, 1] = 10;
            zoomRange[2, 0] = 0;
            zoomRange[2, 1] = 10;

            fullPlotRange[0, 0] = 0;
            fullPlotRange[0, 1] = 10;
            fullPlotRange[1, 0] = 0;
            fullPlotRange[1, 1] = 10;
            fullPlotRange[2, 0] = 0;
            fullPlotRange[2, 1] = 10;

            m_defaultMinY[Left] = double.MinValue;
            m_defaultMinY[Right] = double.MinValue;

            marginSpaceY[Left] = 0;
            marginSpaceY[Right] = 0;

            Point ptGrid = new Point(9, 9);
            m_ptGridDensity = ptGrid;

            FadeOutEnabled = false;
            FadeOutSpeed = FadeOutDefaultSpeed;

            IntegerDivisionY =
                BooleanDivisionY = false;
        }

        // Background color of the graph
        public Color m_backgroundColor;
        /// <summary>
        /// The axis byte is used directly as an array index: 0 is left, 1 is right, and any higher
        /// value throws IndexOutOfRangeException.
        /// </summary>
        public double get_DefaultMinY(byte axis)
        {
            return m_defaultMinY[axis];
        }
        public void set_DefaultMinY(byte axis, double Value)
        {
            m_defaultMinY[axis] = Value;
        }

        /// <summary>
        /// Zoomability is stored inverted in m_fixed. The getter returns true only when no axis is
        /// fixed, and the setter sets all three axes at once.
        /// </summary>
        public bool Zoomable 
        {
            set
            {
                m_fixed[X_AXIS] = !value;
                m_fixed[0] = !value;
                m_fixed[1] = !value;
            }
            get { return ! (m_fixed[X_AXIS] || m_fixed[0] || m_fixed[1]); }
        }
        public bool Zoomable_X 
        {
            get { return ! m_fixed[X_AXIS]; }
            set { m_fixed[X_AXIS] = !value; }
        }

        /// <summary>
        /// IndexerName exposes this indexer under the name Zoomable_Y to other .NET languages.
        /// Index 2 reaches the X axis flag as well.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Zoomable_Y")]
        public bool this[byte axis]
        {
            set { m_fixed[axis] = !value; }
            get { return !m_fixed[axis]; }
        }

        public int Width
        {
            // UpdateXScale reads Width, so the field must be assigned first.
            set { m_width = value ; UpdateXScale(); }
            get{ return m_width ; }
        }

        public int Height
        {
            set { m_height = value ; UpdateYScale(); }
            get{ return m_height; }
        }
        public bool ShowDataCrosses;
        public double m_scaleX; //scales between screen width and value width
        public double[] m_scaleY = new double[2]; //scales between screen height and value height

        public bool[] m_fixed = new bool[3];//Whether each axis of the graph is fixed

        //min and max values of each axis on the graph
        //first dimension = axis (left, right or bottom(x axis))
        //second dimenstion = minimum (0) / maximum (1) value
        public double[,] zoomRange = new double[X_AXIS + 1, 2];
        public double[,] fullPlotRange = new double[X_AXIS + 1, 2];

        /// <summary>
        /// Sized independently of the axis constants and not used by any method here.
        /// </summary>
        public uint[,] indexZoomRange = new uint[26, 2];

        //lowest allowed minimum of each y axis
        //dimension describes the axis (left or right)
        public double[] m_defaultMinY = new double[2];

        // how far the margins are deviated from the zoom range
        public double[] marginSpaceY = new double[2];

        public bool IntegerDivisionY, BooleanDivisionY;
        public bool FadeOutEnabled;

        // percentage of fading out per 40 ms
        public double FadeOutSpeed;
        public const double FadeOutSlowestSpeed = 0.8, FadeOutFastestSpeed = 0.2;

        public Point m_ptGridDensity;

        private int m_width, m_height;
        /// <summary>
        /// For example, Width 500 with an X window of [0,10] gives 50 pixels per unit. A zero span
        /// makes the double division yield infinity rather than throw.
        /// </summary>
        public void UpdateXScale()
        {
            m_scaleX = (double)Width / (double)(zoomRange[X_AXIS, 1] - zoomRange[X_AXIS, 0]);
        }

        public void UpdateYScale()
        {
            // Both Y scales share Height but use their own window. Width and Height are 0 until
            // set, which gives a scale of 0.
            m_scaleY[Y_AXIS] = (double)Height / (double)(zoomRange[Y_AXIS, 1] - zoomRange[Y_AXIS, 0]);

            m_scaleY[Y2_AXIS] = (double)Height / (double)(zoomRange[Y2_AXIS, 1] - zoomRange[Y2_AXIS, 0]);
        }

        public void SetGridDensity(Point ptgrid)
        {
            m_ptGridDensity = ptgrid;
        }

        /// <summary>
        /// Updates only the two Y axes, so the bottom axis must be set separately through
        /// SetBottomZoomRange. The input array uses the same [axis, MIN/MAX] layout as zoomRange.
        /// </summary>
        public void SetZoomRange(double[,] newZoomRange)
        {
            SetLeftZoomRange(newZoomRange);
            SetRightZoomRange(newZoomRange);
        }

        public void SetBottomZoomRange(double[,] newZoomRange)
        {
            SetBottomAxis(newZoomRange[X_AXIS, MIN],
                newZoomRange[X_AXIS, MAX]);
        }

        public void SetLeftZoomRange(double[,] newZoomRange)
        {
            SetYZoomRange(Y_AXIS, newZoomRange);
        }

        public void SetRightZoomRange(double[,] newZoomRange)
        {
            SetYZoomRange(Y2_AXIS, newZoomRange);
        }

        /// <summary>
        /// Writes all six bounds without touching fullPlotRange. Any axis whose min is not below
        /// its max is reset to [0,10] before both scales are recomputed.
        /// </summary>
        public void SetExtents(double lmin, double lmax, double rmin, double rmax,
            double bmin, double bmax)
        {
            zoomRange[Y_AXIS, MIN] = lmin;
            zoomRange[Y_AXIS, MAX] = lmax;

            zoomRange[Y2_AXIS, MIN] = rmin;
            zoomRange[Y2_AXIS, MAX] = rmax;

            zoomRange[X_AXIS, MIN] = bmin;
            zoomRange[X_AXIS, MAX] = bmax;

            if (zoomRange[X_AXIS, MIN] >= zoomRange[X_AXIS, MAX])
            {
                zoomRange[X_AXIS, MIN] = 0;
                zoomRange[X_AXIS, MAX] = 10;
            }
            if (zoomRange[Y2_AXIS, MIN] >= zoomRange[Y2_AXIS, MAX])
            {
                zoomRange[Y2_AXIS, MIN] = 0;
                zoomRange[Y2_AXIS, MAX] = 10;
            }
            if (zoomRange[Y_AXIS, MIN] >= zoomRange[Y_AXIS, MAX])
            {
                zoomRange[Y_AXIS, MIN] = 0;
                zoomRange[Y_AXIS, MAX] = 10;
            }

            UpdateXScale();
            UpdateYScale();
        }

        /// <summary>
        /// Takes the window unchecked and widens fullPlotRange to enclose it. The full range only
        /// ever grows here; it never shrinks.
        /// </summary>
        public void SetLeftAxis(double lmin, double lmax)
        {
            zoomRange[Y_AXIS, MIN] = lmin;
            zoomRange[Y_AXIS, MAX] = lmax;

            fullPlotRange[Y_AXIS, MIN] = Math.Min(fullPlotRange[Y_AXIS, MIN], zoomRange[Y_AXIS, MIN]);
            fullPlotRange[Y_AXIS, MAX] = Math.Max(fullPlotRange[Y_AXIS, MAX], zoomRange[Y_AXIS, MAX]);

            this.UpdateYScale();
        }

        public void SetRightAxis(double rmin, double rmax)
        {
            zoomRange[Y2_AXIS, MIN] = rmin;
            zoomRange[Y2_AXIS, MAX] = rmax;

            fullPlotRange[Y2_AXIS, MIN] = Math.Min(fullPlotRange[Y2_AXIS, MIN], zoomRange[Y2_AXIS, MIN]);
            fullPlotRange[Y2_AXIS, MAX] = Math.Max(fullPlotRange[Y2_AXIS, MAX], zoomRange[Y2_AXIS, MAX]);

            this.UpdateYScale();
        }

        public void SetBottomAxis(double bmin, double bmax)
        {
            // Accepts the window only if min is below max and it overlaps the full range. For
            // example, with a full range of [0,10], [2,5] is kept, but [12,15] starts past the
            // full maximum, so the zoom resets to [0,10].
            if (!(bmin >= bmax) && !(bmin > fullPlotRange[X_AXIS, MAX]) && !(bmax < fullPlotRange[X_AXIS, MIN]))
            {
                zoomRange[X_AXIS, MIN] = bmin;
                zoomRange[X_AXIS, MAX] = bmax;
            }
            else
            {
                zoomRange[X_AXIS, MIN] = fullPlotRange[X_AXIS, MIN];
                zoomRange[X_AXIS, MAX] = fullPlotRange[X_AXIS, MAX];
            }
            this.UpdateXScale();
        }

        // shared by SetLeftZoomRange and SetRightZoomRange
        private void SetYZoomRange(int axis, double[,] newZoomRange)
        {
            // The floor applies only when the new maximum lies above it. For example, with a floor
            // of 0, [-5,20] becomes [0,20], while [-5,-3] is kept as given because raising its
            // minimum to 0 would pass its maximum.
            if ((newZoomRange[axis, MAX] >
                m_defaultMinY[axis]))
            {
                zoomRange[axis, MIN] = Math.Max(newZoomRange[axis, MIN],
                    m_defaultMinY[axis]);
            }
            else
                zoomRange[axis, MIN] =
                    newZoomRange[axis, MIN];

            zoomRange[axis, MAX] =
                newZoomRange[axis, MAX];
            // Recomputes both Y scales, not only the axis that changed.
            UpdateYScale();
        }
    }
}
