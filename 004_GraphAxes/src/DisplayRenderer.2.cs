using System;
using System.Drawing;

namespace GraphAxes
{
   /// <summary>
   ///   Abstract class DisplayRenderer Implements General Drawing Commands
   /// </summary>
   abstract class DisplayRenderer
   {
      // Message Strings
      protected DisplayString m_stringGenerator = null;

      // Layout Aware Properties
      protected LayoutCalculator m_layout = null;

      // Axes Properties and Other Properties
      protected AxesProperties m_properties = null;

      // Brushes
      protected Brush axisBrush = Brushes.Black;

      protected Brush labelBrush = Brushes.Black;

      /// <summary>
      /// Set the Display String Generator
      /// </summary>
      /// <param name="stringGenerator"></param>
      public void SetDisplayString(DisplayString stringGenerator)
      {
         m_stringGenerator = stringGenerator;
      }

      /// <summary>
      /// Abstract - Is the Axes Horizontal ?
      /// </summary>
      /// <returns>Horizontal (true), Vertical (false)</returns>
      abstract public bool IsHorizontal();

      /// <summary>
      /// Draw the Axes on the Screen
      /// </summary>
      public void Draw(Graphics g, int plotWidth, int plotHeight)
      {
         // Fonts and rectangles are computed only on the first draw; after that, later size
         // changes do not recalculate the layout here.
         checkFonts(g, plotWidth, plotHeight);

         // Calculate and draw Unit and Division Strings
         DrawUnitString(g);
         // Unit and division are drawn before the tick marks, and the axis frame is drawn last on
         // top.
         DrawDivisionString(g, plotWidth, plotHeight);

         // Calculate tick mark positions (updates the basis)
         DrawTickMarks(g, plotWidth, plotHeight);

         drawGeometricObjects(g);
      }

      /// <summary>
      /// Draws the Unit String
      /// </summary>
      abstract protected void DrawUnitString(Graphics g);

      /// <summary>
      /// Draws the Division String
      /// </summary>
      abstract protected void DrawDivisionString(Graphics g, int plotWidth, int plotHeight);

      /// <summary>
      /// Draws the Tick Marks
      /// </summary>
      abstract protected void DrawTickMarks(Graphics g, int plotWidth, int plotHeight);

      /// <summary>
      /// Check If Reconfiguration is needed
      /// </summary>
      protected void checkFonts(Graphics gr, int plotWidth, int plotHeight)
      {
         // A null label font marks a layout that has never been calculated.
         if (m_layout.m_axisLabelFont == null)
         {
            // recalculate the position
            m_layout.UpdateDimensions(gr, plotWidth, plotHeight);
         }
      }

      // --------------
      //  Drawing Code
      // --------------

      /// <summary>
      /// Draws the geometric objects e.g. the axes lines itself
      /// </summary>
      void drawGeometricObjects(Graphics gr)
      {
         Pen axisPen = new Pen(Color.Black, 1.0f);

         // One pixel is removed from width and height so the right and bottom edges of the outline
         // stay inside the rectangle.
         gr.DrawRectangle(axisPen, m_layout.m_minMaxRect.X, m_layout.m_minMaxRect.Y, m_layout.m_minMaxRect.Width - 1, m_layout.m_minMaxRect.Height - 1);
      }
   }
}
