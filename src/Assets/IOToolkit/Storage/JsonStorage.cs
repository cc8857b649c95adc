/*
 * Keeps each object as a Newtonsoft JSON file through IFileSystemService. Load returns default(T),
 * null for classes, when the file is absent, so callers supply their own fresh object; Save
 * serialises the whole object and replaces the file.
 */
using Assets.IOToolkit.Services;
using Newtonsoft.Json;

namespace Assets.IOToolkit.Storage
{
    public interface IStorage
    {
        T Load<T>(string path);
        void Save<T>(string path, T data);
    }

    public class JsonStorage : IStorage
    {
        private readonly IFileSystemService _fileSystem;

        public JsonStorage(IFileSystemService fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public T Load<T>(string path)
        {
            return _fileSystem.FileExists(path) ? JsonConvert.DeserializeObject<T>(_fileSystem.ReadAllText(path)) : default(T);
        }

        public void Save<T>(string path, T data)
        {
            _fileSystem.WriteAllText(path, JsonConvert.SerializeObject(data));
        }
    }
}
