/*
 * Lets derived forms be printed or saved as an image by asking them to render their content into a
 * bitmap of a given pixel size. Printing builds a document whose page handler sizes that bitmap to
 * the printer's margins and resolution. Saving renders a fixed 4096 x 3072 bitmap and writes it in
 * the format picked in the save dialog. Helpers create an opaque bitmap and paint it white for
 * derived renderers.
 */
namespace FTSGUI 
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    public abstract class ThorlabsPrintableForm : Form
    {
        /// <summary>
        /// Both printing and screenshot saving go through this method, so its output decides what
        /// appears on paper and on disk.
        /// </summary>
        protected abstract Bitmap RenderScreenShotToGraphics(uint width, uint height);

        /// <summary>
        /// The constructor for this.
        /// </summary>
        public ThorlabsPrintableForm()
        {
        }

        #region Print/Screenshot Methods

        /// <summary>
        /// Print rotated 90 degrees.
        /// </summary>
        protected void PrintForm()
        {
            PrintDocument printDocument = new PrintDocument();
            // The handler never sets HasMorePages, so each print job produces a single page.
            printDocument.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);

            PrintDialog printDialog = new PrintDialog();
            printDialog.AllowSomePages = false;
            printDialog.Document = printDocument;

            // Set the default page orientation landscape
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                // Set after the dialog closes and before Print(), so this job prints landscape
                // whatever orientation was picked in the dialog.
                printDocument.DefaultPageSettings.Landscape = true;

                // A printing failure is shown in a message box instead of reaching the caller.
                try { printDocument.Print(); }
                catch (Exception ex) { MessageBox.Show("Failed to print document. Error message returned was: " + ex.Message,
                                                "Failed to print", MessageBoxButtons.OK, MessageBoxIcon.Hand); }
            }
        }

        /// <summary>
        /// Print file when user clicked print.
        /// </summary>
        protected void OnUserClicked_PrintForm(Object sender, EventArgs e)
        {
            this.PrintForm();
        }

        /// <summary>
        /// Saves a screenshot of the parent.
        /// </summary>
        protected void SaveScreenshot()
        {
            ImageFormat format;

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "Portable Network Graphics (png)|*.png|Windows Bitmap (bmp)|*.bmp|JPEG|*.jpg";

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                //bitmap resolution
                Bitmap screenshot = this.RenderScreenShotToGraphics(4096, 3072);
                // FilterIndex is one-based in the order of the Filter string: 2 selects BMP, 3
                // selects JPEG, and 1 or any other value falls to PNG.
                switch (saveDialog.FilterIndex)
                {
                    default:
                        format = ImageFormat.Png;
                        break;

                    case 2:
                        format = ImageFormat.Bmp;
                        break;

                    case 3:
                        format = ImageFormat.Jpeg;
                        break;
                }
                // The file name is used as typed, so the chosen filter decides the encoding even
                // if the extension differs.
                screenshot.Save(saveDialog.FileName, format);
            }
        }

        /// <summary>
        /// Saves the screenshot of the parent.
        /// </summary>
        protected void OnUserClicked_SaveScreenshot(Object sender, EventArgs e)
        {
            this.SaveScreenshot();
        }

        protected Bitmap CreateBitmap(uint width, uint height)
        {
            // The 24-bit RGB format has no alpha channel.
            return new Bitmap((int)width, (int)height, PixelFormat.Format24bppRgb);
        }

        protected void FillWithWhite(Graphics graphics, uint width, uint height)
        {
            Color white = Color.White;
            graphics.FillRectangle(new SolidBrush(white), 0, 0, (int)width, (int)height);
        }

        protected void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            float heightInInches;
            float widthInInches;
            Rectangle drawBounds;
            Bitmap pageImage;
            int yResolution;
            int xResolution;
            Rectangle heightBounds;

            Rectangle widthBounds = ev.MarginBounds;
            // MarginBounds is in hundredths of an inch, so a width of 1000 becomes 10 inches.
            widthInInches = (float)widthBounds.Width / 100f;

            heightBounds = ev.MarginBounds;
            heightInInches = (float)heightBounds.Height / 100f;

            xResolution = ev.PageSettings.PrinterResolution.X;
            yResolution = ev.PageSettings.PrinterResolution.Y;

            // Inches times printer dots per inch matches the bitmap to the printer's pixel grid:
            // 10 inches at 600 dpi renders 6000 pixels wide.
            pageImage = this.RenderScreenShotToGraphics((uint)((double)(float)xResolution * (double)widthInInches)
                                       , (uint)((double)(float)yResolution * (double)heightInInches));

            if ((double)heightInInches > (double)widthInInches) { ev.PageSettings.Landscape = true; }

            drawBounds = ev.MarginBounds;
            // DrawImage scales the high-resolution bitmap into the margin rectangle, which is in
            // page units, so it fills the printable area.
            ev.Graphics.DrawImage(pageImage, drawBounds);
            // A new bitmap is rendered for each page, so each one is released once it has been
            // drawn.
            pageImage.Dispose();
        }
        #endregion
    }
}
