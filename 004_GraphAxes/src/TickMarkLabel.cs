/*
 * Holds one intermediate tick: its text, its measured box for collision tests and the x position
 * of its tick line.
 */
using System.Drawing;

namespace GraphAxes
{
    class TickMarkLabel
    {
        public TickMarkLabel()
        {
            label = "";
            RectangleF rectangleF = new RectangleF(0f, 0f, 0f, 0f);
            labelArea = rectangleF;
        }


        public string label;

        public RectangleF labelArea;

        public float linePosition;
    }
}
