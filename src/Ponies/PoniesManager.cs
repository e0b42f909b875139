/*
 * Keeps one manager object alive across scene loads; it rebuilds every saved pony when the game
 * starts and moves ponies between scenes. Start creates one Pony child for each saved PoniesData
 * record, plus an Egg for records still in an egg. After that, each load of a scene listed by the
 * ObjectSceneLimiter places the queued ponies at spawning points and lets every pony show or hide
 * itself by location. BuryPony removes a pony from both the saved data and the live list.
 */
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Assets.Scripts.UI.Ponies;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ponies
{
    public class PoniesManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first manager's Awake. A later copy destroys its own GameObject, so Pony
        /// reaches the surviving manager through this field.
        /// </summary>
        public static PoniesManager Instance = null;

        public Pony PonyPrefab;
        public List<Pony> Ponies = new List<Pony>();
        PoniesData poniesData;
        /// <summary>
        /// Filled through AddToSpawnQueue and drained by Spawn on the next load of a listed scene,
        /// so a pony is placed only after its scene has become active.
        /// </summary>
        Queue<Pony> moveToSpawnQueue = new Queue<Pony>();
        /// <summary>
        /// True from Awake until the end of Start, which keeps SceneLoaded from acting before the
        /// saved ponies exist.
        /// </summary>
        bool firstLoading;

        public Egg Egg;

        public void AddToSpawnQueue(Pony pony)
        {
            moveToSpawnQueue.Enqueue(pony);
        }

        void Spawn()
        {
            while (moveToSpawnQueue.Count > 0)
            {
                var pony = moveToSpawnQueue.Dequeue();
                // Each queued pony gets the next point that SpawningPlace hands out. The queue is
                // empty once the loop ends.
                pony.Position = SpawningPlace.Instance.Next();
            }
        }

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
            firstLoading = true;
        }
        void OnEnable()
        {
            SceneManager.sceneLoaded += SceneLoaded;
        }

        void OnDisable()
        {
            SceneManager.sceneLoaded -= SceneLoaded;
        }

        private void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (!firstLoading && GetComponent<Assets.Plugins.RichUnity.Utils.ObjectSceneLimiter>().ContainsScene(scene.name))
            {
                Spawn();

                // Every pony, queued or not, shows or hides its body by comparing its saved
                // Location with the newly loaded scene.
                foreach (var pony in Ponies)
                {
                    pony.CheckLocation();
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            poniesData = DataSaveManager.Instance.GetData<Assets.Scripts.Save.Data.PPNGameData>().PoniesData;
            foreach (var item in poniesData.Ponies)
            {
                // The ponies are children of this persistent object, so they survive scene loads
                // along with it.
                Pony pony = GameObject.Instantiate(PonyPrefab, transform);
                Ponies.Add(pony);
                // Assigned before the pony's own Start runs, because that Start reads ponyData.
                pony.ponyData = item;

                if (item.InEgg)
                {
                    var egg = Instantiate(Egg);
                    var position = egg.transform.position;
                    // Only x comes from the save, three units left of the pony; y and z stay as
                    // the Egg prefab has them.
                    position.x = item.Position.X - 3;
                    egg.transform.position = position;

                    egg.pony = pony;
                }
            }

            firstLoading = false;
        }

        public void BuryPony(Pony pony)
        {
            // Taking the record out of the saved list keeps the pony from being recreated on the
            // next Start.
            poniesData.Ponies.Remove(pony.ponyData);
            Ponies.Remove(pony);
            Destroy(pony.gameObject);
            PoniesHud.Instance.RebuildPortraits();
            Camera.main.GetComponent<Assets.Plugins.RichUnity.Cameras.SmoothPanningCamera>().MouseInputEnabled = true;
        }
    }
}
