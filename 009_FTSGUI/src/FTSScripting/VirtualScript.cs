/*
 * Base for runnable script steps: each supplies Run and a description.
 */
namespace FTSScripting
{
    public abstract class VirtualScript
    {
        public abstract void Run();
        public abstract string GetDescription();
    }
}
