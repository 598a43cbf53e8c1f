using System;

namespace FTSGUI
{
    /// <summary>
    /// Delegate for State changed
    /// </summary>
    public delegate void  DelegateStateChanged();

    /// <summary>
    /// Delegate for a change of a time series panel's horizontal scale
    /// </summary>
    public delegate void LongTermPanelHorizontalScaleChange(TimeSeriesPanel changedPanel);
}
