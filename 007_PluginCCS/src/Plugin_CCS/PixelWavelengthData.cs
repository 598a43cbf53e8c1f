using System.ComponentModel;

namespace Plugin_CCS
{
    /// <summary>
    /// PixelWavelengthData class serving the UI with the pixel number and the resepective wavelength value.
    /// </summary>

    public class PixelWavelengthData : INotifyPropertyChanged
    {
        /// <summary>
        /// Event taking the notification about changed values.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The constructor instatiates the corresponding pixel - wavelength parameters.
        /// </summary>
        public PixelWavelengthData(int pixel, double wavelength)
        {
            // Setting the properties here raises PropertyChanged only for non-zero values, and no
            // handler can be attached yet during construction.
            Pixel = pixel;
            Wavelength = wavelength;
        }
        /// <summary>
        /// The second constructor reverts to 0 - default value assignment.
        /// </summary>
        public PixelWavelengthData()
        {
            // These assignments match the field defaults, so the equality check stops any event
            // from being raised.
            Pixel = 0;
            Wavelength = 0.0d;
        }

        private int m_PixelValue;
        private double m_WavelengthValue;

        /// <summary>
        /// Property range wrapper for pixel values.
        /// </summary>
        public int Pixel
        {
            get { return m_PixelValue; }
            set
            {
                // An event is raised only when the value really changes, which keeps the UI from
                // looping on bindings that write the same value back.
                if (m_PixelValue != value)
                {
                    m_PixelValue = value;

                    PropertyChangedEventArgs e = new PropertyChangedEventArgs("Pixel");
                    RaisePropertyChanged(this, e);
                }
            }
        }
        /// <summary>
        /// Property range wrapper for wavelength values.
        /// </summary>
        public double Wavelength
        {
            get { return m_WavelengthValue; }
            set
            {
                // Comparing doubles with != treats NaN as always changed, so setting NaN raises
                // the event every time.
                if (m_WavelengthValue != value)
                {
                    m_WavelengthValue = value;

                    PropertyChangedEventArgs e = new PropertyChangedEventArgs("Wavelength");
                    RaisePropertyChanged(this, e);
                }
            }
        }
        /// <summary>
        /// OnPropertyChanged method signals to the UI about the changed property..
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // Lets subclasses signal a change to any property by name through the same overridable
            // raise path.
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            RaisePropertyChanged(this, e);
        }

        /// <summary>
        /// Raises the PropertyChanged event if any handler is attached.
        /// </summary>
        protected virtual void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
