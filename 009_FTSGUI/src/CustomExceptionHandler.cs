/*
 * Handles exceptions on the UI thread by showing the exception message and stack trace in a modal
 * box, then exiting the application. If that box itself throws, a generic fatal-error box is tried
 * and the application exits either way. Exceptions from other threads are received and ignored.
 */
using System;
using System.Threading;
using System.Windows.Forms;

internal class CustomExceptionHandler

{
    //Handles the thread exception
    public void OnThreadException(object sender, ThreadExceptionEventArgs t)
    {
        try
        {
            System.Windows.Forms.DialogResult sss = ShowThreadExceptionDialog(t.Exception);
        }
        catch
        {
            try
            {
                // The finally makes Exit run even when this fallback box throws as well.
                MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
            }
            finally
            {
                Application.Exit();
            }
        }
        Application.Exit();
    }

    public void OnUnhandledException(object sender, UnhandledExceptionEventArgs t)
    { //Do Nothing
    }

    // Creates the error message and displays it.

    private DialogResult ShowThreadExceptionDialog(Exception e)
    {
        string errorMsg = "An error occurred please contact Thorlabs tech support with the following information (press Ctrl+C to copy the text):\n\n";
        errorMsg   = errorMsg + e.Message + "\n\nStack Trace:\n" + e.StackTrace;
        return MessageBox.Show(errorMsg, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }
}
