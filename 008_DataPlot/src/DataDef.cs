/*
 * Plain data holders: tick-mark settings (off, count zero) and a min/max range starting at zero.
 */
namespace DataPlot
{
    public class TickMarks
    {
        public bool on = false;
        public int number = 0;
    }

    public class DisplayRange
    {
        public double max = 0;
        public double min = 0;
    }
}
