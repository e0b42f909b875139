/*
 * A pooled coin that rises while its rotation count is below RotationNumber, then flies to the
 * on-screen coin counter while shrinking, and finally deactivates itself and credits its Value to
 * the coin total. OnRotationHappened counts rotations and picks the flight target. Update does the
 * rising, the shrinking and the crediting. OnEnable resets the counters, scale and mover so a
 * reused coin starts over.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Scripts.Coins
{
    public class Coin : PoolableObject
    {
        public int Value;

        public float TakeOffSpeed;
        public int RotationNumber;



        SmoothMover smoothMover;
        Animator animator;

        float toDisplayTime;
        Vector3 initialScale;

        public SoundSource EnableSoundSource;

        public void Awake()
        {
            smoothMover = GetComponent<SmoothMover>();
            animator = GetComponent<Animator>();
            // Kept from the prefab so each reuse starts at full size again.
            initialScale = transform.localScale;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            currentRotationNumber = 0;
            animator.enabled = true;
            toDisplayTime = 0;
            transform.localScale = initialScale;
            smoothMover.enabled = false;
        }

        public void Update()
        {
            if (RotationHappening)
            {
                var position = transform.position;
                // Moves by a fixed step each frame, not each second.
                position.y += TakeOffSpeed;
                transform.position = position;
                return;
            }
            if (!smoothMover.enabled)
            {
                smoothMover.enabled = true;
            }
            toDisplayTime += Time.deltaTime;
            // Lerp clamps its t, so the coin shrinks to nothing after one second and stays that
            // size.
            transform.localScale = Vector3.Lerp(initialScale, Vector3.zero, toDisplayTime);
            // Credits only once the flight time of the mover has passed.
            if (toDisplayTime >= smoothMover.SmoothTime)
            {
                gameObject.SetActive(false);
                MasterOfCoin.Instance.Value.AddValue(Value);
            }
        }

        int currentRotationNumber;

        public void OnRotationHappened()
        {
            currentRotationNumber++;
            if (!RotationHappening)
            {
                if (CoinDisplay.Instance != null)
                {
                    animator.enabled = false;
                    var target = CoinDisplay.Instance.transform.position;
                    // The counter is a UI element, so its point is taken to screen pixels and then
                    // back into the world at the camera's distance, keeping the coin's own depth.
                    target = RectTransformUtility.WorldToScreenPoint(Camera.main, target);
                    target.z = -Camera.main.transform.position.z;
                    target = Camera.main.ScreenToWorldPoint(target);
                    target.z = transform.position.z;
                    smoothMover.TargetPosition = target;
                    smoothMover.BeginMoving(true);
                }
                else
                {
                    // With no counter in the scene, the coin is credited at once.
                    gameObject.SetActive(false);
                    MasterOfCoin.Instance.Value.AddValue(Value);
                }
            }
        }

        bool RotationHappening { get { return currentRotationNumber < RotationNumber; } }
    }
}
