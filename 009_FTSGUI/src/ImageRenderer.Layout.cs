using System;
using System.Drawing;

namespace FTSGUI
{
	/// <summary>
	/// Layout, rendering and merging of the screenshot parts: the status row as a band at the top,
	/// the cursor panel and the plot beside each other below it, and the analysis panels side by
	/// side in a band at the bottom. Parts that are not shown give their room to the plot.
	/// </summary>
	partial class ImageRenderer
	{
		private void DoLayoutCalculation()
		{
			float width = this.totalWidth;
			// The status row fills the height of its band with one line of text, so the band is
			// thin; the cursor panel prints its readings one below the other across its width, so
			// it is a column beside the plot, as on screen.
			float statusHeight = (null != this.statusRow) ? this.totalHeight * 0.03f : 0f;
			float cursorWidth = ShowCursorPanel() ? width * 0.15f : 0f;
			float analysisHeight = ShowAnalysisArea() ? this.totalHeight * 0.3f : 0f;
			float displayHeight = this.totalHeight - statusHeight - analysisHeight;

			this.StatusRect = new RectangleF(0f, 0f, width, statusHeight);
			this.CursorRect = new RectangleF(0f, statusHeight, cursorWidth, displayHeight);
			this.DisplayRect = new RectangleF(cursorWidth, statusHeight, width - cursorWidth, displayHeight);

			float x = 0f;
			float analysisWidth = ShowAnalysisArea() ? width / NumberOfAnalysisAreasShown() : 0f;
			foreach (PrintableElement element in this.analysisElementList)
			{
				element.rectangle = new RectangleF(x, this.totalHeight - analysisHeight, analysisWidth, analysisHeight);
				x += analysisWidth;
			}
		}

		private void RenderComponents()
		{
			this.displayImg = RenderPart((RectangleF)this.DisplayRect, (g, w, h) => this.display.PrintDisplay(g, w, h));
			this.statusImg = (null != this.statusRow) ? RenderPart((RectangleF)this.StatusRect, (g, w, h) => this.statusRow.PrintDisplay(g, w, h)) : null;
			this.cursorImg = ShowCursorPanel() ? RenderPart((RectangleF)this.CursorRect, (g, w, h) => this.cursorPanel.PrintDisplay(g, w, h)) : null;
			foreach (PrintableElement element in this.analysisElementList)
			{
				element.bitmap = RenderPart((RectangleF)element.rectangle, element.uiElement.PrintDisplay);
			}
		}

		private static Bitmap RenderPart(RectangleF rect, Action<Graphics, uint, uint> print)
		{
			uint w = (uint)Math.Max(1f, rect.Width), h = (uint)Math.Max(1f, rect.Height);
			Bitmap bitmap = new Bitmap((int)w, (int)h);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				print(g, w, h);
			}
			return bitmap;
		}

		private void MergeComponents(Graphics destination)
		{
			destination.DrawImage(this.displayImg, (RectangleF)this.DisplayRect);
			if (null != this.statusImg) destination.DrawImage(this.statusImg, (RectangleF)this.StatusRect);
			if (null != this.cursorImg) destination.DrawImage(this.cursorImg, (RectangleF)this.CursorRect);
			foreach (PrintableElement element in this.analysisElementList)
			{
				destination.DrawImage(element.bitmap, (RectangleF)element.rectangle);
			}
		}
	}
}
