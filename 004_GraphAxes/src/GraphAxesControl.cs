using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace GraphAxes
{

   /// <summary>
   /// Graph Axes Implementation
   /// </summary>
   public class GraphAxesControl : System.Windows.Forms.UserControl
   {
      /// Component Designer Component
      private System.ComponentModel.Container components = null;
      /// Double Buffered Bitmap Template
      private Bitmap bmpTemplate = null;
      /// Graphics Object for Double Buffered Bitmap Template
      private Graphics gdBmpTemplate = null;
      /// String Generator for Text on Axes
      private DisplayString m_stringGenerator = null;
      /// Axes Properties
      private AxesProperties m_properties = null;
      /// Axes Renderer (Horizontal/Vertical)
      private DisplayRenderer m_renderer = null;

      /// <summary>
      /// Constructor of Axes Control
      /// </summary>
      public GraphAxesControl()
      {
         // The flag stays false if any step below throws, so the finally block can dispose the
         // half-built control before the exception leaves the constructor.
         bool initSuccessfull = false;
         try
         {
            // UserPaint with AllPaintingInWmPaint routes all drawing through OnControlPaint, and
            // background erasing is skipped, which reduces flicker.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);

            // Properties must exist before any property setter runs; most setters below check for
            // null and silently do nothing otherwise.
            m_properties = new AxesProperties();

            // Create default String Generator
            m_stringGenerator = new DisplayString_General();

            // Initialize the control elements
            InitializeComponent();

            initSuccessfull = true;
         }
         finally
         {
            // Runs only when construction failed; a successful constructor leaves the control
            // alive.
            if (!initSuccessfull) base.Dispose(true);
         }
      }

      // ------------------
      //  Public Properties
      // ------------------

      /// <summary>
      /// Orientation Property
      /// </summary>
      [Category("Layout"), Description("Is the Axes Horizontal?")]
      public bool IsHorizontal
      {
         // Before IsHorizontal is first assigned there is no renderer, so the axis reports
         // horizontal.
         get
         {
            // Cater for first call before initialization
            if (null == m_renderer) return true;
            return m_renderer.IsHorizontal();
         }
         set
         {
            // Each assignment builds a new renderer with a new layout, which drops any fonts and
            // sizes computed by the previous renderer.
            m_renderer = GraphAxesClassFactory.CreateRenderer(m_properties, value);
         }
      }

      /// <summary>
      /// Aligned Property
      /// </summary>
      [Category("Layout"), Description("Is the axes right aligned (only for vertical axes)")]
      public bool IsRightAligned
      {
         get
         {
            if (m_properties != null) return m_properties.IsRightAligned;
            return false;
         }
         set
         {
            if (m_properties != null) m_properties.IsRightAligned = value;
         }
      }

      /// <summary>
      /// Max Font Size Property
      /// </summary>
      [Category("Layout"), Description("Maximum font size")]
      public int MaxFontSize
      {
         get
         {
            if (m_properties != null) return (int)(m_properties.MaxFontSize);
            return 0;
         }
         set
         {
            if (m_properties != null) m_properties.MaxFontSize = (uint)value;
         }
      }

      /// <summary>
      /// Grid Density Property
      /// </summary>
      [Category("Layout"), Description("Grid Density")]
      public int GridDivisions
      {
         get
         {
            if (m_properties != null) return m_properties.GridDivisions;
            return 0;
         }
         set
         {
            if (m_properties != null)  m_properties.GridDivisions = value;
         }
      }

      /// <summary>
      /// Compact Layout Property
      /// </summary>
      [Category("Layout"), Description("Compact Layout")]
      public bool CompactLayout
      {
         get
         {
            // Returns the effective value, which OnControlResize may force to true on a small
            // control, not the value last set.
            return m_properties.CompactLayout;
         }
         set
         {
            // Only the user's choice is stored; it takes effect at the next resize, when
            // OnControlResize copies it into CompactLayout unless the control is too small.
            m_properties.UserSetCompactLayout = value;
         }
      }

      /// <summary>
      /// Integer Division Property
      /// </summary>
      public bool IntegerDivision
      {
         get
         {
            // Stored on the current string generator; SetAxisUnit and SetAxisUnitToTime hand it
            // on to the generator they make.
            return m_stringGenerator.IntegerDivision;
         }
         set
         {
            m_stringGenerator.IntegerDivision = value;
         }
      }

      /// <summary>
      /// Boolean Division Property
      /// </summary>
      public bool BooleanDivision
      {
         get
         {
            // Stored on the current string generator; SetAxisUnit and SetAxisUnitToTime hand it
            // on to the generator they make.
            return m_stringGenerator.BooleanDivision;
         }
         set
         {
            m_stringGenerator.BooleanDivision = value;
         }
      }

      /// <summary>
      /// Gets the current value on the smallest limit of the Axis.
      /// </summary>
      /// <returns></returns>
      public float MinValue()
      {
         return (float)(m_properties.GraphMin);
      }

      /// <summary>
      /// Gets the current value on the largest Limit of the Axis.
      /// </summary>
      /// <returns></returns>
      public float MaxValue()
      {
         return (float)(m_properties.GraphMax);
      }

      /// <summary>
      /// Returns the currently used exponent from the SI Prefix Scale.
      /// A negtive value denotes scaling in a number less than one.
      /// </summary>
      /// <returns>The currently used exponent</returns>
      public int GetCurrentPrefixOrder()
      {
         DisplayString displayString = m_stringGenerator;
         if (displayString != null) return displayString.GetPrefixOrder();
         return 0;
      }

      /// <summary>
      /// Returns the exponent every number is assumed to have, when not scaled.
      /// This is the exponent that started Software understands per default 
      /// (so avoid using it unless you have some dimension that the Software thinks is dimensionless) 
      /// </summary>
      /// <returns></returns>
      public int GetInputPrefixOrder()
      {
         DisplayString displayString = m_stringGenerator;
         if (displayString != null) return displayString.GetInputPrefixOrder();
         return 0;
      }

      /// <summary>
      /// Returns if it is currently using SI Prefix or not.
      /// </summary>
      /// <returns>True if using SI Prefix, false otherwise.</returns>
      public bool DoesUsePrefix()
      {
         DisplayString displayString = m_stringGenerator;
         if (displayString != null) return displayString.DoesUsePrefix();
         return false;
      }

      /// <summary>
      /// Returns the Unit of the Axes
      /// </summary>
      /// <returns></returns>
      public string GetUnit()
      {
         DisplayString displayString = m_stringGenerator;
         if (displayString != null) return displayString.GetUnit();
         return "";
      }

      /// <summary>
      /// Returns the Differential Unit of the Axes
      /// </summary>
      public string GetDifferenceUnit()
      {
         DisplayString displayString = m_stringGenerator;
         if (displayString != null) return displayString.GetDifferentialUnit();
         return "";
      }

      /// <summary>
      /// Returns the Unit of Axis.
      /// </summary>
      /// <returns></returns>
      public string GetAxisUnit()
      {
         if (null != m_stringGenerator)
            return m_stringGenerator.GetUnit();
         return null;
      }

      /// <summary>
      /// Sets the Axis unit to time.
      /// </summary>
      public void SetAxisUnitToTime()
      {
         // The new generator receives the current range and division kind so its labels match
         // the axis.
         DisplayString previous = m_stringGenerator;
         m_stringGenerator = new DisplayString_Time();
         m_stringGenerator.IntegerDivision = previous.IntegerDivision;
         m_stringGenerator.BooleanDivision = previous.BooleanDivision;
         m_stringGenerator.SetMinMax(m_properties.GraphMin, m_properties.GraphMax);
         Invalidate();
      }

      /// <summary>
      /// Sets the Axis unit to the defined unit.
      /// </summary>
      /// <param name="unit">The unit</param>
      /// <param name="differenceUnit">The differential unit</param>
      public void SetAxisUnit(string unit, string differenceUnit)
      {
         DisplayString_General stringGen = new DisplayString_General();
         stringGen.IntegerDivision = m_stringGenerator.IntegerDivision;
         stringGen.BooleanDivision = m_stringGenerator.BooleanDivision;
         // The field is assigned before the unit is set; both calls act on the same object.
         m_stringGenerator = stringGen;
         stringGen.SetMinMax(m_properties.GraphMin, m_properties.GraphMax);
         stringGen.SetUnit(unit);
         m_stringGenerator.SetDifferentialUnit(differenceUnit);

         // Like the prefix overload, this one passes the current GraphMin/GraphMax to the new
         // generator.
         Invalidate();
      }

      /// <summary>
      /// Sets the Axis Unit.
      /// </summary>
      /// <param name="unit">The unit of the axis</param>
      public void SetAxisUnit(string unit)
      {
         this.SetAxisUnit(unit, unit);
      }

      /// <summary>
      /// Set Axis Unit to a SI Prefix based string generator.
      /// </summary>
      /// <param name="unit">The unit of the axis</param>
      /// <param name="description">The description of the axis</param>
      /// <param name="usePrefix">True to use SI Prefix, false otherwise</param>
      /// <param name="currentPrefixOrder">Exponent of the SI Prefix</param>
      public void SetAxisUnit(string unit, string description, bool usePrefix, int currentPrefixOrder)
      {
         this.SetAxisUnit(unit, unit, description, usePrefix, currentPrefixOrder);
      }

      /// <summary>
      /// Set Axis Unit to a SI Prefix based string generator.
      /// </summary>
      public void SetAxisUnit(string unit, string differenceUnit, string description, bool usePrefix, int currentPrefixOrder)
      {
         // Create SI Prefix or General String Generator for display
         DisplayString previous = m_stringGenerator;
         if (usePrefix)
            m_stringGenerator = new DisplayString_SI(currentPrefixOrder);
         else
            m_stringGenerator = new DisplayString_General();
         m_stringGenerator.IntegerDivision = previous.IntegerDivision;
         m_stringGenerator.BooleanDivision = previous.BooleanDivision;

         // SetMinMax must follow the SI generator's construction so ComputePrefix starts from the
         // caller's prefix order; the unit is set afterwards, so m_unitBasis is computed while the
         // unit is still empty.
         m_stringGenerator.SetDescription(description);
         m_stringGenerator.SetMinMax(m_properties.GraphMin, m_properties.GraphMax);
         m_stringGenerator.SetUnit(unit);
         m_stringGenerator.SetDifferentialUnit(differenceUnit);

         Invalidate();
      }

      /// <summary>
      /// Updates the Axis Grid Point values.
      /// </summary>
      /// <param name="dataMin">The minimum value of the axis</param>
      /// <param name="dataMax">The maximum value of the axis</param>
      /// <param name="nGridLinesBetweenTickMarks">
      /// Number of Grid Lines Between Minor Tic Marks. Set to 0 to Auto Calculate.
      /// </param>
      public void UpdateGridPoints(double dataMin, double dataMax, int nGridLinesBetweenTickMarks)
      {
         bool isDirty = false;
         // A separation of 0 is stored as 1 by AxesProperties, so repeated calls with 0 compare 0
         // against 1 and always mark the axis dirty.
         if (nGridLinesBetweenTickMarks != m_properties.TickMarkSeparation)
         {
            m_properties.TickMarkSeparation = nGridLinesBetweenTickMarks;
            isDirty = true;
         }
         // The generator is updated before the properties so both hold the same range; an equal
         // range with an unchanged separation returns without a repaint.
         if (dataMin != m_properties.GraphMin || dataMax != m_properties.GraphMax)
         {
            m_stringGenerator.SetMinMax(dataMin, dataMax);
            m_properties.GraphMin = dataMin;
            m_properties.GraphMax = dataMax;
         }
         else if(!isDirty)
         {
            return;
         }

         Invalidate();
      }

      /// <summary>
      /// Updates the Axis Grid Point values.
      /// </summary>
      /// <param name="dataMin">The minimum value of the axis</param>
      /// <param name="dataMax">The maximum value of the axis</param>
      public void UpdateGridPoints(double dataMin, double dataMax)
      {
         this.UpdateGridPoints(dataMin, dataMax, 0);
      }

      /// <summary>
      /// Draws the Axes on the provided bitmap.
      /// </summary>
      /// <param name="gd">The Graphics object of the bitmap</param>
      /// <param name="width">The width of the bitmap in pixel</param>
      /// <param name="height">The height of the bitmap in pixel</param>
      public void PrintDisplay(Graphics gd, int width, int height)
      {
         // Sets the same text hint as the on-screen path, so printed output uses the same text
         // measurements as the screen.
         gd.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

         drawTemplate(gd, width, height);
      }

      /// <summary>
      /// Clean Up any Resources Being Used
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         try
         {
            if (disposing)
            {
               if (components != null) components.Dispose();
               if (gdBmpTemplate != null) gdBmpTemplate.Dispose();
               if (bmpTemplate != null) bmpTemplate.Dispose();
            }
         }
         finally
         {
            base.Dispose(disposing);
         }
      }

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.SuspendLayout();
         // 
         // GraphAxesControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.Name = "GraphAxesControl";
         this.Size = new System.Drawing.Size(351, 21);
         this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnControlPaint);
         this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnControlScroll);
         this.Resize += new System.EventHandler(this.OnControlResize);
         this.ResumeLayout(false);
      }

      #endregion

      /// <summary>
      /// Paint the Control
      /// </summary>
      private void OnControlPaint(object sender, PaintEventArgs e)
      {
         // Clear the Bitmap
         Color backColor = this.BackColor;
         // Paint relies on OnControlResize having created the bitmap; with no resize yet,
         // gdBmpTemplate is null here.
         gdBmpTemplate.Clear(backColor);
         gdBmpTemplate.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
         
         // Redraw the custom part on the template bitmap
         drawTemplate(gdBmpTemplate, Width, Height);

         // Draw the bitmap on the screen
         Point P = new Point(0, 0);
         e.Graphics.DrawImage(this.bmpTemplate, P);
      }

      /// <summary>
      /// React on Resize Events
      /// </summary>
      private void OnControlResize(object sender, EventArgs e)
      {
         // A zero size cannot back a Bitmap, and before IsHorizontal is set there is no renderer
         // to draw with.
         if (Width != 0 && Height != 0 && m_renderer != null)
         {
            // Create a new template bitmap with the new dimensions
            if (gdBmpTemplate != null) gdBmpTemplate.Dispose();
            if (bmpTemplate != null) bmpTemplate.Dispose();
            bmpTemplate = new Bitmap(Width, Height);

            // Create the according Graphics object for drawing operations
            gdBmpTemplate = Graphics.FromImage(bmpTemplate);

            // Update compact layout
            if ((IsHorizontal && Width < 200) || (!IsHorizontal && Height < 200))
               m_properties.CompactLayout = true;
            else
               m_properties.CompactLayout = m_properties.UserSetCompactLayout;

            // Paint then draws into the new bitmap. Controls under 200 pixels along the axis
            // always use compact layout.
            Invalidate(true); // Causes OnControl Paint
         }
      }

      /// <summary>
      /// React on Scoll Events
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnControlScroll(object sender, ScrollEventArgs e)
      {

      }

      // ---------------------
      //  Drawing Operations
      // ---------------------

      /// <summary>
      /// Draw the custom part on the template bitmap
      /// </summary>
      void drawTemplate(Graphics bmp, int plotWidth, int plotHeight)
      {
         // A zero-sized target is skipped; the renderer is not checked for null.
         if (plotWidth != 0 && plotHeight != 0)
         {
            // The generator is passed on every draw because SetAxisUnit calls replace it without
            // telling the renderer.
            m_renderer.SetDisplayString(m_stringGenerator);
            m_renderer.Draw(bmp, plotWidth, plotHeight);
         }
      }
   }
}
