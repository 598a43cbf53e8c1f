namespace FTSGUI
{
    /// <summary>
    /// State of the main form that GUIComponentsFactory hands out; one per factory.
    /// </summary>
    public class FormState
    {
    }
}
