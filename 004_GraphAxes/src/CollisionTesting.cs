/*
 * Decides whether two rectangles come within a margin of each other; the renderers call it with a
 * margin of 3 to reject tick label layouts that crowd together.
 */
using System;
using System.Drawing;

namespace GraphAxes
{
    abstract class CollisionTesting
    {


        public static Boolean Overlap(RectangleF rectangleF, RectangleF rectangleF2, float margin)
        {
            float bottom, right, top, left, fBottom, fRight, fTop, fLeft;

           left = (float)(rectangleF.Left - margin);
           right = (float)(rectangleF.Right + margin);
           top = (float)(rectangleF.Top - margin);
           bottom = (float)(rectangleF.Bottom + margin);

            fLeft = (float)(rectangleF2.Left - margin);
            fRight = (float)(rectangleF2.Right + margin);
            fTop = (float)(rectangleF2.Top - margin);
            fBottom = (float)(rectangleF2.Bottom + margin);

            // Both rectangles grow by the margin, so they count as overlapping unless the gap
            // between them exceeds twice the margin: with spans 10..20 and 24..30 and a margin of
            // 3, 21 is not past 23, so the 4-unit gap still returns true.
            if(fLeft < left && fRight < left)
            {
                return false;
            }
            if(fLeft > right  && fRight > right)
            {
                return false;
            }
            if(fTop <  top && fBottom < top)
            {
                return false;
            }
            if(fTop >  bottom  && fBottom > bottom)
            {
                return false;
            }
                return true;
        }
    }
}
