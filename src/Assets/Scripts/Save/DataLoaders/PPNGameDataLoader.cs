/*
 * Reads and writes PPNGameData as one binary-serialized file under Application.persistentDataPath,
 * and reports or deletes that file. Each member rebuilds the same path. LoadData opens with
 * FileMode.Open, which throws when the file is missing, so SourceExists is the check that tells
 * whether loading can succeed.
 */
using System;
using System.IO;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Plugins.RichUnity.Save.DataLoaders;
using Assets.Scripts.Save.Data;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace Assets.Scripts.Save.DataLoaders {
	[Serializable]
	public class PPNGameDataLoader : DataLoader<PPNGameData> {

        public override PPNGameData LoadData()
        {
            //Application.persistentDataPath - золотой путь к папке для хранения
            string filePath = Application.persistentDataPath + "/game_data.dat";

            // The stream is closed in finally whether deserialization succeeds or throws; a file
            // holding a different type fails at the cast.
            var bf = new BinaryFormatter();
            FileStream file = null;
            try
            {
                file = File.Open(filePath, FileMode.Open);
                return (PPNGameData)bf.Deserialize(file);
            }
            finally
            {
                if(file != null)
                    file.Close();
            }
        }

        public override void SaveData(PPNGameData data)
        {
            //Application.persistentDataPath - золотой путь к папке для хранения
            string filePath = Application.persistentDataPath + "/game_data.dat";

            // The whole object graph reachable from data is written, so every section type it
            // holds must be serializable.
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

	    public override bool SourceExists
	    {
	        get
	        {
                //Application.persistentDataPath - золотой путь к папке для хранения
	            string filePath = Application.persistentDataPath + "/game_data.dat";
	            return File.Exists(filePath);
            }
	    }

	    /// <summary>
	    /// File.Delete does not throw when the file is already absent.
	    /// </summary>
	    public override void DeleteSource()
	    {
	        //Application.persistentDataPath - золотой путь к папке для хранения
	        string filePath = Application.persistentDataPath + "/game_data.dat";
	        File.Delete(filePath);
	    }
    }
}
