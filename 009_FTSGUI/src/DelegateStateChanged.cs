using System;

namespace FTSGUI
{
    /// <summary>
    /// Delegate for State changed
    /// </summary>
    public delegate void  DelegateStateChanged();
}
