/*
 * Public, parameterless subclass that exposes FTSFileIO with nothing added.
 */
namespace FTSCommon
{
    public class FTSFileIOInterface : FTSFileIO
    {
        public FTSFileIOInterface() {}

    }
}
