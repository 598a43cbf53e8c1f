using System;
using System.Runtime.InteropServices;

namespace GraphAxes
{
    /// <summary>
   /// Class Factory for the Axes Components
    /// </summary>
   [Guid("970A345C-CFFF-4311-B610-B60A6DC4C8BA"), ComVisible(true), ClassInterface(ClassInterfaceType.None), ProgId("Stardust.Controls.GraphAxes.GraphAxesClassFactory")]
   public class GraphAxesClassFactory
    {
      /// <summary>
      /// Default Constructor
      /// </summary>
       public GraphAxesClassFactory()
       : base()
       {
       }

      /// <summary>
      /// Create Renderer with Given Axes Properties
      /// </summary>
      internal static DisplayRenderer CreateRenderer(AxesProperties properties, bool isHorizontal)
      {
         // The choice is fixed when the renderer is made; changing orientation means building a
         // new one.
         if (isHorizontal)
         {
            return new DisplayRenderer_Horizontal(properties);
         }
         return new DisplayRenderer_Vertical(properties);
      }
   }
}
