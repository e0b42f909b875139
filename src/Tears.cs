/*
 * A pooled tear drop that points along its velocity while falling. On touching a trigger it
 * freezes and plays its break animation, then resets and deactivates itself.
 */
using UnityEngine;

public class Tears : Assets.Plugins.RichUnity.Spawners.ObjectPool.PoolableObject
{
    public Sprite DropSprite;

    private SpriteRenderer spriteRenderer;
    private Rigidbody2D rBody2d;
    private new Animator animator;
    private bool isFlying = true;

    private Assets.Plugins.RichUnity.Audio.SoundSource soundSource;

    void Awake()
    {
        rBody2d = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        animator.enabled = false;
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        soundSource = GetComponent<Assets.Plugins.RichUnity.Audio.SoundSource>();
    }

    void FixedUpdate()
    {
        if (isFlying)
        {
            var velocity = rBody2d.velocity;
            float zRotation = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(zRotation, Vector3.forward);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Turning off simulation stops the body where it hit.
        rBody2d.simulated = false;
        isFlying = false;
        animator.enabled = true;
        float zRotation = 0.0f;
        // The splash angle comes from the hit collider's parent name: WallLeft gives 180,
        // WallRight gives 0 and anything else gives -90. The collider must have a parent.
        if (collider.transform.parent.name.Contains("WallLeft"))
        {
            zRotation = 180f;
        }
        else
        if (collider.transform.parent.name.Contains("WallRight"))
        {
            zRotation = 0;
        }
        else
        {
            zRotation = -90f;
        }
        transform.rotation = Quaternion.Euler(0, 0, zRotation); 
        soundSource.PlaySoundRandomPitch();
    }

    /// <summary>
    /// Restores physics, the drop sprite and the flying state before deactivating, so a reused
    /// instance starts as a falling drop.
    /// </summary>
    public void OnBreakEnd()
    {
        rBody2d.simulated = true;
        animator.enabled = false;
        spriteRenderer.sprite = DropSprite;
        isFlying = true;
        gameObject.SetActive(false);
    }
}
