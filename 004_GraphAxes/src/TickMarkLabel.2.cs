using System.Drawing;

/// <summary>
/// Class Tick Mark Label
/// </summary>
class TickMarkLabel
{
   public string label = null;

   public RectangleF labelArea = new RectangleF(0, 0, 0, 0);

   public float linePosition = 0.0f;
}
