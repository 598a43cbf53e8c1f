/*
 * Draws and drives a scroll-bar-like slider whose thumb marks a sub-range (the zoom window) of a
 * larger numeric range, with arrow buttons at both ends and thumb edges that can be dragged to
 * resize the window. DS_Resize allocates an off-screen bitmap and lays out the rail and button
 * rectangles. UpdateDisplay repaints everything into that bitmap and copies it to the screen, so
 * nothing is drawn until a resize with nonzero size has run. Mouse handlers and the public setters
 * all go through SetPosition or SetThumb, which clamp the window, update the shared zoom fields,
 * redraw and optionally raise PositionChanged. A 100 ms timer repeats arrow-button steps and rail
 * paging until the left button is released, and hovering near a thumb edge switches into a snap
 * mode in which the next left-button drag moves that edge instead of the whole thumb.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace DynaSlider
{
	/// <summary>
	/// Carries no arguments, so handlers read the new window through GetPosition, ThumbLow or
	/// ThumbHigh.
	/// </summary>
	public delegate void PositionChangedHandlerSL();
	
	public class DynaSliderControl : UserControl
	{
		// Button states and button indices
		private static class EButtonState
		{
			/// <summary>
			/// mdButton holds one of the two state values per button, and the two index values
			/// select which button's slot is used.
			/// </summary>
			public const uint enButtonOff = 0;
			public const uint enButtonDown = 1;
			public const int enMinButton = 0;
			public const int enMaxButton = 1;
		}

		// Position modes and snap adjustments
		private static class EMode
		{
			/// <summary>
			/// Mode values for GetPosition and SetPosition: 0 moves the low edge, 1 the high edge,
			/// 2 shifts the whole window around its center.
			/// </summary>
			public const int enMinPos = 0;
			public const int enMaxPos = 1;
			public const int enCenterPos = 2;
			/// <summary>
			/// Snap modes are set from the hover position in DS_MouseMove. Start and Stop apply to
			/// the horizontal layout, Top and Bottom to the vertical one, and only one is held at a
			/// time.
			/// </summary>
			public const ushort enNoSnap = 0;
			public const ushort enSnapAdjStart = 1;
			public const ushort enSnapAdjStop = 2;
			public const ushort enSnapAdjTop = 4;
			public const ushort enSnapAdjBottom = 8;
			/// <summary>
			/// enSnapProx and enSnapDist define the hover band around a thumb edge;
			/// enSnapAdjustment is the smallest pixel gap SetSnap keeps between the two thumb
			/// edges.
			/// </summary>
			public const int enSnapProx = 2;
			public const int enSnapDist = 4;
			public const int enSnapAdjustment = 10;
		}

		// Outline drawing modes
		private static class EDraw
		{
			/// <summary>
			/// Bit flags tested with &amp; in OutlineRect, so they can be combined, as DrawButton
			/// and DrawThumb do with enOutline|enThreeD.
			/// </summary>
			public const ushort enThreeD = 1;
			public const ushort enOutline = 2;
			public const ushort enFlat = 4;
		}

		private static class EConfiguration
		{
			/// <summary>
			/// Passed as the bNotify argument by every mouse- and timer-driven move, so those moves
			/// raise PositionChanged.
			/// </summary>
			public const bool bNotifyOnScroll = true;
		}

        /// <summary>
        /// The current window in value units. SetPosition, SetThumb and SetRange keep it inside the
        /// full range with the center between the edges, but writing these public fields directly
        /// skips clamping, redrawing and the event.
        /// </summary>
        public double m_zoomRangeMin, m_zoomRangeMax, m_zoomRangeCenter;

		double dLow;
		double dHigh;
		int idControl;
		/// <summary>
		/// scrStart and scrStop are the thumb's edge pixels, rewritten by each DrawThumb and by
		/// SetSnap and read by the hover test. scrBegin and scrEnd bound the rail for SetSnap.
		/// scrWidth and scrHeight are the rail length in pixels between the arrow buttons. All stay
		/// zero until DS_Resize runs.
		/// </summary>
		int scrStart, scrStop, scrBegin, scrEnd, scrWidth, scrHeight;
		/// <summary>
		/// bThumbActive marks a thumb drag in progress, bButtonDown is set when a button is drawn
		/// pressed, and bAdvance gives the paging direction the timer repeats.
		/// </summary>
		bool bHScrollBar, bButtonDown, bThumbActive, bAdvance;
		Rectangle crect, rtBegin, rtEnd, rtThumb;
		/// <summary>
		/// posCenterInit is the window center captured when a thumb drag starts. sizePage is the
		/// step for rail clicks, and a tenth of it is the arrow-button step.
		/// </summary>
		double m_fullRangeMin, m_fullRangeMax, posCenterInit, sizePage;
		/// <summary>
		/// Per-button state indexed by enMinButton and enMaxButton, read by DrawButton,
		/// DS_MouseMove and timer1_Tick.
		/// </summary>
		uint[] mdButton;
		ushort snapAdj;
		/// <summary>
		/// Mouse position where the thumb drag began. Drag offsets are measured from it rather than
		/// from the previous move, so rounding does not accumulate.
		/// </summary>
		Point ptThumb;
		private Timer timer1;
		/// <summary>
		/// Off-screen buffer and its Graphics, recreated on each nonzero resize and null before the
		/// first one, which UpdateDisplay checks.
		/// </summary>
		private Bitmap bmpDsp;
		private Graphics mdcDsp;


#region designer constructors
		private System.ComponentModel.IContainer components;
		public DynaSliderControl()
		{
			// Starting window 0..10 inside the full range 0..99, with a page size of 10.
			m_zoomRangeMin = 0.0;
			m_zoomRangeMax = 10.0;
			m_zoomRangeCenter = (m_zoomRangeMin + m_zoomRangeMax) * 0.5;
			bHScrollBar = true;
			m_fullRangeMin = 0.0;
			m_fullRangeMax = 99.0;

			mdButton = new uint[2];

			// Creates the timer and wires the mouse, paint and resize handlers.
			InitializeComponent();

			// The drawing surfaces are allocated when the control is resized
			bmpDsp = null; 
			mdcDsp = null;

			bThumbActive = false;
			bButtonDown = false;
			mdButton[0] = EButtonState.enButtonOff;
			mdButton[1] = EButtonState.enButtonOff;
			sizePage = 10.0;
		}
#endregion

#region events declaration
		[Category("Layout"),
		Description("Is the slider motion Horizontal?")]
		public bool IsHorizontal
		{
			get
			{
				return bHScrollBar;
			}
			set
			{
				// Only redraws. The rail and button rectangles for an orientation are computed in
				// DS_Resize, so they follow this change only after the next resize.
				bHScrollBar = value;
                UpdateDisplay();
			}
		}

		[Category("Layout"),
		Description("Low range of scrollbar.")]
		public double RangeLow
		{
			get
			{
				return m_fullRangeMin;
			}
			set
			{
				// SetRange returns false when the new span is under 1; that result is dropped
				// here, so an invalid value leaves the range unchanged.
				SetRange(value,m_fullRangeMax);
			}
		}
		[Category("Layout"),
		Description("High range of scrollbar.")]
		public double RangeHigh
		{
			get
			{
				return m_fullRangeMax;
			}
			set
			{
				SetRange(m_fullRangeMin,value);
			}
		}
		[Category("Layout"),
		Description("Low range of thumb position.")]
		public double ThumbLow
		{
			get
			{
				return m_zoomRangeMin;
			}
			set
			{
				// Moves the low edge through SetNewPosition, which stops any repeat timer and does
				// not raise PositionChanged.
				SetNewPosition(0, value);
			}
		}
		[Category("Layout"),
		Description("High range of thumb position.")]
		public double ThumbHigh
		{
			get
			{
				return m_zoomRangeMax;
			}
			set
			{
				// Same as ThumbLow, but for the high edge.
				SetNewPosition(1, value);
			}
		}


#endregion


#region events
        [Category("Action")]
        public event PositionChangedHandlerSL PositionChanged;
		/// <summary>
		/// Invokes the handlers only if any are attached.
		/// </summary>
		protected void raise_PositionChanged()
		{
			if (PositionChanged != null)
				PositionChanged();
		}
		/// <summary>
		/// Places the window at start..stop in value units. NaN or reversed input is ignored, and
		/// each end is clamped to the full range. A window narrower than the computed minimum is
		/// widened around its midpoint. Nothing is redrawn or raised unless an edge moved by more
		/// than float.Epsilon.
		/// </summary>
		public void SetThumb(double start, double stop, bool bNotify)
		{
			if(double.IsNaN(start) || double.IsNaN(stop) || stop<start) 
				return;

			double mult, Range, min;
			if (bHScrollBar)
			{
				min = m_fullRangeMin;
				Range = m_fullRangeMax - min;
				// mult is pixels per value unit along the rail; for example, 483 px over 0..99
				// gives about 4.88.
				mult = scrWidth/Range;
			}
			else
			{
				min = m_fullRangeMin;
				Range = m_fullRangeMax - min;
				mult = scrHeight/Range;
			}
			start = Math.Max(start,min);
			stop = Math.Min(stop,m_fullRangeMax);
			double thumbMin = 1.0/Range;
			// If the window's pixel span is below thumbMin, it is widened to thumbMin / mult units
			// around the old midpoint. The high edge is capped at the full maximum and the low
			// edge is placed that width below it.
			if((stop-start)*mult < thumbMin)
			{
			
				double thumbRange_X2 = thumbMin/mult;
				stop = Math.Min(m_fullRangeMax,(start+stop)*0.5 - thumbMin/(mult*2) + thumbRange_X2);
				start = stop - thumbRange_X2;

			}
			// This second clamp catches a low edge pushed under the full minimum by the widening.
			double cleanStart = Math.Max(start,m_fullRangeMin);
			double cleanStop = Math.Min(stop,m_fullRangeMax);
			// Skips the redraw and the event when neither edge changed by more than float.Epsilon.
			if(Math.Abs(cleanStart-m_zoomRangeMin)>float.Epsilon || Math.Abs(cleanStop-m_zoomRangeMax)>float.Epsilon)
			{
				m_zoomRangeMin = cleanStart;
				m_zoomRangeMax = cleanStop;
				m_zoomRangeCenter = (cleanStop + cleanStart)*0.5;
				UpdateDisplay();
				if(bNotify)
					raise_PositionChanged();
			}
		}

		/// <summary>
		/// Rebuilds the whole picture in the off-screen bitmap (background, border, both arrow
		/// buttons in their current states, then the thumb) and copies it to the control's surface.
		/// Does nothing before the first nonzero resize.
		/// </summary>
		public void UpdateDisplay()
		{
			if(mdcDsp!=null && bmpDsp!=null)
			{
				Color gray = SystemColors.ScrollBar;
				mdcDsp.FillRectangle(new SolidBrush(gray),crect);
				Color black = Color.Black;
				mdcDsp.DrawRectangle(new Pen(black),crect);
				// Drawing a button in the pressed state also sets bButtonDown, which DS_MouseMove
				// relies on.
				DrawButton(0,(ushort)mdButton[0]);
				DrawButton(1,(ushort)mdButton[1]);
				// DrawThumb also refreshes scrStart and scrStop, so the hover test in DS_MouseMove
				// sees the edges as last drawn.
				DrawThumb();
				// BitBlt
				Point ptDest = new Point(0, 0);
				// Draws outside the Paint event through a Graphics from CreateGraphics, so each
				// state change appears at once.
				this.CreateGraphics().DrawImage(bmpDsp, ptDest);
			}
		}
		/// <summary>
		/// Replaces the full range while keeping the window's distances from each end, then clamps
		/// so the window is at least 10 units wide and inside begin..end. For example, full 0..99
		/// with window 0..10 and SetRange(0, 50) gives low 0 and hi 89; newhi of -39 is under
		/// newlow + 10, so the window stays 0..10. Returns false, changing nothing, when end -
		/// begin &lt; 1.
		/// </summary>
		public bool SetRange(double begin, double end)
		{
			if((begin > end-1.0))
				return false;

			double low = m_zoomRangeMin - m_fullRangeMin;
			double hi = m_fullRangeMax - m_zoomRangeMax;
			m_fullRangeMin = begin;
			m_fullRangeMax = end;
			double newlow = low + begin;
			m_zoomRangeMin = newlow;
			double newhi = end-hi;
			m_zoomRangeMax = newhi;
			// Enforces a minimum window of 10 value units by extending the high edge; the clamp to
			// end below can shrink it again.
			if(newlow>newhi-10.0)
				m_zoomRangeMax = newlow+10.0;
			if(newlow<begin)
				m_zoomRangeMin = begin;
			if(m_zoomRangeMax>end)
				m_zoomRangeMax = end;
			m_zoomRangeCenter = (m_zoomRangeMin + m_zoomRangeMax) * 0.5;
			UpdateDisplay();
			return true;
		}

		/// <summary>
		/// Any mode other than the three EMode positions returns -1.0.
		/// </summary>
		public double GetPosition(int mode)
		{
			switch(mode)
			{
			case EMode.enMinPos:
				return m_zoomRangeMin;
			case EMode.enMaxPos:
				return m_zoomRangeMax;
			case EMode.enCenterPos:
				return m_zoomRangeCenter;
			}
			return -1.0;
		}
		/// <summary>
		/// Stops the repeat timer before moving, so a running repeat does not keep moving the
		/// window afterwards; no event is raised.
		/// </summary>
		public void SetNewPosition(int mode, double pos)
		{
			KillTimer();
			SetPosition(mode, pos, false);
		}
		/// <summary>
		/// Moves one edge (enMinPos, enMaxPos) or the whole window (enCenterPos) to pos in value
		/// units. It then clamps to the full range, recomputes the center, redraws, and raises
		/// PositionChanged when bNotify is set. Returns false only when the full range is empty or
		/// reversed.
		/// </summary>
		public bool SetPosition(int mode,double pos, bool bNotify)
		{
			double malt, rangeMin;

            double rangeMax = m_fullRangeMax;
            rangeMin = m_fullRangeMin;

			// The logic checks two siutations:  "Range is zero" or "window out of range"
			// 1- Range is zero and therefore nothing can be positioned.
			// 2- easy to understand, window is out of range

			double Range = rangeMax - rangeMin;
			if(Range <= 0.0)
				return false;
			// Pixels per value unit along the rail for the current orientation.
			float rangeMult;
			if (bHScrollBar)
				rangeMult = ((float)scrWidth) / (float)Range;
			else
				rangeMult = ((float)scrHeight) / (float)Range;

			if (mode == EMode.enMinPos)
			{
				if(pos<rangeMin)
					pos=rangeMin;
			}
			else if (mode == EMode.enMaxPos)
			{
				if(pos>rangeMax)
					pos=rangeMax;
			}
			if (mode == EMode.enMinPos)
			{
				// malt is 10 pixels expressed in value units; for example, 400 px over 0..100
				// gives 2.5. Moving the low edge to within that distance of the high edge pushes
				// the high edge to pos + malt, so the thumb keeps at least 10 pixels.
				malt = 10.0 / rangeMult;
				if(pos >= (m_zoomRangeMax - malt))
				{
					if(pos-malt<rangeMin)
						pos=rangeMin;
					m_zoomRangeMax = malt + pos;
				}
				m_zoomRangeMin = pos;
				m_zoomRangeCenter = (m_zoomRangeMax + pos) * 0.5;
			}
			else if (mode == EMode.enMaxPos)
			{
				// Mirror of the low-edge case: a high edge within 10 pixels of the low edge pushes
				// the low edge down to pos - malt.
				malt = 10.0 / rangeMult;
				if(pos <= (m_zoomRangeMin + malt))
				{
					if(malt+pos>rangeMax)
						pos=rangeMax;
					m_zoomRangeMin = pos - malt;
				}

				m_zoomRangeMax = pos;
				m_zoomRangeCenter = (m_zoomRangeMin + pos) * 0.5;
			}
			else if (mode == EMode.enCenterPos)
			{
				// Shifts both edges by the same delta, cut back so neither edge leaves the full
				// range; the width is kept unless the window is wider than the range. For example,
				// with full 0..99, window 85..95 (center 90) and pos 100, a delta of 10 would give
				// a high edge of 105, so delta becomes 4 and the window is 89..99.
				double delta = pos - m_zoomRangeCenter;
				double nlow = m_zoomRangeMin;
				if(nlow + delta < rangeMin)
					delta = rangeMin - nlow - delta + delta;
				double nhigh = m_zoomRangeMax;
				double newhi= nhigh + delta;
				if(newhi > rangeMax)
					delta = delta - (newhi-rangeMax);
				m_zoomRangeMin = nlow + delta;
				m_zoomRangeMax = nhigh + delta;
			}
			// Final clamp for all modes. The center is recomputed from the clamped edges, so for
			// enCenterPos it can differ from pos.
			m_zoomRangeMin = Math.Max(m_zoomRangeMin,rangeMin);
			double min = Math.Min(m_zoomRangeMax,m_fullRangeMax);
			m_zoomRangeMax = min;
			m_zoomRangeCenter = (m_zoomRangeMin + min) * 0.5;
			UpdateDisplay();
			if(bNotify)
				raise_PositionChanged();
			return true;
		}

		public double GetPageSize()
		{
			return sizePage;
		}
		/// <summary>
		/// Negative sizes are rejected. Zero is accepted and makes paging and arrow steps move
		/// nothing.
		/// </summary>
		public bool SetPageSize(double sizepage)
		{
			if(sizepage < 0.0)
				return false;
			else
				sizePage = sizepage;
			return true;
		}
		/// <summary>
		/// Records the snap mode and shows a matching resize cursor. Any value not listed keeps the
		/// current cursor but is still stored, and any nonzero snapAdj blocks the click handling in
		/// DS_MouseDown.
		/// </summary>
		public void SetSnapAdjust(ushort snap)
		{
			snapAdj = snap;
			switch (snap)
			{
			case EMode.enNoSnap:
				this.Cursor = Cursors.Arrow;
				break;
			case EMode.enSnapAdjStart:
			case EMode.enSnapAdjStop: 
				this.Cursor = Cursors.SizeWE;
				break;
			case EMode.enSnapAdjTop:
			case EMode.enSnapAdjBottom: 
				this.Cursor = Cursors.SizeNS;
				break;
			}
		}

		/// <summary>
		/// Moves one thumb edge to the pixel coordinate pos during a snap drag. pos is clamped to
		/// keep the edges at least enSnapAdjustment pixels apart and within the rail, then
		/// truncated and stored as scrStart or scrStop. It is converted to a value as (pixel -
		/// scrBegin) * range / (scrEnd - scrBegin) + fullMin and applied through SetPosition with
		/// notification.
		/// </summary>
		public void SetSnap(ushort snap, double pos)
		{
			switch (snap)
			{
			case EMode.enSnapAdjStop:
			case EMode.enSnapAdjBottom:
				int end = scrEnd;
				double NSE = end;
				// The upper clamp runs first, so if scrStart + 10 lies past scrEnd, the lower
				// bound wins.
				if (pos > NSE)
				{
					pos = NSE;
				}
				double NSS = scrStart+EMode.enSnapAdjustment;
				if (pos <= NSS)
				{
					pos = NSS;
				}
				int tmpEnd = (int)pos;
				scrStop = tmpEnd;
				int begin = scrBegin;
				double doRange = m_fullRangeMax - m_fullRangeMin;
				// For example, with scrBegin 17, scrEnd 501, full range 0..99 and pos 259, (259 -
				// 17) * 99 / (501 - 17) = 49.5 becomes the new high edge.
				SetPosition(EMode.enMaxPos, (double)((tmpEnd - begin) * doRange)/(double)(end - begin) + m_fullRangeMin, true);				

				break;
			case EMode.enSnapAdjStart:
			case EMode.enSnapAdjTop:
				int railBegin = scrBegin;
				double DNSS = railBegin;
				// Clamps to the rail start first; the later clamp to 10 pixels below scrStop wins
				// any conflict.
				if (pos < DNSS)
				{
					pos = DNSS;
				}
				double DNSE = scrStop-EMode.enSnapAdjustment;
				if (pos >= DNSE)
				{
					pos = DNSE;
				}
				int tmpStart = (int)pos;
				scrStart = tmpStart;
				double doRangeMin = m_fullRangeMin;
				// Same pixel-to-value mapping as the stop case, applied to the low edge.
				SetPosition(EMode.enMinPos, (double)((m_fullRangeMax - doRangeMin)*(tmpStart - railBegin))/(double)(scrEnd - railBegin) + doRangeMin, true);				
				break;
			}
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Name = "DynaSliderControl";
			this.Size = new System.Drawing.Size(520, 40);
			this.Resize += new System.EventHandler(this.DS_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DS_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DS_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DS_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DS_MouseDown);

		}

		/// <summary>
		/// Inclusive on all four sides, unlike Rectangle.Contains, which excludes Right and Bottom.
		/// </summary>
		private bool DetectClick(Rectangle rect, Point point)
		{
			return (point.X >= rect.Left && 
					point.X <= rect.Right && 
					point.Y >= rect.Top && 
					point.Y <= rect.Bottom); 
		}
		/// <summary>
		/// The timer fires timer1_Tick every msecs until KillTimer stops it.
		/// </summary>
		private void SetTimer(int msecs)
		{
			timer1.Interval = msecs;
			timer1.Start();
		}
		private void KillTimer()
		{
			timer1.Stop();
		}
		/// <summary>
		/// Draws arrow button btn (0 min, 1 max) in state mode and stores that state in mdButton. A
		/// released button gets a raised 3D outline. A pressed one is drawn flat with its arrow
		/// shifted one pixel right and down, and sets bButtonDown. The arrow is a filled triangle
		/// sized from a fifth of the system scroll-bar height, pointing left or up for the min
		/// button and right or down for the max button.
		/// </summary>
		private void DrawButton(int btn, ushort mode)
		{
			int offset,x,y, rtWidth, rtHeight;
			Rectangle button = new Rectangle();
			Point[] tri = new Point[3];
			mdButton[btn] = mode;
			if(btn == 0)
				button = rtBegin;
			else
				button = rtEnd;
			x = button.Left;
			y=button.Top;
			if(mode == EButtonState.enButtonOff)
				OutlineRect(button,EDraw.enOutline|EDraw.enThreeD);
			else
			{
                OutlineRect(button, EDraw.enFlat);
                bButtonDown = true;
                x = x + 1;
                y = y + 1;
            }
			rtWidth = button.Width;
			rtHeight = button.Height;	
			// Not at all sure is offset is calculated correctly, but the pictures are at least semi-consistent.
			offset = SystemInformation.HorizontalScrollBarHeight/5;
			int ax, bx, cx, dx, fx, gx, hx, ix, jx, kx, lx;
			Color idx, idxx; 
			Point p3 = new Point(), p4 = new Point();
			if (btn == EButtonState.enMinButton)
			{
				Point p1 = new Point(), p2 = new Point(), p0 = new Point();
				if (bHScrollBar)
				{
					// Horizontal min arrow: tip at the left, base offset pixels to its right,
					// spanning offset above and below the vertical center.
					gx = rtHeight/2;
					kx = rtWidth/2 - offset/2;
					Point pt1 = new Point();
					pt1.X = kx+x-1;
					pt1.Y = gx+y;
					tri[0] = pt1;
					lx = kx + offset + x - 1;
					Point pt2 = new Point();
					pt2.X = lx;
					pt2.Y = gx - offset + y;
					tri[1] = pt2;
					p2.X = lx;
					p2.Y = gx + offset + y;
					tri[2] = p2;
				}
				else
				{
					// Vertical min arrow: tip at the top, base offset pixels below it.
					ax = rtHeight/2 - offset/2;
					dx = rtWidth/2;
					p0.X = dx+x;
					p0.Y = ax+y-1;
					tri[0] = p0;
					fx = ax + offset+y-1;
					p1.X = dx-offset+x;
					p1.Y = fx;
					tri[1] = p1;
					p2.X = dx+offset+x;
					p2.Y = fx;
					tri[2] = p2;
				}
			}
			else if (btn == EButtonState.enMaxButton)
			{
				if (bHScrollBar)
				{
					// Horizontal max arrow mirrors the min one: tip on the right, base offset
					// pixels to its left.
					gx = rtHeight / 2;
					jx = offset / 2 + rtWidth / 2;
					Point _pt1 = new Point();
                    _pt1.X = jx + x + 1;
                    _pt1.Y = gx + y;
                    tri[0] = _pt1;
                    hx = jx - offset + x + 1;
                    Point _pt2 = new Point();
                    _pt2.X = hx;
                    _pt2.Y = gx - offset + y;
                    tri[1] = _pt2;
                    p3.X = hx;
					p3.Y = gx + offset + y;
					tri[2] = p3;
				}
				else
				{		  
                    // Vertical max arrow: tip at the bottom, base offset pixels above it.
                    ix = offset / 2 + rtHeight / 2;
                    cx = rtWidth / 2;
                    Point _p1 = new Point();
                    _p1.X = cx + x;
                    _p1.Y = ix + y + 1;
                    tri[0] = _p1;
                    bx = ix - offset + y + 1;
                    Point _p2 = new Point();
                    _p2.X = cx - offset + x;
                    _p2.Y = bx;
                    tri[1] = _p2;
                    p4.X = cx + offset + x;
					p4.Y = bx;
					tri[2] = p4;
				}
			}
			idxx= SystemColors.ControlText;
			mdcDsp.FillPolygon(new SolidBrush(idxx),tri);
			idx = SystemColors.ControlText;
			mdcDsp.DrawPolygon(new Pen(idx),tri);
		}
		/// <summary>
		/// Converts the window edges to pixels as the button edge + 1 + (value - fullMin) *
		/// railLength / (fullMax - fullMin), truncated, and stores them in scrStart and scrStop. It
		/// then fills the thumb and draws its grip marks. For example, with rtBegin.Right 18,
		/// scrWidth 483, full 0..99 and window 0..10, scrStart is 19 and scrStop is 19 + 48.8
		/// truncated to 67, a 49-pixel thumb.
		/// </summary>
		private void DrawThumb()
		{
			double n;
			Pen penThumb;
			SolidBrush thd;
			int scrDiff;
			if (bHScrollBar)
			{
				n = m_fullRangeMin;
				scrStart =(int) (rtBegin.Right + 1 + (m_zoomRangeMin - n)*scrWidth/(m_fullRangeMax - n));

				n = m_fullRangeMin;
				scrStop = (int)(rtBegin.Right + 1 + (m_zoomRangeMax - n)*scrWidth/(m_fullRangeMax - n));

				scrDiff = scrStart;
				// The width is scrStop - scrStart + 1 so both edge pixels are included; the thumb
				// is inset one pixel from the border.
				rtThumb = new Rectangle(scrDiff,1,scrStop + (1-scrDiff),crect.Height-2);
			}
			else
			{
				n = m_fullRangeMin;
				scrStart = (int)(rtBegin.Bottom + 1 + (m_zoomRangeMin - n)*scrHeight/(m_fullRangeMax - n));

				n = m_fullRangeMin;
				scrDiff =(int)(rtBegin.Bottom + 1 + (m_zoomRangeMax - n)*scrHeight/(m_fullRangeMax - n));
				scrStop = scrDiff;
				rtThumb = new Rectangle(1,scrStart,crect.Width-2,scrDiff-scrStart+1);
			}
			penThumb = new Pen(SystemColors.ControlLightLight);
			thd = new SolidBrush(SystemColors.ControlLight);

			mdcDsp.FillRectangle(thd,rtThumb);
			OutlineRect(rtThumb,EDraw.enOutline|EDraw.enThreeD);
			// Grips are a dark 4-pixel strip with two light lines near each end of the thumb,
			// running across its short side.
			if (bHScrollBar)
			{
				thd.Color = SystemColors.ControlDark;
				mdcDsp.FillRectangle(thd,rtThumb.Left+3,rtThumb.Top+3,4,rtThumb.Height-6);
				Color thumbLight;
				thumbLight= SystemColors.ControlLightLight;
				penThumb.Color = thumbLight;
				Point _p1 = new Point(), _p2 = new Point();
                _p1.X = rtThumb.Left + 3;
                _p1.Y = rtThumb.Bottom - 3;
                _p2.X = rtThumb.Left + 3;
                _p2.Y = rtThumb.Top + 3;
                mdcDsp.DrawLine(penThumb, _p2, _p1 );
                Point _p3 = new Point(), _p4 = new Point();
                _p3.X = rtThumb.Left + 5;
                _p3.Y = rtThumb.Bottom - 3;
                _p4.X = rtThumb.Left + 5;
                _p4.Y = rtThumb.Top + 3;
                mdcDsp.DrawLine(penThumb, _p4, _p3);
                mdcDsp.FillRectangle(thd, rtThumb.Right - 6, rtThumb.Top + 3, 4, rtThumb.Height - 6);
                Point _p5 = new Point();
                _p5.X = rtThumb.Right - 4;
                _p5.Y = rtThumb.Bottom - 3;
                Point _p6 = new Point();
                _p6.X = rtThumb.Right - 4;
                _p6.Y = rtThumb.Top + 3;
                mdcDsp.DrawLine(penThumb, _p6, _p5);
                Point _p7 = new Point();
                _p7.X = rtThumb.Right - 6;
                _p7.Y = rtThumb.Bottom - 3;
                Point p8 = new Point();
                p8.X = rtThumb.Right - 6;
                p8.Y = rtThumb.Top + 3;
                mdcDsp.DrawLine(penThumb, p8, _p7);
                thd.Dispose();
                penThumb.Dispose();
			}
			else
			{
				Color _Color;
				_Color = SystemColors.ControlDark;
				thd.Color = _Color;
				mdcDsp.FillRectangle(thd, rtThumb.Left + 3, rtThumb.Top + 3, rtThumb.Width-6, 4);
				Color _ColorThumb;
				_ColorThumb = SystemColors.ControlLightLight;
				penThumb.Color = _ColorThumb;
                Point p1 = new Point();
                p1.X = rtThumb.Right - 3;
                p1.Y = rtThumb.Top + 3;
                Point _p0 = new Point();
                _p0.X = rtThumb.Left + 3;
                _p0.Y = rtThumb.Top + 3;
                mdcDsp.DrawLine(penThumb, _p0, p1);
                Point p2 = new Point();
                p2.X = rtThumb.Right - 3;
                p2.Y = rtThumb.Top + 5;
                Point p3 = new Point();
                p3.X = rtThumb.Left + 3;
                p3.Y = rtThumb.Top + 5;
                mdcDsp.DrawLine(penThumb, p3, p2);
                mdcDsp.FillRectangle(thd, rtThumb.Left + 3, rtThumb.Bottom - 5, rtThumb.Width-6, 3);
                Point _p4 = new Point();
                _p4.X = rtThumb.Right - 3;
                _p4.Y = rtThumb.Bottom - 4;
                Point p5 = new Point();
                p5.X = rtThumb.Left + 3;
                p5.Y = rtThumb.Bottom - 4;
                mdcDsp.DrawLine(penThumb, p5, _p4);
                Point _p5 = new Point();
                _p5.X = rtThumb.Right - 3;
                _p5.Y = rtThumb.Bottom - 6;
                Point p6 = new Point();
                p6.X = rtThumb.Left + 3;
                p6.Y = rtThumb.Bottom - 6;
                mdcDsp.DrawLine(penThumb, p6, _p5);
                thd.Dispose();
                penThumb.Dispose();
			}
		}

		/// <summary>
		/// Draws according to the EDraw bits in mode, in this order: enOutline fills with the
		/// control color and draws black bottom and right edges; enThreeD adds a light inner
		/// top-left and a dark inner bottom-right edge; enFlat fills and draws a dark full border.
		/// </summary>
		private void OutlineRect(Rectangle rect, ushort mode)
		{
			Pen _Pen = new Pen(Color.Black);
			SolidBrush _SolidBrush = new SolidBrush(SystemColors.Control);

			if ((mode & EDraw.enOutline)> 0)
			{
				mdcDsp.FillRectangle(_SolidBrush,rect);
				mdcDsp.DrawLine(_Pen,rect.Left, rect.Bottom, rect.Right, rect.Bottom);
				mdcDsp.DrawLine(_Pen,rect.Right, rect.Bottom, rect.Right, rect.Top);
			}
			if((mode & EDraw.enThreeD)> 0)
			{
				Color _Color = SystemColors.ControlLight; 
				_Pen.Color = _Color;
				mdcDsp.DrawLine(_Pen,rect.Left+1,rect.Bottom-1,rect.Left+1,rect.Top+1);
				mdcDsp.DrawLine(_Pen,rect.Left+1,rect.Top+1,rect.Right-2,rect.Top+1);
				Color _Color2 = SystemColors.ControlDark;
				_Pen.Color = _Color2;
				mdcDsp.DrawLine(_Pen,rect.Left+2,rect.Bottom-1,rect.Right-1,rect.Bottom-1);
				mdcDsp.DrawLine(_Pen,rect.Right-1,rect.Bottom-1,rect.Right-1,rect.Top+1);
			}
			if((mode & EDraw.enFlat) > 0)
			{
				Color cr;
				cr = SystemColors.Control;
				_SolidBrush.Color = cr;
				mdcDsp.FillRectangle(_SolidBrush,rect);
				Color cr1=SystemColors.ControlDark;
				_Pen.Color = cr1;
				mdcDsp.DrawRectangle(_Pen,rect);
			}
		}
#endregion

		/// <summary>
		/// Painting goes through UpdateDisplay, which redraws the whole control from the buffer
		/// rather than using e.Graphics.
		/// </summary>
		private void DS_Paint(object sender, PaintEventArgs e)
		{
			UpdateDisplay();
		}
		/// <summary>
		/// First releases a pressed arrow button, and stops its repeat, once the pointer leaves it.
		/// With the left button up, it only updates the snap mode and cursor from the pointer's
		/// distance to the thumb edges. With it down, it either drags the thumb or moves the
		/// snapped edge.
		/// </summary>
		private void DS_MouseMove(object sender, MouseEventArgs e)
		{

			Point pt = new Point(e.X, e.Y);
			if(bButtonDown)
			{
				if ( (mdButton[EButtonState.enMinButton] == EButtonState.enButtonDown) && 
					(!DetectClick(rtBegin,pt)) )
				{
					mdButton[EButtonState.enMinButton] = EButtonState.enButtonOff;
					bButtonDown = false;
					UpdateDisplay();
					KillTimer();
				}
				if ( (mdButton[EButtonState.enMaxButton] == EButtonState.enButtonDown) && 
					(!DetectClick(rtEnd,pt)) )
				{
					mdButton[EButtonState.enMaxButton] = EButtonState.enButtonOff;
					bButtonDown = false;
					UpdateDisplay();
					KillTimer();
				}
			}
			if (bHScrollBar)
			{
				// Hover bands: with scrStart 100, x from 99 to 105 matches, and with scrStop 200,
				// x from 195 to 201 matches. The start edge is tested first and wins where the
				// bands overlap.
				if (e.Button != System.Windows.Forms.MouseButtons.Left) 
				{ // Mouse moves but button not pressed
					//Snap to a marker
					if (Math.Abs(EMode.enSnapProx -pt.X + scrStart)<EMode.enSnapDist)
					{
						SetSnapAdjust(EMode.enSnapAdjStart);
					} 
					else if (Math.Abs(-EMode.enSnapProx -pt.X + scrStop) < EMode.enSnapDist)
					{
						SetSnapAdjust(EMode.enSnapAdjStop);
					}
					else
					{
						SetSnapAdjust(EMode.enNoSnap);
					}
				}
				else if (bThumbActive) //Thumb dragged, Wheee!
				{
					// The new center is the center at press time plus the pointer offset since the
					// press, in value units; for example, 48 pixels on a 483-pixel rail over 0..99
					// moves it by about 9.84.
					double NP = (double)(pt.X-ptThumb.X) * (m_fullRangeMax - m_fullRangeMin) / (scrWidth);
					SetPosition(EMode.enCenterPos, posCenterInit+NP, (bool)EConfiguration.bNotifyOnScroll);
				}
				else if ((snapAdj == EMode.enSnapAdjStart) || (snapAdj == EMode.enSnapAdjStop)) 
				{
					//Snapping adjustment up, so you can see if another point on the graph is matching the adjusted mouse point.
					SetSnap(snapAdj, pt.X);
				}
			} 
			else // Vertical Scrollbar
			{
				// Vertical bands use a distance under 3, so they are one pixel narrower on each
				// side; for example, scrStart 100 matches y from 100 to 104.
				if (e.Button != System.Windows.Forms.MouseButtons.Left) 
				{ // Mouse moves but button not pressed
					//Snap to a marker
					if (Math.Abs(EMode.enSnapProx -pt.Y + scrStart)< EMode.enSnapDist -1)
					{
						SetSnapAdjust(EMode.enSnapAdjTop);
					} 
					else if (Math.Abs(-EMode.enSnapProx -pt.Y + scrStop) < EMode.enSnapDist -1)
					{
						SetSnapAdjust(EMode.enSnapAdjBottom);
					}
					else
					{
						SetSnapAdjust(EMode.enNoSnap);
					}
				}
				else if (bThumbActive) //Thumb dragged, Wheee!
				{
					double NP = (double)(pt.Y-ptThumb.Y) * (m_fullRangeMax - m_fullRangeMin) / (scrHeight);
					SetPosition(EMode.enCenterPos, posCenterInit+NP, (bool)EConfiguration.bNotifyOnScroll);
				}
				else if ((snapAdj == EMode.enSnapAdjTop) || (snapAdj == EMode.enSnapAdjBottom)) 
				{
					//Snapping adjustment up, so you can see if another point on the graph is matching the adjusted mouse point.
					SetSnap(snapAdj, pt.Y);
				}
			}
		}
		/// <summary>
		/// Recreates the off-screen buffer at the new size, lays out the border, arrow buttons and
		/// rail for the current orientation, and redraws. A zero width or height returns early and
		/// keeps the old buffer and layout.
		/// </summary>
		private void DS_Resize(object sender, System.EventArgs e)
		{
			Control control = (Control)sender;

			if(control.Width==0 || control.Height==0)return;

			Size sz = control.Size;

			// Prepare double buffering
			if(mdcDsp!=null) mdcDsp.Dispose();
			if(bmpDsp!=null) bmpDsp.Dispose();
			bmpDsp = new Bitmap( control.Size.Width,  sz.Height);
			mdcDsp = Graphics.FromImage( bmpDsp);
			
			
			// Outline Current CtrlRect
			crect = new Rectangle(0, 0, this.Width-1, this.Height-1);
			
			// Size rails & Arrows
			if (bHScrollBar)
			{
				// For example, with width 520, height 40 and a system scroll-bar height of 17,
				// crect is 519 x 39, rtBegin spans x 1..18, rtEnd starts at 502, scrEnd is 501 and
				// scrWidth is 502 - 1 - 18 = 483.
				scrBegin = SystemInformation.HorizontalScrollBarHeight;
				scrEnd = crect.Width - scrBegin - 1;							// End of scroll rail
				rtBegin = new Rectangle(1, 1, SystemInformation.HorizontalScrollBarHeight, 
										crect.Height-2);							// rcButtonMin
				rtEnd  = new Rectangle(crect.Width - SystemInformation.HorizontalScrollBarHeight, 1, 
										SystemInformation.HorizontalScrollBarHeight, crect.Height-2);
												// rctButtonMax
			}
			else					// Assume Vertical Scroll Rail
			{
				scrBegin = SystemInformation.VerticalScrollBarWidth;
				scrEnd  = crect.Height - scrBegin - 1;	// End of scroll rail
				rtBegin = new Rectangle(1, 1, crect.Width-2, SystemInformation.VerticalScrollBarWidth);
				rtEnd   = new Rectangle(1, crect.Height - SystemInformation.VerticalScrollBarWidth, 
										crect.Width-2, SystemInformation.VerticalScrollBarWidth);
			}
			// Both lengths are computed in either orientation; SetPosition, SetThumb and DrawThumb
			// use scrWidth when horizontal and scrHeight when vertical.
			scrWidth = rtEnd.Left + ( -1 - rtBegin.Right );
			scrHeight = rtEnd.Top + (-1 - rtBegin.Bottom);
			// redraw display with new values
			UpdateDisplay();
		}
		/// <summary>
		/// Left clicks act only when no snap mode is set, checked in order: min button, max button,
		/// thumb, rail. An arrow button steps the center by a tenth of the page and starts the 100
		/// ms repeat. The thumb starts a drag. The rail on either side of the thumb pages by
		/// sizePage and starts the repeat in that direction.
		/// </summary>
		private void DS_MouseDown(object sender, MouseEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			if ( (e.Button == System.Windows.Forms.MouseButtons.Left) && 
				(snapAdj == EMode.enNoSnap) )
			{
				if (DetectClick(rtBegin, pt))
				{
					mdButton[EButtonState.enMinButton] = EButtonState.enButtonDown;
					SetPosition(EMode.enCenterPos, m_zoomRangeCenter - sizePage * 0.1, (bool)EConfiguration.bNotifyOnScroll);
					SetTimer(100);
				}
				else if (DetectClick(rtEnd, pt))
				{
					mdButton[EButtonState.enMaxButton] = EButtonState.enButtonDown;
					SetPosition(EMode.enCenterPos, 0.1 * sizePage+m_zoomRangeCenter, (bool)EConfiguration.bNotifyOnScroll);
					SetTimer(100);
				}
				else if (DetectClick(rtThumb, pt))
				{ // Inside of the thumb
					// Drag anchor: DS_MouseMove measures offsets from this point and this center.
					ptThumb = pt;
					posCenterInit = m_zoomRangeCenter;
					bThumbActive = true;
				}
				else if (bHScrollBar)
				{
					if (pt.X < rtThumb.Left)
					{
						SetPosition(EMode.enCenterPos, m_zoomRangeCenter - sizePage, (bool)EConfiguration.bNotifyOnScroll);
						bAdvance	= false;
						SetTimer(100);
					}
					else if (pt.X > rtThumb.Right)
					{
                        SetPosition(EMode.enCenterPos, sizePage + m_zoomRangeCenter, (bool)EConfiguration.bNotifyOnScroll);
                        bAdvance = true;
						SetTimer(100);
					}
				}
				else
				{
					if (pt.Y < rtThumb.Top)
					{
                        SetPosition(EMode.enCenterPos, m_zoomRangeCenter - sizePage, (bool)EConfiguration.bNotifyOnScroll);
						bAdvance	= false;
						SetTimer(100);
					}
					else if (pt.Y > rtThumb.Bottom)
					{
						SetPosition(EMode.enCenterPos, sizePage + m_zoomRangeCenter, (bool)EConfiguration.bNotifyOnScroll);
						bAdvance = true;
						SetTimer(100);
					}
				}
			}
		}
		/// <summary>
		/// Ends every left-button action: stops the repeat, clears the drag, paging and button
		/// states, and redraws the buttons as released.
		/// </summary>
		private void DS_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				KillTimer();
				bAdvance = false;
				bThumbActive = false;
				bButtonDown = false;
				mdButton[EButtonState.enMinButton] = EButtonState.enButtonOff;
				mdButton[EButtonState.enMaxButton] = EButtonState.enButtonOff;
				UpdateDisplay();
			}
		}
		/// <summary>
		/// Repeats the action of the press. A held arrow button steps the center by a tenth of
		/// sizePage; otherwise the window pages by sizePage in the bAdvance direction. Runs until
		/// DS_MouseUp, DS_MouseMove leaving a button, or SetNewPosition stops the timer.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			uint[] butt;
			butt = mdButton;
			if (butt[EButtonState.enMinButton] == EButtonState.enButtonDown)
			{
                SetPosition(EMode.enCenterPos, m_zoomRangeCenter - 0.1 * sizePage, (bool)EConfiguration.bNotifyOnScroll);
			}
			else if (butt[EButtonState.enMaxButton] == EButtonState.enButtonDown)
			{
                SetPosition(EMode.enCenterPos, 0.1 * sizePage + m_zoomRangeCenter, (bool)EConfiguration.bNotifyOnScroll);
			}
			else
			{
				if (bAdvance)
				{
					SetPosition(EMode.enCenterPos, sizePage + m_zoomRangeCenter, (bool)EConfiguration.bNotifyOnScroll);
				}
				else
				{
					SetPosition(EMode.enCenterPos, m_zoomRangeCenter - sizePage, (bool)EConfiguration.bNotifyOnScroll);
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns timer1.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
            base.Dispose(disposing);
		}
		#endregion
	}
	}
