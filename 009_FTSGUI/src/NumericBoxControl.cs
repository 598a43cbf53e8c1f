using System;
using System.Globalization;
using System.Windows.Forms;

namespace NumericBox
{
    /// <summary>
    /// Text box for a real number between Minimum and Maximum, shown with DecimalPlaces decimals.
    /// The up and down keys step the value by Increment.
    /// </summary>
    public class NumericBoxControl : TextBox
    {
        private double m_value;
        private uint m_decimalPlaces;

        public double Minimum = double.MinValue;
        public double Maximum = double.MaxValue;
        public double Increment = 1.0;

        public uint DecimalPlaces
        {
            get { return m_decimalPlaces; }
            set { m_decimalPlaces = value; Value = m_value; }
        }

        /// <summary>
        /// The typed text when it reads as a number, clamped to the limits.
        /// </summary>
        public double Value
        {
            get
            {
                double typed;
                if (Double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out typed))
                {
                    m_value = Math.Min(Math.Max(typed, Minimum), Maximum);
                }
                return m_value;
            }
            set
            {
                m_value = Math.Min(Math.Max(value, Minimum), Maximum);
                Text = m_value.ToString("F" + m_decimalPlaces, CultureInfo.InvariantCulture);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Keys.Up == e.KeyCode) { Value += Increment; e.Handled = true; }
            else if (Keys.Down == e.KeyCode) { Value -= Increment; e.Handled = true; }
            base.OnKeyDown(e);
        }
    }
}
