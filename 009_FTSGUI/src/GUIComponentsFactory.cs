namespace FTSGUI
{
    // A class defining an abstract GUI element factory to retrieve view objects
    public abstract class GUIComponentsFactory
    {
        /// <summary>
        /// Implementations supply the FormState for the form.
        /// </summary>
        public abstract FormState GetFormState();
    }
}
