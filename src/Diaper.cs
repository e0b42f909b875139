/*
 * A toy diaper that a baby pony can wear, can be marked dirty, and when taken off leaves a
 * dirty-diaper play item in its place.
 */
using UnityEngine;
using Assets.Scripts.Items;
using Ponies;
using Ponies.Appearance;

public class Diaper : Toy
{
    public Sprite DirtySprite;
    SpriteRenderer spriteRenderer;
    public GameObject DiaperDirty;
    public bool OnPony;

    public bool IsDirty { get; set; }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        IsDirty = false;
    }

    public void MakeDirty()
    {
        IsDirty = true;
        spriteRenderer.sprite = DirtySprite;
    }

    public override void Start()
    {
        base.Start();

        // A diaper that starts on a pony is left out of physics simulation.
        if(OnPony)
        {
            rigidBody.simulated = false;
        }
    }

    public override void Activate()
    {
        pony.PutDiaper(this);
    }
    
    /// <summary>
    /// Only a clean diaper goes on a baby pony. For any other age, or a dirty diaper, it is moved
    /// one unit left and nothing is put on.
    /// </summary>
    public void PutOn()
    {
        if(pony != null)
        {   
		    if(pony.ponyData.age != Age.Baby || IsDirty)
		    {
                ShiftLeft();
		        return;
		    }

            Activate();
        }
    }

    /// <summary>
    /// Spawns the DiaperDirty prefab one unit left of this diaper on the play layer's z, registers
    /// it with PlayItemsManager and parents it there, then destroys this diaper.
    /// </summary>
    public void PutOff()
    {
        var poopPos = transform.position;
        poopPos.z = PonyConstants.PlayLayerZ;
        poopPos.x--;

        var poop = Instantiate(DiaperDirty, poopPos, Quaternion.identity);
        Assets.Scripts.Items.PlayItemsManager.Instance.AddPlayItem(poop.GetComponent<PlayItem>());
        poop.transform.parent = Assets.Scripts.Items.PlayItemsManager.Instance.transform;

        Destroy(gameObject);
    }

	public Rigidbody2D GetRigidbody2D
	{
		get
		{
			return rigidBody;
		}
	}

    public void ShiftLeft()
    {
        var newPosition = transform.position;
        newPosition.x--;
        transform.position = newPosition;
    }
	
	/// <summary>
	/// Adds 5 to the pony's hygiene, and only when a pony is set.
	/// </summary>
	public void AddHygiene()
	{
		if(pony != null)
			pony.AddProperty(pony.ponyData.Hygiene, 5);
	}
}
