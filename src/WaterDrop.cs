/*
 * A pooled water drop that points along its velocity while flying. When it hits a trigger it
 * stops, turns its break animation to face the surface it hit and plays a sound at a random pitch.
 * OnBreakEnd restores physics, sprite and flight state and deactivates the drop for reuse.
 */
using UnityEngine;
using UnityEngine.Events;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Plugins.RichUnity.Audio;

public class WaterDrop : PoolableObject
{
    public Sprite DropSprite;
    SpriteRenderer spriteRenderer;
    Rigidbody2D rBody2d;
    Animator animator;
    SoundSource soundSource;

    bool isFlying = true;

    private void Awake()
    {
        rBody2d = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        animator.enabled = false;

        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        soundSource = GetComponent<SoundSource>();
    }

    private void FixedUpdate()
    {
        if (isFlying)
        {
            Vector2 vel = rBody2d.velocity;
            // Example: falling straight down, velocity (0, -1) gives -90 degrees.
            float angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        rBody2d.simulated = false;

        isFlying = false;
        animator.enabled = true;

        float angle;
        // The surface is identified by the collider's parent name: left wall 180 degrees, right
        // wall 0, anything else -90.
        if (collider.transform.parent.name.Contains("WallLeft"))
            angle = 180;
        else if (collider.transform.parent.name.Contains("WallRight"))
            angle = 0;
        else
            angle = -90;

        transform.rotation = Quaternion .Euler(0, 0, angle);

        soundSource.PlaySoundRandomPitch();
    }

    public void OnBreakEnd()
    {
        rBody2d.simulated = true;
        animator.enabled = false;
        spriteRenderer.sprite = DropSprite;

        isFlying = true;

        gameObject.SetActive(false);
    }
}
