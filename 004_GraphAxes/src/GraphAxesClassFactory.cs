/*
 * Picks the renderer for an axis orientation: true gives the horizontal renderer and false the
 * vertical one, both built from the same properties.
 */
using System;

namespace GraphAxes
{
    class GraphAxesClassFactory
    {
        public static DisplayRenderer CreateRenderer(AxesProperties properties, Boolean horizontal)
        {
            if (horizontal)
            {
                return new DisplayRenderer_Horizontal(properties);
            }
            else
            {
                return new DisplayRenderer_Vertical(properties);
            }
        }

    }
}
