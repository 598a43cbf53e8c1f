/*
 * Reads and writes settings as XML files. SettingsFileHandler manages the stream: a caller can
 * supply one through SetFileStream, or it is opened on demand from m_dataFileName, placed in the
 * application data folder when the name has no path. It also builds the XmlReader and XmlWriter
 * and offers helpers for parsing elements. UserSettingsFileHandler loads the whole document,
 * records its UserSettings_Name and UserSettings_Time, and copies the parsed settings into the
 * caller's UserSettings. On write, it wraps the serialized settings with a timestamp and an
 * optional name. The stream is closed and cleared after each read or write, so a stream supplied
 * through SetFileStream serves only one operation.
 */
namespace FTSCommon
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    public abstract class SettingsFileHandler
    {
        public abstract void ReadSettings();
        public abstract void WriteSettings();
        protected string m_dataFileName;
        /// <summary>
        /// Null means the next CreateXMLReader or CreateXMLWriter opens the file itself. It is
        /// reset to null after each read and write.
        /// </summary>
        protected Stream m_ioStream;
        protected XmlReader m_xmlReader;
        protected XmlWriter m_xmlWriter;

        public void SetFileStream(Stream stream)
        {
            m_ioStream = stream;
        }

        public SettingsFileHandler()
        {
        }

        protected void CreateXMLReader()
        {
            if (m_ioStream == null)
            {
                string fullFileName = GetFullFileName();
                // FileShare.None opens the file exclusively, so opening fails while another handle
                // holds it.
                m_ioStream = new System.IO.FileStream(fullFileName, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            m_xmlReader = XmlReader.Create(m_ioStream);
        }

        protected void CreateXMLWriter()
        {
            string fullFileName = GetFullFileName();
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            writerSettings.Encoding = Encoding.UTF8;
            if (m_ioStream == null)
            {
                // FileMode.Create empties an existing file, so the old contents are gone from this
                // point on.
                m_ioStream = new System.IO.FileStream(fullFileName, FileMode.Create, FileAccess.Write, FileShare.None);
            }
            m_xmlWriter = XmlWriter.Create(m_ioStream, writerSettings);
        }

        protected string GetFullFileName()
        {
            // A name that already has a path is used as given. Otherwise it is appended to the
            // application data folder by plain concatenation, for example the folder followed by
            // "UserSettings.xml".
            if (FTSCommon.FileSystem.ContainsPath(m_dataFileName))
            {
                return m_dataFileName;
            }
            string applicationDataFolder = FTSCommon.ApplicationData.GetApplicationDataFolder();
            return String.Format("{0}{1}", applicationDataFolder, m_dataFileName);
        }

        /// <summary>
        /// Lowercase "true" and "false" are the forms ReadContentAsBoolean reads back.
        /// </summary>
        protected static string GetBooleanString(bool Value)
        {
            if (Value)
            {
                return "true";
            }
            return "false";
        }


        /// <summary>
        /// The reader must be on a start element with this name, or ReadStartElement throws
        /// XmlException. Afterwards it sits past the end tag, ready for the next element.
        /// </summary>
        protected int ParseIntElement(string elementName)
        {
            m_xmlReader.ReadStartElement(elementName);
            int nResult = m_xmlReader.ReadContentAsInt();
            m_xmlReader.ReadEndElement();
            return nResult;
        }

        protected bool ParseBooleanElement(string elementName)
        {
            m_xmlReader.ReadStartElement(elementName);
            bool bResult = m_xmlReader.ReadContentAsBoolean();
            m_xmlReader.ReadEndElement();
            return bResult;
        }

        protected Single ParseFloatElement(string elementName)
        {
            m_xmlReader.ReadStartElement(elementName);
            Single fResult = (Single)m_xmlReader.ReadContentAsFloat();
            m_xmlReader.ReadEndElement();
            return fResult;
        }

        /// <summary>
        /// The current element must carry all four attributes A, R, G and B, or a FormatException
        /// is thrown. Non-numeric text fails in Int32.Parse, and values outside 0 to 255 fail in
        /// Color.FromArgb. For example, A="255" R="0" G="128" B="0" gives opaque green.
        /// </summary>
        protected Color ParseColor()
        {            
            String alpha = m_xmlReader.GetAttribute("A");
            String red = m_xmlReader.GetAttribute("R");
            String green = m_xmlReader.GetAttribute("G");
            String blue = m_xmlReader.GetAttribute("B");
            if (alpha != null)
            {
                if (red != null)
                {
                    if (green != null)
                    {
                        if (blue != null)
                        {
                            Color color = Color.FromArgb(Int32.Parse(alpha), Int32.Parse(red), Int32.Parse(green), Int32.Parse(blue));
                            Console.WriteLine("Parsed Color: " + color.ToString());
                            return color;
                        }
                    }
                }
            }
            throw new FormatException("No color specified");
        }
    }

    public class UserSettingsFileHandler : SettingsFileHandler
    {        
        /// <summary>
        /// The caller's object. ReadSettings updates it in place through SetTo, and
        /// WriteSettings(string) serializes it.
        /// </summary>
        private UserSettings m_settings;

        private string m_lastReadSettings_Description;

        /// <summary>
        /// A failed TryParseExact leaves DateTime.MinValue here. A file without a time element
        /// leaves the value from any earlier read.
        /// </summary>
        private DateTime m_lastReadSettings_DateTime;

        #region DateTimeFormat
        /// <summary>
        /// Month/day/year with 24-hour time, always written and read with the invariant culture, so
        /// the machine's locale cannot change it.
        /// </summary>
        private const string m_sDateTimeFormat = "MM/dd/yyyy HH:mm:ss";
        #endregion

        public UserSettingsFileHandler(UserSettings uSettings, string dataFileName)
        {
            m_settings = uSettings;
            this.m_dataFileName = dataFileName;
        }

        public UserSettingsFileHandler(UserSettings uSettings)
        {
            m_settings = uSettings;
            // A bare name, so GetFullFileName places it in the application data folder.
            this.m_dataFileName = "UserSettings.xml";
        }

        public override void ReadSettings()
        {
            // The reader is created outside the try, so a failure to open the file propagates
            // without the cleanup below.
            CreateXMLReader();

            try
            {
                // Loads the whole document, so the root element and every child are in memory
                // before any value is read.
                XElement readElement = XElement.Load(m_xmlReader);

                XElement elTime = readElement.Element("UserSettings_Time");

                if (null != readElement.Element("UserSettings_Name"))
                {
                    m_lastReadSettings_Description = readElement.Element("UserSettings_Name").Value;
                }
                else
                {
                    // A file without a name element yields an empty description rather than null.
                    m_lastReadSettings_Description = "";
                }               
                
                if (null != elTime)
                {
                    if (DateTime.TryParseExact(elTime.Value, m_sDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out m_lastReadSettings_DateTime))
                    {
                        System.Diagnostics.Debug.WriteLine("DateTime could be parsed in file {0} at line {1}. Value: {2}", "FileHandling\\UserSettingsFileHandler.cpp", 51, m_lastReadSettings_DateTime);
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine("DateTime couldn't be parsed in file {0} at line {1}", "FileHandling\\UserSettingsFileHandler.cpp", 55);
                        System.Diagnostics.Debug.WriteLine("DateTime string to parsed was " + elTime.Value);
                        System.Diagnostics.Debug.WriteLine("Used DateTime format was " + m_sDateTimeFormat);
                        System.Diagnostics.Debug.WriteLine("Resulted DateTime was {0} ", m_lastReadSettings_DateTime);
                    }
                }

                UserSettings uSettings = new UserSettings(readElement);

                // The settings are copied into the existing object rather than replacing it, so
                // every holder of m_settings sees the loaded values.
                m_settings.SetTo(uSettings);

                m_xmlReader.Close();
                m_ioStream.Close();
                // Clearing the stream makes the next operation open the file again.
                m_ioStream = null;
            }
            catch(Exception xmlParseUserSettingsException)
            {
                System.Diagnostics.Debug.WriteLine("Parse Exception happened while parsing file. {0} {1}. Exception was: {2}", "FileHandling\\UserSettingsFileHandler.cpp", 72, xmlParseUserSettingsException.ToString());
                
                m_xmlReader.Close();
                m_ioStream.Close();
                m_ioStream = null;

                // The stream is already closed and cleared, and "throw;" rethrows with the
                // original stack.
                throw;
            }
        }

        public virtual void WriteSettings(XElement settingsSerialization, string name)
        {
            try
            {
                XElement doc = new XElement("UserSettings");                
                DateTime now = DateTime.Now;
                // The write time, in the same format ReadSettings parses.
                doc.Add(new XElement("UserSettings_Time", now.ToString(m_sDateTimeFormat, CultureInfo.InvariantCulture)));

                // Without a name, the file has no UserSettings_Name element, and reading it back
                // gives an empty description.
                if (null != name)
                {
                    doc.Add(new XElement("UserSettings_Name", name));
                }                

                doc.Add(settingsSerialization);

                // Re-parses the finished document before any file is opened. Malformed output
                // therefore throws here, before CreateXMLWriter empties the existing file.
                XElement.Parse(doc.ToString());

                CreateXMLWriter();

                doc.WriteTo(m_xmlWriter);

                m_xmlWriter.Close();
                m_ioStream.Close();
                m_ioStream = null;
            }
            catch(Exception xmlDocSaveException)
            {
                System.Diagnostics.Debug.WriteLine("Exception happened while writing file. {0} {1}. Exception was: {2}", "FileHandling\\UserSettingsFileHandler.cpp", 116, xmlDocSaveException.ToString());
                // An exception before CreateXMLWriter may leave no stream. Any stream that exists
                // is closed and cleared so the next write starts fresh.
                if (m_ioStream != null)
                {
                    m_ioStream.Close();
                    m_ioStream = null;
                }

                throw;
            }
        }

        public virtual void WriteSettings(string name)
        {            
            // The current state of the caller's settings is captured at the moment of the call.
            XElement elSettingsSerialization = m_settings.Serialize();
            WriteSettings(elSettingsSerialization, name);
        }

        // Write the serializable class to an XML file
        public override void WriteSettings()
        {
            // Writes with no UserSettings_Name element.
            WriteSettings((string)null);
        }

        #region LastReadSettings
        public string GetDescriptionOfLastReadSettings()
        {
            return m_lastReadSettings_Description;
        }

        public DateTime GetDateTimeOfLastReadSettings()
        {
            return m_lastReadSettings_DateTime;
        }
        #endregion  
    }
}
