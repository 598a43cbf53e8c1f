/*
 * Creates acquisition-settings library items through virtual methods, so
 * AcquisitionSettingsLibrary can be given a subclass that returns other item instances. One
 * overload copies an existing item, and the other creates an item from a file name without reading
 * the file.
 */
namespace FTSCommon
{
    public class LibraryItemFactory
    {
        public virtual AcquisitionSettingsLibraryItem NewAcquisitionSettingsLibraryItem(AcquisitionSettingsLibraryItem item)
        {
            return new AcquisitionSettingsLibraryItem(item);
        }

        public virtual AcquisitionSettingsLibraryItem NewAcquisitionSettingsLibraryItem(string fileName)
        {
            return new AcquisitionSettingsLibraryItem(fileName);
        }
    }
}
