/*
 * Represents one saved settings set stored in a .sml file. It keeps the file's base name without
 * the extension, a UserSettings object, a description and a saved time. LoadSettingsFile reads the
 * file through UserSettingsFileHandler into a fresh UserSettings, takes the stored name as the
 * description, switches the display to spectrum mode and sets savedTime from
 * ParseTimeFromFileName. ReSave writes the settings and description back to the same file.
 * GetFullFilename adds ".sml" again and refuses names shorter than three characters.
 */
namespace FTSCommon
{
    using System;

    public partial class AcquisitionSettingsLibraryItem
    {
        private string m_localFileName;
        private UserSettings m_settings;
        /// <summary>
        /// Typed as ValueType so it can also hold null, which the parameterless constructor uses.
        /// </summary>
        private System.ValueType savedTime;
        private string m_description;
        private const string m_libraryItemFileEnding = ".sml";

        /// <summary>
        /// Throws ArgumentException on null. The UserSettings reference is shared rather than
        /// duplicated, so both items see the same settings until one of them calls
        /// LoadSettingsFile.
        /// </summary>
        public AcquisitionSettingsLibraryItem(AcquisitionSettingsLibraryItem other)
        {
            if (null == other)
            {
                throw new ArgumentException("Null object passed as argument to copy constructor of Acquisition Settings Library Item");
            }
            this.m_localFileName = other.m_localFileName;
            this.m_settings = other.m_settings;
            this.savedTime = other.savedTime;
            this.m_description = other.m_description;
        }

        public AcquisitionSettingsLibraryItem(string fileName, UserSettings uSettings)
        {
            // SetFileName throws on a null name before any settings are stored.
            this.SetFileName(fileName);
            this.m_settings = new UserSettings(uSettings);
            this.savedTime = ParseTimeFromFileName(fileName);
        }

        public AcquisitionSettingsLibraryItem(string fileName)
        {
            this.m_settings = new UserSettings();
            this.SetFileName(fileName);
            this.savedTime = ParseTimeFromFileName(fileName);
        }

        public AcquisitionSettingsLibraryItem()
        {
            this.m_localFileName = "";
            this.m_settings = new UserSettings();
            this.savedTime = null;
            this.m_description = "";
        }

        public virtual void LoadSettingsFile()
        {
            // A new object replaces m_settings, so a UserSettings obtained earlier through
            // GetGUISettings, or shared through the copy constructor, no longer follows this item.
            this.m_settings = new UserSettings();
            string fullFilename = this.GetFullFilename();
            UserSettingsFileHandler handler = new UserSettingsFileHandler(this.m_settings, fullFilename);
            handler.ReadSettings();
            // SetDescription turns a missing (null) name into an empty string.
            this.SetDescription(handler.GetDescriptionOfLastReadSettings());
            this.SetToSpectrumMode();
            this.savedTime = ParseTimeFromFileName(this.m_localFileName);
        }

        public virtual void ReSave()
        {
            string fullFilename = this.GetFullFilename();
            // The description is written as the settings name, and the handler stamps the write
            // time. savedTime is not changed here.
            new UserSettingsFileHandler(this.m_settings, fullFilename).WriteSettings(this.m_description);
        }

        public virtual void DeleteFiles(FileFinder finder)
        {
            // A null finder deletes nothing and raises no error.
            if (null != finder)
            {
                string fullFilename = this.GetFullFilename();
                finder.DeleteFile(fullFilename);
            }
        }

        public string Description()
        {
            return this.m_description;
        }

        public virtual void SetDescription(string newDescription)
        {
            if (null == newDescription)
            {
                this.m_description = "";
            }
            else
            {
                this.m_description = newDescription;
            }
        }

        public UserSettings GetGUISettings()
        {
            return this.m_settings;
        }

        public bool UsePowerDensityMode()
        {
            return (this.m_settings.spectrumDisplay.yAxisPowerMode == AXIS_POWER_MODE.POWER_DENSITY);
        }

        public bool UseLinearDisplayScaling()
        {
            return (this.m_settings.yAxisScaling == AXIS_SCALING.LINEAR);
        }

        public string GetXAxisUnitString()
        {
            return this.m_settings.spectrumDisplay.m_xAxisUnit.ToString();
        }

        private bool IsFileNameSet()
        {
            // The name needs at least three characters. For example, "ab" counts as unset, so
            // GetFullFilename throws.
            return ((((this.m_localFileName != null) && (this.m_localFileName.Length >= 3)) ? 1 : 0) != 0);
        }

        private string GetFullFilename()
        {
            if (!this.IsFileNameSet())
            {
                throw new ArgumentException("File name not set in Acquisition Settings Library Item, cannot retrieve the full file name.");
            }
            return (this.m_localFileName + ".sml");
        }

        private void SetFileName(string fileName)
        {
            if (null == fileName)
            {
                throw new ArgumentException("File name passed to Acquisition Settings Library Item was null.");
            }
            // A trailing ".sml" is removed so the stored name is always the base name. For
            // example, "x\run.sml" becomes "x\run", and "run" is kept as it is.
            if (fileName.EndsWith(".sml"))
            {
                this.m_localFileName = fileName.Substring(0, fileName.Length - 4);
            }
            else
            {
                this.m_localFileName = fileName;
            }
        }

        private void SetToSpectrumMode()
        {
            // Makes the spectrum view active and copies the spectrum display's x, y and y2 units
            // into the active axis units. The y and y2 units go into slots 0 and 1 of the settings
            // indexer.
            this.m_settings.spectrumToShow = DisplayMode.SHOW_SPECTRUM;
            this.m_settings.xAxisUnit = this.m_settings.spectrumDisplay.m_xAxisUnit;
            this.m_settings[0] = this.m_settings.spectrumDisplay.m_yAxisUnit;
            this.m_settings[1] = this.m_settings.spectrumDisplay.m_y2AxisUnit;
        }
    }
}
