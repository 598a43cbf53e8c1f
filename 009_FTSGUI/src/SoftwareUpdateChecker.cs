using System;
using System.Linq;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;
using IOPath = System.IO.Path;
using FTSCommon;

using System.ComponentModel;
using System.IO;

namespace FTSGUI
{
    /// <summary>
    /// Used to store information on the download.
    /// </summary>
    class DownloadProgress
    {
        public long totalFileSize_Bytes;
        public long bytesDownloaded;
    }

    /// <summary>
    /// Told how a download proceeds and when it is complete.
    /// </summary>
    interface IDownloadProgressReceiver
    {
        void OnUpdateProgress(double percentProgress, DownloadProgress progress);
        void OnDownloadComplete(string localFileName);
    }

    /// <summary>
    /// Base class for downloading files from the internet
    /// </summary>
    abstract class FileDownloader
    {
        /// <summary>
        /// The current download is downloading a file this size.
        /// </summary>
        public double m_TotalFileSize_MB;

        /// <summary>
        /// The current download has downloaded this much data.
        /// </summary>
        public double m_Downloaded_MB;

        protected bool m_inDownload;

        // The URL of the file currently downloading.
        protected string m_curURL;

        // The local file where the remote file will be downloaded.
        protected string m_curLocalFile;

        public FileDownloader()
        {
            m_inDownload = false;
        }

        /// <summary>
        /// Check if the downloader object is currently busy doing something.
        /// </summary>
        /// <returns>
        /// True if the downloader is currently downloading something.
        /// False if it is idle.
        /// </returns>
        public virtual bool IsDownloading()
        {
            return m_inDownload;
        }

        /// <summary>
        /// Cancels the current download.
        /// </summary>
        public virtual void CancelDownload()
        {
            // Only requests a stop; the worker notices it before its next block.
            if (null != m_downloadThread)
            {
                if (m_downloadThread.WorkerSupportsCancellation)
                {
                    m_downloadThread.CancelAsync();
                }
            }
        }


        /// <summary>
        /// This method is called by the GUI when it needs to download the newest software from the web.
        /// </summary>
        /// <param name="url">The URL for the downloaded file.</param>
        /// <param name="progressReceiver">Receives the progress of the download.</param>
        public abstract void DoDownload(string url, IDownloadProgressReceiver progressReceiver);

        /// <summary>
        /// Inner implementation that launches the asynchronous thread for downloading.
        /// </summary>
        protected System.ComponentModel.BackgroundWorker m_downloadThread;

        /// <summary>
        /// Outer implementation that passes the SoftwareUpdateProgress to the IDownloadProgressReceiver.
        /// </summary>
        protected IDownloadProgressReceiver m_progressReceiver;
    }

    
    /// <summary>
    /// This is used to check for updates to the software.
    /// It also is used to download any new files required from the
    /// software.
    /// </summary>
    class SoftwareUpdateChecker : FileDownloader
    {
        /// <summary>
        /// If true then the updater won't display anything unless there's a new update.
        /// </summary>
        protected bool m_autoCheck;

        /// <summary>
        /// URL is stored here, it's downloaded from the web.
        /// </summary>
        protected string m_currentVersion, m_versionOnServer, m_downloadLink, m_changeLogURL;

        /// <summary>
        /// Used to get the current version from the web.
        /// </summary>
        protected FTSCommon.WebServiceReader m_webReader;

        /// <summary>
        /// Used to download files from the web.
        /// </summary>
        protected FTSCommon.NetworkFileReader m_networkDownloader;

        /// <summary>
        /// Gets version info from repository
        /// </summary>
        protected VersionInfoReader m_VersionInfoReader;

        /// <summary>
        /// Where the software will be downloaded to and unzipped.
        /// </summary>
        protected FTSCommon.FileFinder m_localFileInterface;

        public SoftwareUpdateChecker(FTSCommon.WebServiceReader webReader, FTSCommon.NetworkFileReader networkDownloader, VersionInfoReader versionInfoReader)
        {
            m_webReader = webReader;
            m_networkDownloader = networkDownloader;
            m_VersionInfoReader = versionInfoReader;
            // Default file access, which SetLocalFileInterface can replace before a download
            // starts.
            m_localFileInterface = new LocalFileFinder();
            m_downloadThread = new System.ComponentModel.BackgroundWorker();
            m_downloadThread.WorkerReportsProgress = true;
            m_downloadThread.WorkerSupportsCancellation = true;
            m_downloadThread.DoWork += OnStartDownload;
            m_downloadThread.ProgressChanged += OnDownloadProgress;
            m_downloadThread.RunWorkerCompleted += OnDownloadDone;
        }

        /// <summary>
        /// Call this before using updater
        /// </summary>
        /// <param name="localFileInterface"></param>
        public void SetLocalFileInterface(FileFinder localFileInterface)
        {
            m_localFileInterface = localFileInterface;
        }

        /// <summary>
        /// Executes the software update check.
        /// </summary>
        /// <param name="automatic">
        /// If true then no messagebox is displayed
        /// unless a new version of the software is available
        /// </param>
        public void RunCheck(bool automatic)
        {
            m_autoCheck = automatic;

            // Check for updates
            bool updateAvailable = IsUpdateAvailable();

            // No download necessary, as we have our current version
            if (!updateAvailable)
            {
                // Only show this if the auto updater flag was set to false
                if (!m_autoCheck) {
                    MessageBox.Show("The Thorlabs OSA Software is up to date\r\nThorlabs doesn't have any new software for your computer at this time."
                        , "Software Updater", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                QueryUserToDownloadNewVersion();
            }
        }
        
        /// <summary>
        /// Opens, downloads and parses the XML specifcation file
        /// describing the newest version of the software.
        /// </summary>
        public bool IsUpdateAvailable()
        {
            bool isUpdateAvailable;

            // Any failure here, from the network, a missing XML tag or an unparsable version, ends
            // as false, so callers cannot tell a failed check from being up to date.
            try
            {
                GetLatestVersionAtServer();

                // Read the GUI version of this app
                var foreignVersion = m_VersionInfoReader.GetGUIVersion();

                m_currentVersion = foreignVersion;

                isUpdateAvailable = IsHigherVersion(m_versionOnServer, foreignVersion);

            }
            catch (Exception InP)
            {
				Debug.WriteLine(InP); // most likely couldn't access the network, just swallow the exception and bail out
                isUpdateAvailable = false;
            }

            return isUpdateAvailable;
        }

        /// <summary>
        /// Download the specified URL. The download is done asynchronously,
        /// so this method returns immediatly, use the progress receiver object
        /// to determine when the download is actually complete.
        /// </summary>
        /// <param name="url">The URL to retrieve</param>
        /// <param name="progressReceiver">Receives the progress of the download.</param>
        public override void DoDownload(string url, IDownloadProgressReceiver progressReceiver)
        {
            m_progressReceiver = progressReceiver;        

            // Extract the file name from the URL
            int lastSlashPos = url.LastIndexOf('/');
            // For a URL ending in a slash, the search restarts before that slash to find the last
            // path segment. With no slash at all, lastSlashPos is -1 and the whole URL becomes the
            // name.
            if ( lastSlashPos == url.Length-1)
            {
                // The URL ends with a slash, so use the part before it
                lastSlashPos = url.LastIndexOf('/',lastSlashPos-1);
            }
            string file = url.Substring(lastSlashPos + 1);

            // Save the downloaded file in the application data folder
            m_curLocalFile = string.Format("{0}{1}",ApplicationData.GetApplicationDataFolder(),file);
            
            m_curURL = url;

            // RunWorkerAsync throws if the worker is still busy, so only one download can run at a
            // time.
            m_downloadThread.RunWorkerAsync();
        }

        /// <summary>
        /// Used to retrieve the latest version found on the server
        /// </summary>
        /// <returns>The version number as a string</returns>
        public string VersionOnServer()
        {
            return m_versionOnServer;
        }

        public string UpdateURL()
        {
            return m_downloadLink;
        }

        public string ChangeLogURL()
        {
            return m_changeLogURL;
        }

        protected void QueryUserToDownloadNewVersion()
        {
            var queryDialog = new SoftwareUpdateDialog();

            queryDialog.oldVersion = m_currentVersion;
            queryDialog.newVersion = m_versionOnServer;
            queryDialog.m_downloader = this;
            queryDialog.m_changeLogURL = m_changeLogURL;
            queryDialog.m_updateURL = m_downloadLink;

            queryDialog.ShowDialog();
        }

        protected void GetLatestVersionAtServer()
        {
            // Each call fetches and parses the server XML again and overwrites the version,
            // download link and change log fields.
            var webstring = "http://updates.example/software_pages/check_updates.cfm?ItemID=OSA";
            XmlDocument xmlDoc = m_webReader.Read(webstring);
            XmlNodeList versionNumberList = xmlDoc.GetElementsByTagName("VersionNumber");
            // Only the first element of each tag is used. A missing tag makes Item(0) return null,
            // and the resulting exception is caught by IsUpdateAvailable.
            m_versionOnServer = versionNumberList.Item(0).InnerXml;
            XmlNodeList componentURLList = xmlDoc.GetElementsByTagName("DownloadLink");
            m_downloadLink = componentURLList.Item(0).InnerXml;
            XmlNodeList changeLogList = xmlDoc.GetElementsByTagName("ChangeLog");
            m_changeLogURL = changeLogList.Item(0).InnerXml;
        }

        /// <summary>
        /// Returns true only when version1 is strictly higher; equal versions give false. A longer
        /// version with a matching prefix counts as higher, so "1.2.0" beats "1.2".
        /// </summary>
        protected bool IsHigherVersion(string version1, string version2)
        {
            Int32 i, v1, v2;


            // Read in the version numbers 
            int[] versionPart1 = GetVersionNumbers(version1);
            int[] versionPart2 = GetVersionNumbers(version2);

            int minLength = Math.Min(versionPart1.Length, versionPart2.Length);

            for (i = 0; i < minLength; i++)
            {
                v1 = versionPart1[i];
                v2 = versionPart2[i];

                if (v1 > v2)
                {
                    // Ex: 1.4 is higher than 1.2
                    return true;
                }
                else if (v1 < v2)
                {
                    // Ex: 1.2 is lower than 1.4
                    return false;
                }
            }

            // Example: 1.2.2 is higher than 1.2
            if (versionPart1.Length > versionPart2.Length)
            {
                return true;
            }

            return false;
        }

        protected int[] GetVersionNumbers(string str)
        {
            // Commas count as dots, so "1,4,2" reads as [1, 4, 2]. Any part that is not an integer
            // makes Int32.Parse throw, which IsUpdateAvailable turns into "no update".
            string[] versionParts = str.Replace(",", ".").Split('.');
            int versionLen = versionParts.Length;
            int[] retVal = new int[versionLen];

            for (int j = 0; j < versionLen; j++)
            {
                retVal[j] = Int32.Parse(versionParts[j]);
            }

            return retVal;
        }

        /// <summary>
        /// Runs on the worker thread. The UI must only be touched through ReportProgress and
        /// RunWorkerCompleted.
        /// </summary>
        protected void OnStartDownload(object sender, DoWorkEventArgs e)
        {

            // Get a reference to the thread that is doing the downloading
            BackgroundWorker theWorker = sender as BackgroundWorker;

            try
            {

                long bytesDownloaded = 0;
                DownloadProgress progress;
                int blocklen;
                FTSCommon.FileStream targetFile;

                m_inDownload = true;

                m_networkDownloader.SetURL(m_curURL);

                long fileSize = m_networkDownloader.GetFileSize_Bytes();

                // 512kb, found to be a good value in the past
                int BlockSize = 512*1024;
                var buff = new byte[BlockSize];

                targetFile = m_localFileInterface.CreateFileStream(m_curLocalFile, FileMode.Create);

                // Read chunks of the file from the network and write it to the local file
                bool finished = false;
                while (!finished)
                {
                    // Determine if cancel is pending (this is called on a different thread
                    // when the user clicks Cancel)
                    if (theWorker.CancellationPending)
                    {
                        // Cancellation pending
                        targetFile.Close();
                        m_networkDownloader.Close();
                        // Setting Cancel makes RunWorkerCompleted report Cancelled, which deletes
                        // the partial file.
                        e.Cancel = true;
                        finished = true;
                        continue;   // Loop will exit, since finished is true
                    }

                    blocklen = m_networkDownloader.Read(buff, BlockSize);

                    // A zero-length read marks the end of the remote file.
                    if (blocklen == 0)
                    {
                        // Cancellation not pending
                        targetFile.Close();
                        m_networkDownloader.Close();
                        m_inDownload = false;
                        finished = true;
                        continue;   // Loop will exit, since finished is true
                    }

                    // Write them to the file we are making

                    bytesDownloaded += blocklen;

                    targetFile.Write(buff, 0, blocklen);
                    

                    // Build a DownloadProgress object that we can pass to the progress receiver object
                    progress = new DownloadProgress();
                    progress.totalFileSize_Bytes = fileSize;
                    progress.bytesDownloaded = bytesDownloaded;

                    // Percent of the reported size, truncated to an int, e.g. 1 MiB of 4 MiB gives
                    // 25.
                    double percentDone = ((double)bytesDownloaded * 100) / (double)fileSize;
                    theWorker.ReportProgress((int)percentDone, progress);

                } // End of while loop, which retrieves the file from the web in chunks

            }
            catch (System.Exception InP)
            {
                Console.WriteLine(InP);
                // An exception is treated like a cancel, so OnDownloadDone deletes the partial
                // file instead of reporting it complete.
                e.Cancel = true;
                m_inDownload = false;
                return;
            }

        }

        /// <summary>
        /// Raised after DoWork returns, whether it finished, was cancelled or failed.
        /// </summary>
        protected void OnDownloadDone(object sender, RunWorkerCompletedEventArgs e)
        {
            if (false == e.Cancelled)
            {
                m_progressReceiver.OnDownloadComplete(m_curLocalFile);
            }
            else
            {
                // Delete the file if the download was canceled halfway through.
                m_localFileInterface.DeleteFile(m_curLocalFile);
            }
        }

        protected void OnDownloadProgress(Object sender, ProgressChangedEventArgs e)
        {
            m_progressReceiver.OnUpdateProgress(e.ProgressPercentage, (DownloadProgress)e.UserState);
        }
    }
}
