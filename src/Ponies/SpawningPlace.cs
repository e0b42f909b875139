using UnityEngine;

namespace Ponies
{
    /// <summary>
    /// Where ponies arriving in the scene appear: each call to Next gives the next spawn point in
    /// turn, starting over after the last one, so ponies arriving together do not overlap.
    /// </summary>
    public class SpawningPlace : MonoBehaviour
    {
        public static SpawningPlace Instance = null;

        public Transform[] SpawnPoints;
        private int nextIndex;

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
        }

        public Vector3 Next()
        {
            var position = SpawnPoints[nextIndex].position;
            nextIndex = (nextIndex + 1) % SpawnPoints.Length;
            return position;
        }
    }
}
