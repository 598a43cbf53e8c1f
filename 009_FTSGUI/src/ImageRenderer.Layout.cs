using System;
using System.Drawing;

namespace FTSGUI
{
	/// <summary>
	/// Layout, rendering and merging of the screenshot parts: the status row as a band at the top,
	/// the plot below it, then the cursor panel band and the analysis panels side by side in a band
	/// at the bottom. Parts that are not shown give their height to the plot.
	/// </summary>
	partial class ImageRenderer
	{
		private void DoLayoutCalculation()
		{
			float width = this.totalWidth;
			float statusHeight = (null != this.statusRow) ? this.totalHeight * 0.06f : 0f;
			float cursorHeight = ShowCursorPanel() ? this.totalHeight * 0.12f : 0f;
			float analysisHeight = ShowAnalysisArea() ? this.totalHeight * 0.3f : 0f;
			float displayHeight = this.totalHeight - statusHeight - cursorHeight - analysisHeight;

			this.StatusRect = new RectangleF(0f, 0f, width, statusHeight);
			this.DisplayRect = new RectangleF(0f, statusHeight, width, displayHeight);
			this.CursorRect = new RectangleF(0f, statusHeight + displayHeight, width, cursorHeight);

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
