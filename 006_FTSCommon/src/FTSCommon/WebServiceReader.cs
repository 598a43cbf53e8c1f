using System;

using System.Xml;

using System.IO;
using System.Net;

namespace FTSCommon
{
    public abstract class WebServiceReader
    {
        public WebServiceReader() { }
        public abstract XmlDocument Read(string url);
    }

    public class HTTPWebServiceReader : WebServiceReader
    {

        public override XmlDocument Read(string url)
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);

            // The whole response is read into memory before parsing.
            string responseFromServer = new StreamReader(req.GetResponse().GetResponseStream()).ReadToEnd();

            // Text before the XML declaration is cut off. If the response has no declaration,
            // it is left as it is.
            int startAt = responseFromServer.IndexOf("<?xml");
            if (startAt >= 0)
                responseFromServer = responseFromServer.Substring(startAt);
            // Strings are immutable, and the trimmed result is discarded, so this has no effect.
            responseFromServer.Trim();

            XmlDocument xDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(responseFromServer);

            return xDoc;
        }
    }
}
