/*
 * Keeps a pony hidden until the egg hits something. The collision starts the hatch animation and
 * sound and turns off the egg's physics so it fires once. OnAnimationEnd then shows the pony at
 * the egg's spot, clears its in-egg flag, bursts a star effect and destroys the egg.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.ParticleSystems;
using UnityEngine;

public class Egg : MonoBehaviour
{
    private Animator animator;
    private SoundSource soundSource;

    public Ponies.Pony pony
    {
        get;
        set;
    }

    public GameObject StarPS;

    void Awake()
    {
        animator = GetComponent<Animator>();
        soundSource = GetComponent<SoundSource>();
    }

    void Start()
    {
        // pony must be assigned before Start runs.
        pony.EnableBody = false;
    }

    public void Hatch()
    {
        animator.enabled = true;
        soundSource.PlaySound();
    }

    public void OnAnimationEnd()
    {
        pony.EnableBody = true;
        pony.Position = transform.position;
        pony.ponyData.InEgg = false;
        GameObject starPSTemp = Instantiate<GameObject>(StarPS);
        starPSTemp.transform.position = transform.position;
        starPSTemp.GetComponent<BurstPS>().Burst();
        Destroy(this.gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Hatch();
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().simulated = false;
    }
}
