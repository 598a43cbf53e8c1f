namespace FTSGUI
{
    /// <summary>
    /// Base of the logic objects that hold a dialog's state; DialogStateFactory hands them out.
    /// </summary>
    abstract class DialogLogic
    {
    }
}
