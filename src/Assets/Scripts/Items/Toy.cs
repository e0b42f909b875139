/*
 * Abstract base for toys that act on a pony. It caches the Rigidbody2D, remembers a pony whose
 * collider enters this toy's trigger, and forgets the pony on exit. ToyDescription marks inventory
 * entries of this kind as toys.
 */
using Assets.Scripts.Save.Data;
using Ponies;
using UnityEngine;

namespace Assets.Scripts.Items
{
	abstract public class Toy : PlayItem
	{
		protected Ponies.Pony pony;
		protected Rigidbody2D rigidBody;

		public virtual void Start()
		{
			rigidBody = GetComponent<Rigidbody2D>();
		}

		public virtual void OnTriggerEnter2D(Collider2D collision)
		{
			// A toy whose own collider is solid never picks up a pony this way.
			if (GetComponent<Collider2D>().isTrigger == false)
			{
				return;
			}

			if (collision.tag == "Pony")
			{
				pony = collision.transform.parent.GetComponent<Ponies.Pony>();
			}
		}

		public virtual void OnTriggerExit2D(Collider2D collision)
		{
			if (collision.tag == "Pony")
			{
				pony = null;
			}
		}

		abstract public void Activate();
	}

	[System.Serializable]
	public class ToyDescription : ItemDescription
	{
		public override InventoryData.InventoryObjectTypes Type
		{
			get
			{
				return InventoryData.InventoryObjectTypes.Toy;
			}
		}
	}
}
