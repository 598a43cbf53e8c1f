/*
 * NUnit tests that run one navigation script against both folder-based file loaders.
 */
using System;
using System.IO;
using FTSCommon;

using NUnit.Framework;

namespace FTS.Tests
{
    /// <summary>
    /// The replay's walk through a folder of spectrum files: both kinds of file loader step forward
    /// to the last file, back to the file before the one shown, and count from the file shown.
    /// </summary>
    [TestFixture]
    public class FilesTests
    {
        /// <summary>
        /// Creates a new folder under the temp path, named with a GUID in N format so runs never
        /// collide, writes each named file with the same one-line CSV content and returns the
        /// folder path.
        /// </summary>
        static string Folder(params string[] names)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ftsfiles-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string name in names) File.WriteAllText(Path.Combine(dir, name), "1,2\n");
            return dir;
        }

        /// <summary>
        /// Each case gives a loader type and three names in the order the loader is expected to
        /// return them.
        /// </summary>
        [TestCase(typeof(AutoFileLoader_TimeSeries), "scan000000000.csv", "scan000000001.csv", "scan000000002.csv")]
        [TestCase(typeof(AutoFileLoader_FileList), "a.csv", "b.csv", "c.csv")]
        public void Loader_StepsToTheLastFile_AndBackToTheOneBeforeTheFileShown(Type kind, string first, string second, string third)
        {
            string dir = Folder(first, second, third);
            AutoFileLoader loader = (AutoFileLoader)Activator.CreateInstance(kind);
            Assert.IsTrue(loader.Initialize(dir));
            // Traces the index: next gives 0, next 1, previous 0, next 1, next 2, previous 1; no
            // previous file exists at 0 and no next file at 2.
            Assert.AreEqual(Path.Combine(dir, first), loader.GetNextFileName());
            Assert.IsFalse(loader.ExistsPreviousFile());
            Assert.AreEqual(Path.Combine(dir, second), loader.GetNextFileName());
            Assert.AreEqual(1u, loader.GetCurFileIndex());
            Assert.AreEqual(Path.Combine(dir, first), loader.GetPreviousFileName());
            Assert.AreEqual(0u, loader.GetCurFileIndex());
            Assert.AreEqual(Path.Combine(dir, second), loader.GetNextFileName());
            Assert.IsTrue(loader.ExistsNextFile());
            Assert.AreEqual(Path.Combine(dir, third), loader.GetNextFileName());
            Assert.IsFalse(loader.ExistsNextFile());
            Assert.IsTrue(loader.ExistsPreviousFile());
            Assert.AreEqual(Path.Combine(dir, second), loader.GetPreviousFileName());
            Directory.Delete(dir, true);
        }
    }
}
