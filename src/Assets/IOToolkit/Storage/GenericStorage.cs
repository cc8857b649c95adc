/*
 * Ties one file path to an IStorage for a single data type, so callers load and save T without
 * passing the path. The subclass puts the file under Unity's persistent data folder, which stays
 * writable across launches.
 */
using UnityEngine;

namespace Assets.IOToolkit.Storage
{
    public class GenericStorage<T>
    {
        private readonly IStorage _storage;

        public GenericStorage(string path, IStorage storage)
        {
            Path = path;
            _storage = storage;
        }

        public string Path { get; protected set; }

        public T Load()
        {
            // What a missing file gives is up to the IStorage; JsonStorage returns default(T).
            return _storage.Load<T>(Path);
        }

        public void Save(T data)
        {
            _storage.Save(Path, data);
        }
    }

    public class ApplicationDataPathGenericStorage<T> : GenericStorage<T>
    {
        public ApplicationDataPathGenericStorage(string fileName, IStorage storage)
            : base(System.IO.Path.Combine(Application.persistentDataPath, fileName), storage)
        {
        }
    }
}
