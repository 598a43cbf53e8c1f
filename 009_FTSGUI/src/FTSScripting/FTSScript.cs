/*
 * Runs a linked list of script commands in order, stopping early when the registered background
 * worker has a cancellation request pending. Run restarts from the first command each time. Each
 * step moves the cursor forward before executing the command, and stores that command's
 * description, so GetDescription reports the command that is running. With no worker registered,
 * Cancelled is always false and every command runs.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace FTSScripting
{
    public class FTSScript : VirtualScript
    {
        public LinkedList<VirtualScript> m_commands;
        public LinkedListNode<VirtualScript> m_nextCommand;

        protected BackgroundWorker m_worker;
        protected string m_currentCommandDescription;

        public FTSScript()
        {
            m_commands = new LinkedList<VirtualScript>();
        }

        public void RegisterBackgroundWorker(BackgroundWorker worker)
        {
            m_worker = worker;
        }

        public override string GetDescription()
        {
            return m_currentCommandDescription;
        }

        public override void Run()
        {
            // Cancellation is checked only between commands, so a command already inside Run is
            // not interrupted.
            m_nextCommand = m_commands.First;
            while (!Cancelled()) 
            { 
                if (m_nextCommand == null) 
                    break; 
                RunNextCommand(); 
            } 
        }

        protected bool HasNextCommand()
        {
            return m_nextCommand != null;
        }

        protected void RunNextCommand()
        {
                    VirtualScript runningCommand = m_nextCommand.Value; 
                    // Advancing before Run means the cursor already points past the running
                    // command.
                    m_nextCommand = m_nextCommand.Next; 
                    m_currentCommandDescription = runningCommand.GetDescription(); 
                    runningCommand.Run(); 
        }

        protected bool Cancelled() 
        { 
			if(m_worker!=null && m_worker.CancellationPending)
				return true; 
            return false; 
        }
    }
}
