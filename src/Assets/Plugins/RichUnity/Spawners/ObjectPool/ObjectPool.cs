using System.Collections.Generic;
using UnityEngine;

namespace Assets.Plugins.RichUnity.Spawners.ObjectPool
{
    /// <summary>
    /// Keeps Size inactive copies of Prefab as its children (with any PoolableObject children it
    /// already has). Spawn activates a free one; deactivating it puts it back.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        public GameObject Prefab;
        public int Size = 10;

        /// <summary>
        /// Pooled objects, the longest resting first.
        /// </summary>
        private List<GameObject> objects;

        /// <summary>
        /// Takes the PoolableObjects already under the pool into it, inactive.
        /// </summary>
        public virtual void Awake()
        {
            EnsureList();
            foreach (var poolable in GetComponentsInChildren<PoolableObject>(true))
            {
                Add(poolable.gameObject);
            }
        }

        /// <summary>
        /// Fills the pool with copies of Prefab.
        /// </summary>
        public virtual void Start()
        {
            Fill();
        }

        /// <summary>
        /// Activates and gives a free pooled object, or null when all are out.
        /// </summary>
        public GameObject Spawn()
        {
            Fill();
            for (int i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];
                if (obj != null && !obj.activeSelf)
                {
                    obj.SetActive(true);
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Spawn, giving the spawned object's T component (null when all are out).
        /// </summary>
        public T Spawn<T>() where T : Component
        {
            var obj = Spawn();
            return obj != null ? obj.GetComponent<T>() : null;
        }

        /// <summary>
        /// Called by a PoolableObject as it is taken out: it goes to the end of the order.
        /// </summary>
        internal void OnTaken(GameObject obj)
        {
            if (objects != null && objects.Remove(obj))
            {
                objects.Add(obj);
            }
        }

        private void EnsureList()
        {
            if (objects == null)
            {
                objects = new List<GameObject>();
            }
        }

        private void Fill()
        {
            EnsureList();
            objects.RemoveAll(obj => obj == null);
            while (Prefab != null && objects.Count < Size)
            {
                var obj = Instantiate(Prefab, transform);
                Add(obj);
            }
        }

        private void Add(GameObject obj)
        {
            if (objects.Contains(obj))
            {
                return;
            }
            obj.SetActive(false);
            objects.Add(obj);
            var poolable = obj.GetComponent<PoolableObject>();
            if (poolable != null)
            {
                poolable.Pool = this;
            }
        }
    }
}
