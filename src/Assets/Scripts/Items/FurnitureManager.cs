/*
 * Keeps furniture across scenes and saves its layout under each scene's name. The first manager
 * becomes a persistent singleton and loads every furniture prefab from Resources. When a later
 * copy appears, the singleton's own pieces are destroyed, the copy's pieces are moved under the
 * singleton, and the copy is destroyed. On each scene load, Init reads the saved FurnitureData. If
 * the scene has an entry, the pieces under the manager are destroyed and rebuilt from the saved
 * list; otherwise the pieces present are recorded as the scene's first entry. Each MovableObject
 * holds a reference to its save entry, which Remove uses to drop it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Movables;
using Assets.Scripts.Save;
using Assets.Scripts.Save.Data;

namespace Assets.Scripts.Items
{
    public class FurnitureManager : ObjectSceneLimiter
    {
        public static FurnitureManager Instance;
        public List<FurniturePiece> FurniturePieces;

        FurnitureData furnitureData;

        public enum FurniturePlaces
        {
            Floor,
            Ceiling,
            Wall,
            Outside,
        }

        public void Remove(MovableObject obj)
        {
            // Throws KeyNotFoundException when the active scene has no entry. The entry is removed
            // by reference, so it must be the object linked in AddFurniturePiece or Init.
            furnitureData.FurniturePiecesDict[SceneManager.GetActiveScene().name].Remove(obj.FurniturePieceData);
        }

        public override void Awake()
        {
            if (Instance == null)
            {
                base.Awake();
                Instance = this;
                // Saved entries are matched against the names of these prefabs.
                FurniturePiece[] pieces = Resources.LoadAll<FurniturePiece>("Prefabs/Items/Furniture");
                FurniturePieces = new List<FurniturePiece>(pieces.Length);
                for (int i = 0; i < pieces.Length; ++i)
                {
                    FurniturePieces.Add(pieces[i]);
                }
                // Placed at the origin so that saved local positions are measured from the world
                // origin.
                transform.position = Vector3.zero;
            }
            else if (Instance != this)
            {
                // The singleton's current pieces are destroyed and replaced by the newcomer's
                // pieces.
                foreach (var f in Instance.GetComponentsInChildren<FurniturePiece>())
                {
                    f.transform.Translate(300, 300, 300); //  Catastrophe! Hack!
                    DestroyImmediate(f.gameObject);
                }
                foreach (var f in GetComponentsInChildren<FurniturePiece>())
                {
                    f.transform.parent = Instance.transform;
                }
                Destroy(gameObject);
            }

            // Reached in both branches; a duplicate has already been queued for Destroy.
            DontDestroyOnLoad(gameObject);
        }

        public override void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            base.OnSceneLoaded(scene, mode);
            // Init runs after the base handling on every scene load.
            Init();
        }

        public void AddFurniturePiece(FurniturePiece furniturePieceOnScene)
        {
            FurnitureData.FurniturePieceData newData = new FurnitureData.FurniturePieceData();
            newData.Position = furniturePieceOnScene.transform.localPosition;
            var movableObj = furniturePieceOnScene.GetComponentInChildren<MovableObject>();
            // FlipX is stored only for flippable objects; other objects keep the default values.
            if (movableObj.Flippable)
            {
                newData.Flippable = true;
                newData.FlipX = movableObj.FlipX;
            }
                
            string name = string.Empty;
            for (int i = 0; i < FurniturePieces.Count; i++)
            {
                // Cuts the instance name at the first space or "(", so "Chair (1)" becomes "Chair"
                // before it is compared with prefab names. If nothing matches, the name stays
                // empty.
                if (furniturePieceOnScene.name.Split(new char[] { ' ', '(' })[0].Equals(FurniturePieces[i].name))
                {
                    name = FurniturePieces[i].name;
                    break;
                }
            }
            newData.Name = name;
            // The scene's list must already exist; Init creates it before calling this method.
            furnitureData.FurniturePiecesDict[SceneManager.GetActiveScene().name].Add(newData);
            // This link is what lets Remove find the entry later.
            movableObj.FurniturePieceData = newData;
        }

        private void Init()
        {
            // Without saved game data, nothing is loaded or recorded.
            var gameData = DataSaveManager.Instance.GetData<PPNGameData>();
            if (gameData != null)
            {
                furnitureData = DataSaveManager.Instance.GetData<PPNGameData>().FurnitureData;
                string sceneName = SceneManager.GetActiveScene().name;
                var furniturePieces = GetComponentsInChildren<FurniturePiece>();
                if (furnitureData.FurniturePiecesDict.ContainsKey(sceneName))
                {
                    foreach (var fp in furniturePieces)
                    {
                        fp.transform.Translate(300, 300, 300);
                        // Destroy is deferred, so these old pieces still exist while the new ones
                        // are created below.
                        Destroy(fp.gameObject);
                    }
                    var savedPieces = furnitureData.FurniturePiecesDict[sceneName];
                    foreach (var furniturePieceData in savedPieces)
                    {
                        // A saved name with no prefab (an empty one) has nothing to rebuild; the
                        // rest are restored.
                        if (!FurniturePieces.Exists((piece) => { return piece.name.Equals(furniturePieceData.Name); }))
                            continue;
                        // Parented to the manager, so the piece persists along with it and its
                        // saved position is local to it.
                        var newFurniturePiece = Instantiate(FurniturePieces.Find((piece) => { return piece.name.Equals(furniturePieceData.Name); }), transform);
                        var movableObj = newFurniturePiece.GetComponentInChildren<MovableObject>();
                        newFurniturePiece.transform.localPosition = furniturePieceData.Position;
                        if (furniturePieceData.Flippable)
                        {
                            movableObj.FlipX = furniturePieceData.FlipX;
                        }
                        // Links the object to the same entry object held in the saved list, which
                        // Remove relies on.
                        movableObj.FurniturePieceData = furniturePieceData;
                    }
                }
                else if (furniturePieces.Length > 0)
                {
                    // Reached only for a scene with no saved entry and at least one piece. A scene
                    // with no pieces gets no entry and is checked again on its next load.
                    var newFurnitureData = new List<FurnitureData.FurniturePieceData>(furniturePieces.Length);
                    furnitureData.FurniturePiecesDict.Add(sceneName, newFurnitureData);
                    foreach (var piece in furniturePieces)
                    {
                        AddFurniturePiece(piece);
                    }
                }
            }
        }
    }
}
