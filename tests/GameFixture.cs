using System;
using System.Collections.Generic;
using System.IO;
using Assets.IOToolkit.Ioc;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // A booted game on a fresh save folder, driven through the host example as a player would.
    public abstract class GameFixture : IDisposable
    {
        protected readonly List<string> Log = new List<string>();
        protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "sbls-test-" + Guid.NewGuid().ToString("N"));
        protected Host Host;

        protected void Boot()
        {
            Host?.Dispose();
            Host = new Host(SaveFolder, Log.Add);
            Host.Boot();
        }

        // Quits (the game saves) and starts again on the same save folder.
        protected void Reboot()
        {
            Host.Quit();
            Boot();
        }

        protected static T Get<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        protected void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                Host.Execute(command);
            }
        }

        public virtual void Dispose()
        {
            Host?.Dispose();
            if (Directory.Exists(SaveFolder))
            {
                Directory.Delete(SaveFolder, true);
            }
        }
    }
}
