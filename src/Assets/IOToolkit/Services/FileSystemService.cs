/*
 * Thin System.IO wrapper through which JsonStorage reads and writes files; writing first creates
 * any missing parent directories and overwrites an existing file.
 */
using System.IO;

namespace Assets.IOToolkit.Services
{
    public interface IFileSystemService
    {
        bool FileExists(string path);
        string ReadAllText(string path);
        void WriteAllText(string path, string contents);
    }

    public class FileSystemService : IFileSystemService
    {
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public void WriteAllText(string path, string contents)
        {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, contents);
        }
    }
}
