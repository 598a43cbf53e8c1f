using System.Drawing;
using System.Drawing.Text;

namespace GraphAxes
{
    /// <summary>
   /// Class Layout Manager
    /// </summary>
   abstract class LayoutCalculator
   {
      // ------------
      //    Fields
      // ------------

      // Axes Properties
      protected AxesProperties m_properties = null;

      // Fonts at Axes
      public Font m_axisLabelFont = null;

      public Font m_axisLabelFontSup = null;

      public Font m_axisUnitFont = null;

      public Font m_axisUnitFontSup = null;

      // Size on Each Element
      public float m_unitFontSize = 0.0f;

      public float m_labelFontSize = 0.0f;

      // Offset/Translation on Elements
      public PointF m_unitTranslation = new PointF(0, 0);

      public PointF m_divTranslation = new PointF(0, 0);

      public float m_labelOffset = 0.0f;

      public float m_titleOffset = 0.0f;

      public float m_supOffset = 0.0f;

      // Rectangles of Each Element
      public RectangleF m_unitRect = new RectangleF(0, 0, 0, 0);

      public RectangleF m_divRect = new RectangleF(0, 0, 0, 0);

      public RectangleF m_tickRect = new RectangleF(0, 0, 0, 0);

      public RectangleF m_minMaxRect = new RectangleF(0, 0, 0, 0);

      public float m_tickLineLength = 0.0f;

      public int m_calcPlotWidth = 0;

      public int m_calcPlotHeight = 0;

      /// <summary>
      /// Algin Left StringFormat
      /// </summary>
      public StringFormat m_formatLeftLR = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.LineLimit);

      /// <summary>
      /// Algin Center StringFormat
      /// </summary>
      public StringFormat m_formatCenterLR = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.LineLimit);

      /// <summary>
      /// Align Right StringFormat
      /// </summary>
      public StringFormat m_formatRightLR = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.LineLimit);

      // -----------------
      //    Constructor
      // -----------------

      /// <summary>
      /// Abstract Base Calss Curtor
      /// </summary>
      public LayoutCalculator(AxesProperties properties)
      {
          // The properties object is shared with the control and renderer, so changes made there
          // show up here.
          m_properties = properties;

         // All three formats centre text vertically and differ only in horizontal alignment.
         m_formatLeftLR.Alignment = StringAlignment.Near;
         m_formatLeftLR.LineAlignment = StringAlignment.Center;

         m_formatCenterLR.Alignment = StringAlignment.Center;
         m_formatCenterLR.LineAlignment = StringAlignment.Center;

         m_formatRightLR.Alignment = StringAlignment.Far;
         m_formatRightLR.LineAlignment = StringAlignment.Center;
      }

      // --------------
      //    Methods
      // --------------

      /// <summary>
      /// Abstract Function to Update the Dimensions
      /// </summary>
      /// <param name="g"></param>
      /// <param name="newWidth"></param>
      /// <param name="newHeight"></param>
      abstract public void UpdateDimensions(Graphics g, int newWidth, int newHeight);
   }
}
