/*
 * Reads and writes StableData as a binary-serialized file under Application.persistentDataPath,
 * separate from the game data file, and reports whether that file exists.
 */
using System;
using Assets.Plugins.RichUnity.Save.DataLoaders;
using Assets.Scripts.Save.Data;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Assets.Scripts.Save.DataLoaders {
	[Serializable]
	public class StableDataLoader : DataLoader<StableData> {

        /// <summary>
        /// FileMode.Open throws when the file is missing; the stream is closed in finally on
        /// success or failure, and a file of another type fails at the cast.
        /// </summary>
        public override StableData LoadData()
        {
            //Application.persistentDataPath - золотой путь к папке для хранения
            string filePath = Application.persistentDataPath + "/frog_data.dat";

            var bf = new BinaryFormatter();
            FileStream file = null;
            try
            {
                file = File.Open(filePath, FileMode.Open);
                return (StableData)bf.Deserialize(file);
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        /// <summary>
        /// Every field of StableData is written, replacing the previous file contents.
        /// </summary>
        public override void SaveData(StableData data)
        {
            //Application.persistentDataPath - золотой путь к папке для хранения
            string filePath = Application.persistentDataPath + "/frog_data.dat";

            var bf = new BinaryFormatter();
            FileStream file = null;
            try
            {
                // Create就是创建或覆盖原来文件的意思
                file = File.Create(filePath);

                bf.Serialize(file, data);
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        /// <summary>
        /// The path is built the same way as in LoadData and SaveData, so all three must change
        /// together.
        /// </summary>
        public override bool SourceExists
        {
            get
            {
                //Application.persistentDataPath - золотой путь к папке для хранения
                string filePath = Application.persistentDataPath + "/frog_data.dat";
                return File.Exists(filePath);
            }
        }
    }
}
