/*
 * Reads a file over the network in chunks: SetURL fixes the source, GetFileSize_Bytes reports its
 * size and Read fills a caller's buffer until Close. The HTTP reader sends its request inside
 * SetURL, so SetURL must come before the other calls.
 */
using System;


using System.IO;

namespace FTSCommon
{
    public abstract class NetworkFileReader
    {
        protected String m_url;
        public NetworkFileReader() { }
        public virtual void SetURL(string url)
        {
            m_url = url;
        }

        /// <summary>
        /// Gets the size of the file to read. In bytes.
        /// </summary>
        public abstract long GetFileSize_Bytes();
        /// <summary>
        /// Read the file 
        /// </summary>
        public abstract int Read(byte[] destinationBuffer, int maxBytes);

        public abstract void Close();
    }

    public class HttpFileReader : NetworkFileReader
    {
        protected System.Net.HttpWebResponse m_response;

        public override void SetURL(string url)
        {
            m_url = url;
            System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            m_response = (System.Net.HttpWebResponse)req.GetResponse();
        }

        public override long GetFileSize_Bytes()
        {
            // ContentLength is -1 when the server sends no length.
            return this.m_response.ContentLength;
        }

        public override int Read(byte[] destinationBuffer, int maxBytes)
        {
            Stream stream = m_response.GetResponseStream();

            // Returns the count actually read, which can be below maxBytes and is 0 at the end of
            // the stream.
            int bytes = stream.Read(destinationBuffer, 0, maxBytes);

            return bytes;
        }

        public override void Close()
        {
            // Without a prior SetURL there is no response, and Close does nothing.
            if (m_response != null)
            {
                Stream stream = m_response.GetResponseStream();
                stream.Close();
            }
        }
    }
}
