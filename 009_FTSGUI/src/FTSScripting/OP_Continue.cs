/*
 * Ends a script pass by pointing the script's next command back at its first node, so execution
 * starts over from the top.
 */
namespace FTSScripting
{
    public class OP_Continue : OP_ControlFlowStatement
    {
        public OP_Continue(FTSScript script)
            : base(script)
        {
        }

        public override string GetDescription()
        {
            return "Restarting Current Script";
        }
        public override void Run()
        {
            m_script.m_nextCommand = m_script.m_commands.First;
        }
    }
}
