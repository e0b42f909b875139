/*
 * Animates idle breathing by pushing the four limb sprites of this object's Body outward and
 * enlarging them along a ping-pong curve. Start caches the sprite transforms once. Update writes
 * them only while the parent pony is Idle, so other states leave the last pose in place.
 */
using UnityEngine;
using Ponies;
using Ponies.Appearance;

public class BodyBreathAnim : MonoBehaviour 
{
	public float scale = 0.1f;
	public float positionScale = 0.05f;
	public float frequency = 0.5f;
	public float t = 0f;

	private Pony pony;

	private Body body;
	private Transform[] sprites;

    void Start()
    {
    	pony = GetComponentInParent<Pony>();
		body = GetComponent<Body>();

		// The order is fixed as 0 left hand, 1 right hand, 2 left leg, 3 right leg, and the
		// diagonal offsets in Update depend on it.
		sprites = new Transform[4];
		sprites[0] = body.LeftHand.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;
		sprites[1] = body.RightHand.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;
		sprites[2] = body.LeftLeg.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;
		sprites[3] = body.RightLeg.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;
    }

    void Update()
    {
    	if (pony.ponyData.state == State.Idle)
    	{
	    	// t rises from 0 to 1 and falls back, and with frequency 0.5 each half takes two
	    	// seconds. At t = 0.5 the left hand shifts by (-0.025, 0.025), the hands scale to 1.1
	    	// and the legs to 1.05.
	    	t = Mathf.PingPong(Time.time * frequency, 1f);

	    	sprites[0].localPosition = new Vector3(-1, 1, 0) * positionScale * t;
	    	sprites[1].localPosition = new Vector3( 1, 1, 0) * positionScale * t;
	    	sprites[2].localPosition = new Vector3(-1,-1, 0) * positionScale * t;
	    	sprites[3].localPosition = new Vector3( 1,-1, 0) * positionScale * t;

	    	sprites[0].localScale = Vector3.one + Vector3.one * scale * 2 * t;
	    	sprites[1].localScale = Vector3.one + Vector3.one * scale * 2 * t;
	    	sprites[2].localScale = Vector3.one + Vector3.one * scale * 1 * t;
	    	sprites[3].localScale = Vector3.one + Vector3.one * scale * 1 * t;
    	}
    }
}
