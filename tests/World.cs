using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: a fresh world and an empty data folder of its own.
    /// </summary>
    public abstract class World : IDisposable
    {
        protected readonly string DataFolder;

        protected World()
        {
            UnityHost.Reset();
            DataFolder = Path.Combine(Path.GetTempPath(), "ponytests-" + Guid.NewGuid().ToString("N"));
            UnityHost.PersistentDataPath = DataFolder;
        }

        public void Dispose()
        {
            UnityHost.Reset();
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }
    }
}
