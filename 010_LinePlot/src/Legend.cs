/*
 * Holds a plot legend's on/off state, background, font and list of name and colour entries, with
 * position and size kept as fractions of the plot area. GetScreenRect turns those fractions into
 * pixels, and RegisterData fills the entry list from parallel colour and label arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LinePlot
{
    public class Legend
    {
        public Boolean Enabled;
        /// <summary>
        /// Stored as fractions of plot width and height, not pixels; the constructor places the
        /// legend at the top-left corner with a size of 0.01 by 0.01.
        /// </summary>
        public PointF CurLocation;
        public SizeF CurSize;
        public Color BackgroundColor;
        public Single MarginSpace;
        public Font LegendFont;
        public class LegendDisplayInfo
        {
            public String Name;
            public Color Color;
        }
        public LinkedList<LegendDisplayInfo> Elements;

        public Legend()
        {
            Enabled = false;
            PointF curLocation = new PointF(0, 0);
            CurLocation = curLocation;
            SizeF curSize = new SizeF(0.01f, 0.01f);
            CurSize = curSize;
            Color backColor = Color.White;
            BackgroundColor = backColor;
            MarginSpace = 2.0f;
            Elements = new LinkedList<LegendDisplayInfo>();
        }

        public Rectangle GetScreenRect(UInt32 plotWidth, UInt32 plotHeight)
        {
            Single w, h;
            w = plotWidth;
            h = plotHeight;

            // The casts truncate; a location of (0.5, 0.25) on a 400 by 200 plot gives x 200 and y
            // 50, and the default 0.01 size gives a 4 by 2 rectangle.
            Int32 x  = (Int32)((Double)CurLocation.X * w);
            Int32 y  = (Int32)((Double)CurLocation.Y * h);

            Int32 rw = (Int32)((Double)CurSize.Width * w);
            Int32 rh = (Int32)((Double)CurSize.Height * h);

            Rectangle newRect = new Rectangle(x, y, rw, rh);
            return newRect;
        }
        public Boolean IsEmpty() { return ((Elements == null) || (Elements.Count == 0)); }
        public void RegisterData(Color[] colors, String[] labels, UInt32 nLabelsToShow)
        {
            // Null arrays leave the legend unchanged; otherwise it is enabled even when
            // nLabelsToShow is zero. Both arrays need at least nLabelsToShow entries.
            if (colors == null || labels == null) return;
            Enabled = true;

            // A change in count rebuilds the list; an equal count overwrites the existing entries
            // in place, in order.
            if (Elements.Count != nLabelsToShow)
            {
                Elements = new LinkedList<LegendDisplayInfo>();
                for (UInt32 ii = 0; ii < nLabelsToShow; ii++)
                {
                    LegendDisplayInfo newEle = new LegendDisplayInfo();
                    newEle.Color = colors[ii];
                    newEle.Name = labels[ii];
                    Elements.AddLast(newEle);
                }
            }
            else
            {
                Int32 ii = 0;
                foreach (LegendDisplayInfo itr in Elements)
                {
                    itr.Color = colors[ii];
                    itr.Name = labels[ii];
                    ii++;
                }
            }
        }
    }
}
