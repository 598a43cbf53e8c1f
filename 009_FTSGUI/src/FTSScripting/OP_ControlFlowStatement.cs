namespace FTSScripting
{
    /// <summary>
    /// Script command that steers the script it belongs to.
    /// </summary>
    public abstract class OP_ControlFlowStatement : VirtualScript
    {
        protected FTSScript m_script;

        protected OP_ControlFlowStatement(FTSScript script)
        {
            m_script = script;
        }
    }
}
