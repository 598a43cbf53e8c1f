/*
 * Gathers a data plot, a cursor panel, a status row and any number of analysis panels as the
 * sources of a screenshot drawn into a Graphics target of a given size. Callers fill the public
 * fields and add panels first, then call RenderScreenShot. Each analysis panel gets a private
 * PrintableElement record that holds its own rectangle and bitmap.
 */
using System;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using FTSCommon;
using System.Runtime.InteropServices;
using System.Drawing.Text;
    
namespace FTSGUI
{
	partial class ImageRenderer
	{
		public UserSettings settings;
		public DataPlot.DataPlotControl display;
		public CursorPanel cursorPanel;
		public SettingsRow statusRow;

		public ImageRenderer()
		{
			this.settings = null;
			this.display = null;
			this.cursorPanel = null;
			this.statusRow = null;
			// The list starts empty, so ShowAnalysisArea stays false until AddAnalysisPanel is
			// called.
			this.analysisElementList = new LinkedList<PrintableElement>();
		}

		public void AddAnalysisPanel(IPrintableUserControl panel)
		{
			PrintableElement element = new PrintableElement();
			element.uiElement = panel;
			this.analysisElementList.AddLast(element);
		}
		
		/// <summary>
		/// The size is stored before the layout step. The full width × height is filled white after
		/// rendering and before merging, so the merged components are drawn on top of the white.
		/// </summary>
		public void RenderScreenShot(Graphics destination, uint width, uint height)
		{
			this.totalWidth = width;
			this.totalHeight = height;
			DoLayoutCalculation();
			RenderComponents();
			destination.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			destination.FillRectangle(new SolidBrush(System.Drawing.Color.White), 0, 0, (int)this.totalWidth, (int)this.totalHeight);
			MergeComponents(destination);
		}

		private class PrintableElement
		{
			public PrintableElement()
			{
				this.uiElement = null;
				this.rectangle = null;
				this.bitmap = null;
			}

			public IPrintableUserControl uiElement;
			/// <summary>
			/// Typed as ValueType so it can hold null until a rectangle is boxed into it.
			/// </summary>
			public ValueType rectangle;
			public Bitmap bitmap;
		}

		private uint totalWidth;
		private uint totalHeight;
		
		private LinkedList<PrintableElement> analysisElementList;

		private ValueType DisplayRect;
		private ValueType CursorRect;
		private ValueType StatusRect;

		private Bitmap displayImg;
		private Bitmap cursorImg;
		private Bitmap statusImg;

		[return: MarshalAs(UnmanagedType.U1)]
		private bool ShowAnalysisArea() {
			return  this.analysisElementList.Count > 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool ShowCursorPanel() {
			  // The cast to object turns this into a plain reference test that no overloaded == on
			  // CursorPanel can change.
			  return null != (object)this.cursorPanel;
		}

		private uint NumberOfAnalysisAreasShown() {
			return (uint)( this.analysisElementList.Count );
		}
		
	}

}
