using UnityEngine;

namespace Assets.Scripts.Shadows
{
	// Clas which updates shadow object
	public class Shadow : MonoBehaviour
	{
		// Collider which shadow will be attached to
		public Collider2D attachedCollider;
		private SpriteRenderer spriteRenderer;
		private float baseScaleX;
		/// <summary>
		/// Shadow is drawn 40 percent wider than the collider: width 2 gives 2.8.
		/// </summary>
		private const float extraScale = 0.4f;
		private float maxAlpha = 0.45f;
		private float minAlpha = 0.1f;
		private float scaleY = 1;
		
		// Is pivot of shadow is it's center or not
		public bool UsePivotAsCenter;

		private void Awake()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		
		private void Start()
		{ 
			baseScaleX = spriteRenderer.bounds.size.x;
			// Height set once from the starting width ratio and not updated afterwards.
			scaleY = attachedCollider.bounds.size.x / baseScaleX;
		}

		private void Update()
		{
			float scale = DistanceMap(attachedCollider.transform.position.y,
				ShadowProperties.Instance.MinY, ShadowProperties.Instance.MaxY, 0, 1);
			Color spriteColor = spriteRenderer.color;
			// At MinY alpha is 0.45 and at MaxY 0.1; outside the range Lerp clamps.
			spriteColor.a = Mathf.Lerp(maxAlpha, minAlpha, scale);
			spriteRenderer.color = spriteColor;
		}

		private float DistanceMap(float x, float a, float b, float c, float d)
		{
			// Linear remap from a..b onto c..d: y 3 between 2 and 6 maps to 0.25.
			return ((x - a) / (b - a)) * (d - c) + c;
		}

		private void LateUpdate()
		{
			// This line is for dropped furniture piece to be at world space position 0, 0
			// Probably can be deleted and this script to execute in Update() instead of Late, but not very sure
			if (!UsePivotAsCenter)
			{
				// Keeps the shadow on its parent's pivot when it is not centred on the collider.
				var localPosition = transform.localPosition;
				localPosition.x = 0;
				localPosition.y = 0;
				localPosition.z = 0;
				transform.localPosition = localPosition;
			}
		
			// Here we using attached collider to set position and scale for shadow
			var position = transform.position;
			if (UsePivotAsCenter)
				position.x = attachedCollider.bounds.center.x;
			// Shadow always sits on the floor line, regardless of the object's height.
			position.y = ShadowProperties.Instance.MinY;
			transform.position = position;
			var currentRotation = transform.eulerAngles;
			// Fixed rotation so the shadow stays flat even if the parent rotates.
			currentRotation.x = -90;
			currentRotation.y = 0;
			currentRotation.z = 0;
			transform.eulerAngles = currentRotation;

			float scaleX = attachedCollider.bounds.size.x / baseScaleX;
			transform.localScale = new Vector3(scaleX + scaleX * extraScale, scaleY, transform.localScale.z);
		}
	}
}
