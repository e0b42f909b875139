/*
 * Builds a scene holding an ObjectPool of size 2 for a prefab. It checks that Spawn hands out two
 * distinct objects, gives null once both are out, and hands back an object after it has been
 * deactivated.
 */
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using UnityEngine;
using Xunit;

namespace Tests.RichUnity
{
    public class PoolTests : World
    {
        [Fact]
        public void SpawnGivesNullWhenAllAreOutAndADeactivatedOneComesBack()
        {
            var prefab = UnityHost.CreatePrefab("Drop");
            UnityHost.Deferred(() => prefab.AddComponent<PoolableObject>());
            UnityHost.RegisterScene("Pool", () =>
            {
                var pool = new GameObject("Pool").AddComponent<ObjectPool>();
                pool.Prefab = prefab;
                pool.Size = 2;
            });
            UnityHost.LoadScene("Pool");
            UnityHost.Step(0.1f);
            var objectPool = Object.FindObjectOfType<ObjectPool>();

            var first = objectPool.Spawn();
            var second = objectPool.Spawn();
            Assert.NotNull(first);
            Assert.NotNull(second);
            Assert.NotSame(first, second);
            // A third Spawn returns null rather than growing the pool past Size.
            Assert.Null(objectPool.Spawn());

            // Deactivating an object is enough to return it to the pool.
            first.SetActive(false);
            Assert.Same(first, objectPool.Spawn());
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
