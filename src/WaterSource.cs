/*
 * Emits water drops from an ObjectPool: while water is on, a looping 0.07-second timer spawns a
 * small burst of drops at this position. Their random impulses aim right or left depending on the
 * sign of the world x scale. StartWater and EndWater switch the stream on and off and record the
 * state in WaterOn.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine.Events;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;

public class WaterSource : MonoBehaviour
{
    public bool WaterOn;

    ObjectPool pool;

    public bool SpawnRight { get { return transform.lossyScale.x > 0; } }

    UnityEventTimer spawnTimer = new UnityEventTimer();

    void Awake()
    {
        pool = GetComponent<ObjectPool>();
    }

    void Start()
    {
        spawnTimer.TimeLimit = 0.07f;
        spawnTimer.EndedEvent.AddListener(SpawnDrop);

        if (WaterOn)
        {
            StartWater();
        }
    }

    private void SpawnDrop()
    {
        // Range(1, 4) returns 1 to 3 and the loop runs down to 0 inclusive, so each tick spawns 2
        // to 4 drops; for 2 it runs i = 2, 1, 0.
        for (int i = UnityEngine.Random.Range(1, 4); i >= 0; i--)
        {
            GameObject obj = pool.Spawn();
            if (obj != null)
            {
                obj.transform.position = transform.position;
                // Impulse x is in [-1, 4], negated when spawning left, and y is in [-3, -1], so
                // drops are mostly thrown outward and down.
                obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-1f, 4f) * (SpawnRight ? 1 : -1), UnityEngine.Random.Range(-1f, -3f)), ForceMode2D.Impulse);

                // Mirroring sets the drop's scale to face left, so a reused drop that already
                // carries a flip keeps it.
                if (!SpawnRight)
                {
                    Vector3 localScale = obj.transform.localScale;
                    localScale.x = -Mathf.Abs(localScale.x);
                    obj.transform.localScale = localScale;
                }
            }
        }
    }

    void Update()
    {
        spawnTimer.Update(Time.deltaTime);
    }

    public void StartWater()
    {
        WaterOn = true;

        spawnTimer.Resume();
        spawnTimer.Looped = true;
    }

    public void EndWater()
    {
        WaterOn = false;
        spawnTimer.EndNoEvent();
        spawnTimer.Looped = false;
    }
}
