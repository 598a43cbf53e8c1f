/*
 * Writes user settings to file on a BackgroundWorker so callers don't block. Requests that arrive
 * during a write collapse into one follow-up write of the newest settings. Write and OnWriteDone
 * share m_settings, m_pendingSettings and the worker state under m_writeLock, while
 * OnStartWriteFile reads m_settings on the worker thread.
 */
using System;
using System.ComponentModel;


namespace FTSCommon
{
    public class UserSettingsWriter
    {
        private UserSettings m_settings;
        /// <summary>
        /// Count started writes and writes that ended with an exception; nothing in this class
        /// reads them.
        /// </summary>
        private UInt32 m_DEBUG_WritingsNum;
        private UInt32 m_DEBUG_WritingsErrors;
        private BackgroundWorker m_fileWriterThread;
        private UserSettings m_pendingSettings;
        private readonly object m_writeLock = new object();

        public UserSettingsWriter()
        {
            m_fileWriterThread = new BackgroundWorker();
            m_fileWriterThread.DoWork += OnStartWriteFile;
            m_fileWriterThread.RunWorkerCompleted += OnWriteDone;
            m_fileWriterThread.WorkerSupportsCancellation = true;

            m_DEBUG_WritingsNum = 0;
            m_DEBUG_WritingsErrors = 0;
        }

        public void Write(UserSettings uSettings)
        {
            // A request made while a write is still running is kept as pending, and only the latest
            // one is written once the running write completes.
            lock (m_writeLock)
            {
                // E.g. three calls during one write leave only the third pending, and it is
                // written once that write finishes.
                if (!m_fileWriterThread.IsBusy)
                {
                    m_settings = new UserSettings( uSettings );
                    m_pendingSettings = null;
                    m_fileWriterThread.RunWorkerAsync();
                }
                else
                {
                    m_pendingSettings = new UserSettings( uSettings );
                }
            }
        }

        protected void OnStartWriteFile(object sender, DoWorkEventArgs e)
        {
            ++m_DEBUG_WritingsNum;
            UserSettingsFileHandler settinghandler= new UserSettingsFileHandler(m_settings);
            settinghandler.WriteSettings();
            return;
        }

        protected void OnWriteDone(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ++m_DEBUG_WritingsErrors;
            }

            lock (m_writeLock)
            {
                // The IsBusy check stops a second RunWorkerAsync if a Write call has already
                // restarted the worker.
                if (m_pendingSettings != null && !m_fileWriterThread.IsBusy)
                {
                    m_settings = m_pendingSettings;
                    m_pendingSettings = null;
                    m_fileWriterThread.RunWorkerAsync();
                }
            }
        }
    }
}
