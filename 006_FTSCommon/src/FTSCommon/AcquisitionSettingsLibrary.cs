/*
 * Keeps an ordered list of saved acquisition-settings items, one per readable *.sml file in the
 * application data folder. LoadFromDisk must run first, because m_library stays null until
 * LoadLibraryItems builds it. Callers address items by their position in that list. GetItem hands
 * out a factory-made copy, while ApplyElement, DeleteElement and RenameElement act on the stored
 * item itself. Each index-taking method validates the index with CheckElementIndexIsLegal and then
 * finds the item with the linear walk in GetElementNumber.
 */
namespace FTSCommon
{
    using System;
    using System.Collections.Generic;

    public class AcquisitionSettingsLibrary
    {
        /// <summary>
        /// Items are created through this factory, so a LibraryItemFactory subclass whose virtual
        /// methods are overridden can supply other item instances.
        /// </summary>
        private LibraryItemFactory itemFactory;
        /// <summary>
        /// Null until the first load; each load replaces it with a new list.
        /// </summary>
        private LinkedList<AcquisitionSettingsLibraryItem> m_library;

        public AcquisitionSettingsLibrary(LibraryItemFactory itemFactory)
        {
            this.itemFactory = itemFactory;
        }

        public AcquisitionSettingsLibrary()
        {
            this.itemFactory = new LibraryItemFactory();
        }

        public void LoadFromDisk(FileFinder f)
        {
            LoadLibraryItems(f);
        }

        public void LoadFromDisk()
        {
            LoadLibraryItems(new LocalFileFinder());
        }

        public uint Count()
        {
            return (uint)(this.m_library.Count);
        }

        public AcquisitionSettingsLibraryItem GetItem(uint elementIndex)
        {
            this.CheckElementIndexIsLegal(elementIndex);
            // The copy constructor gives the returned item the same UserSettings object as the
            // stored one, so edits to its settings also show in the library's item.
            return this.itemFactory.NewAcquisitionSettingsLibraryItem(this.GetElementNumber(elementIndex));
        }

        public UserSettings GetUserSettings(uint elementIndex)
        {
            AcquisitionSettingsLibraryItem item = this.GetItem(elementIndex);
            if (item != null)
            {
                return item.GetGUISettings();
            }
            return null;
        }

        public void ApplyElement(uint elementIndex, UserSettings uSettings)
        {
            this.CheckElementIndexIsLegal(elementIndex);
            AcquisitionSettingsLibraryItem elementNumber = this.GetElementNumber(elementIndex);
            // The file is read again before copying, so the caller gets the file's current
            // contents rather than what was read when the library loaded.
            elementNumber.LoadSettingsFile();
            uSettings.SetTo(elementNumber.GetGUISettings());
        }

        public void DeleteElement(uint elementIndex)
        {
            this.CheckElementIndexIsLegal(elementIndex);
            AcquisitionSettingsLibraryItem elementNumber = this.GetElementNumber(elementIndex);
            // The file is removed through a new LocalFileFinder, not the finder given to
            // LoadFromDisk. Removing the list node then shifts every later index down by one.
            elementNumber.DeleteFiles(new LocalFileFinder());
            this.m_library.Remove(elementNumber);
        }

        public void RenameElement(uint elementIndex, string newDescription)
        {
            this.CheckElementIndexIsLegal(elementIndex);
            AcquisitionSettingsLibraryItem elementNumber = this.GetElementNumber(elementIndex);
            elementNumber.SetDescription(newDescription);
            // The whole item is rewritten to its file, with the new description stored as the
            // settings name.
            elementNumber.ReSave();
        }

        private void LoadLibraryItems(FileFinder fileFinder)
        {
            string applicationDataFolder = ApplicationData.GetApplicationDataFolder();
            string[] files = fileFinder.GetFiles(applicationDataFolder, "*.sml");
            // A reload drops all previously loaded items, even when no file is found.
            this.m_library = new LinkedList<AcquisitionSettingsLibraryItem>();
            foreach (string file in files)
            {
                // The last four characters (".sml") are cut off, and GetFullFilename adds them
                // back. For example, "C:\d\a.sml" becomes "C:\d\a".
                AcquisitionSettingsLibraryItem item = this.itemFactory.NewAcquisitionSettingsLibraryItem(file.Substring(0, file.Length - 4));
                try
                {
                    // A file that fails to load is skipped without notice. With files a, b
                    // (unreadable) and c, index 0 is a and index 1 is c.
                    item.LoadSettingsFile();
                    this.m_library.AddLast(item);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Walks from the head counting positions, so each lookup costs up to Count steps. It
        /// returns null past the end, but every caller validates the index first.
        /// </summary>
        private AcquisitionSettingsLibraryItem GetElementNumber(uint index)
        {
            uint num = 0;
            LinkedList<AcquisitionSettingsLibraryItem>.Enumerator enumerator = this.m_library.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    AcquisitionSettingsLibraryItem current = enumerator.Current;
                    if (num == index)
                    {
                        return current;
                    }
                    num++;
                }
                while (enumerator.MoveNext());
            }
            return null;
        }

		private void CheckElementIndexIsLegal(uint elementIndex)
		{
			// The legal range is 0 to Count-1. For example, with 3 items, index 3 throws, and so
			// does any index before LoadFromDisk has run.
			if ((m_library == null) || (m_library.Count <= elementIndex))
				throw new ArgumentException(String.Format("Could not find settings number {0:D}. Illegal index",elementIndex));
		}
	}
}
