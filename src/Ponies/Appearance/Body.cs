/*
 * Drives a pony's jointed body. Random hinge-motor timers sway the hands and head, and public
 * calls switch race parts, accessories, layers and physics states. Awake reads the head joint
 * limit, finds the Wings component and builds the timers, which Update advances each frame.
 * StartCry, StartSleep and the trampoline calls change the fields those timer callbacks read.
 * Placement, clamping and the trampoline mode share the Torso and root rigidbodies and the CanFly
 * flag, so their call order decides the final state.
 */
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Dragging;
using Assets.Scripts.Effects;
using Assets.Scripts.Items;
using UnityEngine;

namespace Ponies.Appearance
{
    public class Body : MonoBehaviour
    {
        public HingeJoint2D RightHand;
        private float rightHandUpLimit;

        public HingeJoint2D LeftHand;
        private float leftHandUpLimit;
        
        public HingeJoint2D LeftLeg;
        public HingeJoint2D RightLeg;

        private float baseHandSpeed = PonyConstants.BaseHandSpeed;

        private UnityEventTimersBundle<string> eventTimersBundle = new UnityEventTimersBundle<string>();
        /// <summary>
        /// Base of the hand timers' interval range. StartSleep raises it to 5, and StopSleep and
        /// StopCry restore the constant.
        /// </summary>
        private float startMovingPeriod = PonyConstants.HandMovingBasePeriod;

        public HingeJoint2D Head;
        /// <summary>
        /// Head.limits.min as read in Awake; the head timer builds both swing limits from it.
        /// </summary>
        private float headRightLimit;
        private float baseHeadSpeed = PonyConstants.BaseHeadSpeed;

        /// <summary>
        /// The layer the head had before the last SetHeadLayer call, used by ReestablishHeadLayer.
        /// </summary>
        private int headLayer;

        /// <summary>
        /// When set, the next hand timer to fire skips its move and clears the flag. One set
        /// therefore stops a single move, for whichever hand ticks first.
        /// </summary>
        public bool handsMovingTimersAreLocked = false;
        
        /// <summary>
        /// Switches the hand timers to the short crying intervals.
        /// </summary>
        private bool crying = false;

        public Rigidbody2D Torso;

        public Transform Wings;
        private Wings wingsBehaviour;

        public Transform Horn;

        public SpriteRenderer Hat;
        public SpriteRenderer Glasses;
        public SpriteRenderer CutieMark;
        public GameObject ShitPrefab;

        public GameObject Shadow;

        public Stink StinkObject;
        public Transform[] eyes;

        public BubbleContainer BubbleContainer;

        void Awake()
        {
            // The limit is read before any timer rewrites Head.limits, so headRightLimit keeps the
            // authored value.
            rightHandUpLimit = RightHand.limits.min;
            leftHandUpLimit = LeftHand.limits.min;
            headRightLimit = Head.limits.min;

            wingsBehaviour = Wings.GetComponent<Wings>();

            InstantiateBasicTimers();
        }

        private void OnDisable()
        {
            // Closes the open dialog only when it belongs to the Pony found on this object or its
            // parents, so disabling one pony leaves another pony's dialog alone.
            if (PonyDialogWindowUI.instance != null && PonyDialogWindowUI.instance.pony == GetComponentInParent<Pony>())
            {
                PonyDialogWindowUI.instance.EndDialog();
            }
        }
        
        private void InstantiateBasicTimers()
        {
            #region Right Hand

            float minCryTime = .1f;
            float avgCryTime = 0.2f;
            float maxCryTime = 0.4f;

            bool rightHandUp = true;
            // Timers are keyed by name. The callbacks look themselves up by the same string to set
            // their next interval, and PauseTimer and ResumeTimer use it too.
            eventTimersBundle.InstantiateTimer(
                "RightHandMoving",
                true,
                UnityEngine.Random.Range(startMovingPeriod, startMovingPeriod + 2),
                true,
                () =>
                {
                    // With int arguments Random.Range returns -100 to 99, a motor speed in either
                    // direction.
                    if (!handsMovingTimersAreLocked) MoveRightHand(UnityEngine.Random.Range(-100, 100));
                    handsMovingTimersAreLocked = false;
                    // With rightHandUp true, the next wait is drawn from startMovingPeriod - 2 to
                    // startMovingPeriod + 1.5 (3 to 6.5 s after StartSleep sets it to 5). While
                    // crying it is drawn from 0.2 to 0.4 s.
                    if (!crying)
                        eventTimersBundle["RightHandMoving"].TimeLimit = UnityEngine.Random.Range(rightHandUp ? startMovingPeriod - 2 : .25f, rightHandUp ? startMovingPeriod + 1.5f : .65f);
                    else
                        eventTimersBundle["RightHandMoving"].TimeLimit = UnityEngine.Random.Range(rightHandUp ? avgCryTime : minCryTime, rightHandUp ? maxCryTime : avgCryTime);
                });
            #endregion

            #region Left hand

            bool leftHandUp = true;
            eventTimersBundle.InstantiateTimer(
                "LeftHandMoving",
                true,
                UnityEngine.Random.Range(startMovingPeriod, startMovingPeriod + 2),
                true,
                () =>
                {
                    if (!handsMovingTimersAreLocked) MoveLeftHand(UnityEngine.Random.Range(-100, 100));
                    handsMovingTimersAreLocked = false;
                    // Same interval rules as the right hand.
                    if (!crying)
                        eventTimersBundle["LeftHandMoving"].TimeLimit = UnityEngine.Random.Range(leftHandUp ? startMovingPeriod - 2 : .25f, leftHandUp ? startMovingPeriod + 1.5f : .65f);
                    else
                        eventTimersBundle["LeftHandMoving"].TimeLimit = UnityEngine.Random.Range(leftHandUp ? avgCryTime : minCryTime, leftHandUp ? maxCryTime : avgCryTime);
                });
            #endregion

            #region Head
            bool headRight = true;
            eventTimersBundle.InstantiateTimer(
                "HeadMoving",
                true,
                UnityEngine.Random.Range(1f ,5.5f),
                true,
                () =>
                {
                    // JointAngleLimits2D is a struct, so the copy is edited and then assigned
                    // back.
                    var lim = Head.limits;
                    // Alternates swing sides. For a limit of 20, a right swing gets min in 0..20
                    // and max -20. The next left swing gets min 20 and max in -20..0, so each turn
                    // stops at a random point short of one end.
                    lim.min = headRight ? UnityEngine.Random.Range(0, headRightLimit) : headRightLimit;
                    lim.max = headRight ? -headRightLimit : UnityEngine.Random.Range(0, -headRightLimit);
                    Head.limits = lim;
                    // Speed varies around baseHeadSpeed, which StartCry raises by 100. The motor
                    // sign follows the side just chosen.
                    var speed = UnityEngine.Random.Range(baseHeadSpeed - 40, baseHeadSpeed + 20);
                    ChangeSpeed(Head, speed, headRight);
                    headRight = !headRight;
                    // About 40% of turns are followed by a quick wait of 0.2 to 0.45 s; the rest
                    // wait 1 to 4 s.
                    var quickTurn = UnityEngine.Random.value < .4f;
                    eventTimersBundle["HeadMoving"].TimeLimit = UnityEngine.Random.Range(quickTurn ? .2f : 1f, quickTurn ? .45f : 4f);
                });
            #endregion
        }

        public void MoveRightHand(float speed, bool normalLimits = false)
        {
            bool up = true;
            // The right hand gets the negated speed and the left hand the plain one, so equal
            // inputs drive the two hand motors in opposite rotational directions.
            ChangeSpeed(RightHand, speed, !up);
            up = !up;
        }

        public void MoveLeftHand(float speed, bool normalLimits = false)
        {
            bool up = true;
            ChangeSpeed(LeftHand, speed, up);
            up = !up;
        }

        private void ChangeSpeed(HingeJoint2D joint, float speed, bool isUpOrRight)
        {
            // JointMotor2D is a struct, so the joint keeps its old speed unless the edited copy is
            // assigned back.
            var motor = joint.motor;
            // isUpOrRight true keeps the sign and false flips it, so a speed of 50 becomes -50.
            motor.motorSpeed = speed * (isUpOrRight ? 1 : -1);
            joint.motor = motor;
        }

        /// <summary>
        /// For all behaviours.
        /// </summary>
        public void StartCry()
        {
            // The hand timers read only the flag. baseHeadSpeed changes the next head speed draw.
            // Repeated calls keep adding to the speeds until StopCry restores the constants.
            crying = true;
            baseHandSpeed += 1000;
            baseHeadSpeed += 100;
        }

        /// <summary>
        /// For all behaviours.
        /// </summary>
        public void StopCry()
        {
            crying = false;
            startMovingPeriod = PonyConstants.HandMovingBasePeriod;
            baseHandSpeed = PonyConstants.BaseHandSpeed;
            baseHeadSpeed = PonyConstants.BaseHeadSpeed;
        }

        /// <summary>
        /// For sleep behaviour.
        /// </summary>
        public void StartSleep()
        {
            // A larger base lengthens the hand timers' waits. The head motor and its timer stop,
            // so the head rests.
            startMovingPeriod = 5;
            Head.useMotor = false;
            eventTimersBundle.PauseTimer("HeadMoving");
        }

        /// <summary>
        /// For sleep behaviour.
        /// </summary>
        public void StopSleep()
        {
            startMovingPeriod = PonyConstants.HandMovingBasePeriod;
            Head.useMotor = true;
            eventTimersBundle.ResumeTimer("HeadMoving", true);
        }
        
        void Update()
        {
            // All body timers advance here, so they stand still while this component is disabled.
            eventTimersBundle.UpdateTimers(Time.deltaTime);

            if (Input.GetMouseButtonDown(1))
            {
            }
        }

        public void SpawnShit()
        {
            // activeSelf checks only this object's own flag, not its parents'.
            if (this.gameObject.activeSelf)
            {
                // Spawned at the body's x and y but on the play layer's z, then registered with
                // PlayItemsManager.
                GameObject shit = Instantiate(
                    ShitPrefab,
                    new Vector3(this.transform.position.x, this.transform.position.y, PonyConstants.PlayLayerZ),
                    Quaternion.identity);
                PlayItemsManager.Instance.AddPlayItem(shit.GetComponent<PlayItem>());
            }
        }

        public void SetRace(Race race)
        {
            // Both parts are hidden first, so a race change never leaves the previous race's horn
            // or wings showing. Races not listed below get neither.
            Horn.gameObject.SetActive(false);
            Wings.gameObject.SetActive(false);

            if (race == Race.Unicorn)
                Horn.gameObject.SetActive(true);
            else if (race == Race.Pegas)
                Wings.gameObject.SetActive(true);
            else if (race == Race.Pegicorn)
            {
                Horn.gameObject.SetActive(true);
                Wings.gameObject.SetActive(true);
            }
        }
        
        public void Die()
        {
            // Removing all timers stops every hand and head move. With the motors off, the limbs
            // hang under physics alone.
            wingsBehaviour.Die();
            eventTimersBundle.RemoveAll();
            Head.useMotor = false;

            RightHand.useMotor = false;
            LeftHand.useMotor = false;
        }

        public void Bury()
        {
            // Wings are shown even for races without them. The component is fetched again before
            // BuryFly lifts the body.
            Wings.gameObject.SetActive(true);
            wingsBehaviour = Wings.GetComponent<Wings>();
            wingsBehaviour.BuryFly();
            foreach (var sr in GetComponentsInChildren<SpriteRenderer>())
            {
                // Every child sprite gets the same translucent tint, which replaces its own color.
                sr.color = new Color(0.00f, 0.92f, 1.00f, 0.400f);
            }
        }

        public ColorizableSpriteBundle GetBodyBundle()
        {
            return this.GetComponent<ColorizableBodySpriteBundle>();
        }

        public ColorizableSpriteBundle GetEyesBundle()
        {
            return this.GetComponent<ColorizableEyesSpriteBundle>();
        }

        public ColorizableSpriteBundle GetHairBundle()
        {
            return this.GetComponent<ColorizableHairSpriteBundle>();
        }

        public bool DragEnabled
        {
            get
            {
                // Drag state lives on the head's DraggablePony.
                return Head.GetComponent<DraggablePony>().CanDrag;
            }
            set
            {
                if (!value)
                {
                    Head.GetComponent<DraggablePony>().CanDrag = false;
                }
                else
                {
                    Head.GetComponent<DraggablePony>().CanDrag = true;
                    // Enabling drag also picks the collision layer from depth: z above 5 goes to
                    // BackgroundPony, and anything else goes to Pony.
                    if (transform.position.z > 5)
                        SetLayer("BackgroundPony");
                    else
                        SetLayer("Pony");
                }
                Head.GetComponent<DraggablePony>().CanDrag = value;
            }
        }

        public bool CanFly
        {
            get
            {
                return wingsBehaviour.CanFly;
            }
            set
            {
                wingsBehaviour.CanFly = value;
                // Turning flight off also ends a flight in progress, which stops the wing
                // animation.
                if (!wingsBehaviour.CanFly)
                {
                    wingsBehaviour.IsFlying = false;
                }
            }
        }

        public void SetLayer(string name)
        {
            // The head goes through SetHeadLayer so its previous layer is saved. The hands keep
            // their layer.
            SetHeadLayer(name);

            Torso.gameObject.layer = LayerMask.NameToLayer(name);

            RightLeg.gameObject.layer = LayerMask.NameToLayer(name);
            LeftLeg.gameObject.layer = LayerMask.NameToLayer(name); 
        }
        
        public void SetHeadLayer(string name)
        {
            // Each call overwrites the saved layer. After two calls, ReestablishHeadLayer returns
            // to the layer set by the first call.
            headLayer = Head.gameObject.layer;
            Head.gameObject.layer = LayerMask.NameToLayer(name);
        }

        public void ReestablishHeadLayer()
        {
            Head.gameObject.layer = headLayer;
        }

        public void ClampBody()
        {
            // The Torso and the root Rigidbody2D both become kinematic with zero velocity, so the
            // body stays where it is put. Flight is disabled as part of the clamp.
            Torso.isKinematic = true;
            Torso.velocity = Vector2.zero;
            Torso.angularVelocity = 0;

            var rb = GetComponent<Rigidbody2D>();
            rb.isKinematic = true;
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0;
            CanFly = false;
        }

        public void UnclampBody()
        {
            // Reverses ClampBody and turns flight on, even if it was off before clamping.
            Torso.isKinematic = false;
            GetComponent<Rigidbody2D>().isKinematic = false;
            CanFly = true;
        }

        public void SetOnPlace(Transform newTransform)
        {
            ClampBody();
            transform.position = newTransform.position;

            var quaternion = newTransform.rotation;

            // On a mirrored body (negative x scale), negating the vector part of the unit
            // quaternion inverts the rotation, so a 30° tilt about z becomes -30°.
            if (transform.lossyScale.x < 0)
            {
                quaternion.x = -quaternion.x;
                quaternion.y = -quaternion.y;
                quaternion.z = -quaternion.z;
            }

            transform.rotation = quaternion;
            
            // SetFromPlace sets 600, so a placed pony draws behind free ponies that share its
            // sorting layer.
            GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 480;
            Shadow.SetActive(false);

            SetLayer("BackgroundPony");
        }

        public void SetFromPlace()
        {
            UnclampBody();
            // Only z is reset to the play layer; x and y stay at the place position.
            transform.position = new Vector3(transform.position.x, transform.position.y, PonyConstants.PlayLayerZ);
            Shadow.SetActive(true);
            GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 600;

            SetLayer("Pony");
        }

        public void ApplyTrampolineConstraints(bool use)
        {
            // When on, the torso may only move vertically and cannot rotate. When off, all
            // constraints are cleared.
            Torso.constraints = use ? RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation : RigidbodyConstraints2D.None;
            if (use)
            {
                // UnclampBody turns flight back on, so CanFly is cleared after it and not before.
                UnclampBody();
                CanFly = false;
                LeftHand.useMotor = false;
                RightHand.useMotor = false;
                // The hand timers pause while the hand motors are off, and the else branch resumes
                // both together.
                eventTimersBundle.PauseTimer("RightHandMoving");
                eventTimersBundle.PauseTimer("LeftHandMoving");
            }

            else
            {
                CanFly = true;
                LeftHand.useMotor = true;
                RightHand.useMotor = true;
                eventTimersBundle.ResumeTimer("RightHandMoving", true);
                eventTimersBundle.ResumeTimer("LeftHandMoving", true);
            }
        }

        public void TrampolineJump(Vector3 up)
        {
            // The torso gets an impulse of 25 times up and the hands 15 times up. The legs are
            // kicked sideways apart with 15 each, whatever up is.
            Torso.AddForce(up * 25, ForceMode2D.Impulse);

            RightHand.GetComponent<Rigidbody2D>().AddForce(up * 15, ForceMode2D.Impulse);
            LeftHand.GetComponent<Rigidbody2D>().AddForce(up * 15, ForceMode2D.Impulse);

            LeftLeg.GetComponent<Rigidbody2D>().AddForce(Vector3.left * 15, ForceMode2D.Impulse);
            RightLeg.GetComponent<Rigidbody2D>().AddForce(Vector3.right * 15, ForceMode2D.Impulse);
        }

        public void SetHat(int hatIndex)
        {
            try
            {
                // The hat is shown before the lookup. If the index makes the lookup throw
                // ArgumentOutOfRangeException (a List<T> does so for -1 or past the end), the hat
                // is hidden instead, so such an index means no hat.
                Hat.gameObject.SetActive(true);
                Hat.sprite = AppearanceManager.Instance.Hats[hatIndex].HatSprite;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                Hat.gameObject.SetActive(false);
            }
        }

        public void SetGlasses(int glassesIndex)
        {
            try
            {
                // Same rule as SetHat: an index rejected with ArgumentOutOfRangeException hides
                // the glasses.
                Glasses.gameObject.SetActive(true);
                Glasses.sprite = AppearanceManager.Instance.Glasses[glassesIndex].GlassSprite;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                Glasses.gameObject.SetActive(false);
            }
        }
        
        public void SetCutieMark(int markIndex)
        {
            try
            {
                // Same rule as SetHat, applied to the cutie mark.
                CutieMark.gameObject.SetActive(true);
                CutieMark.sprite = AppearanceManager.Instance.CutieMarks[markIndex].MarkSprite;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                CutieMark.gameObject.SetActive(false);
            }
        }

        public void SetStink(float value)
        {
            // Passed straight to the stink effect's Lerp.
            StinkObject.Lerp = value;
        }

        public void MakeDiaperDirty()
        {
            // Uses the first Diaper found under the torso; when there is none, nothing happens.
            var diaper = Torso.GetComponentInChildren<Diaper>();
            if (diaper != null)
                diaper.MakeDirty();
        }

        public void PutDiaper(Diaper diaper)
        {
            // The new diaper is placed where the current diaper under the torso sits.
            var oldDiaper = Torso.GetComponentInChildren<Diaper>();
            var selfDiaperTransform = oldDiaper.transform;

            // Only a dirty diaper is replaced. Otherwise the offered diaper is pushed aside by
            // ShiftLeft.
            if (oldDiaper.IsDirty)
            {
                diaper.AddHygiene();

                // The new diaper takes the old one's parent, position and rotation before the old
                // one is put off.
                diaper.transform.parent = Torso.transform;
                diaper.transform.position = selfDiaperTransform.position;
                diaper.transform.rotation = selfDiaperTransform.rotation;

                oldDiaper.PutOff();

                // As part of the body it becomes a trigger, with physics off and no leftover
                // motion. It also leaves the play items list, so it is no longer handled as a
                // loose item.
                diaper.GetComponent<Collider2D>().isTrigger = true;
                diaper.GetRigidbody2D.simulated = false;
                diaper.GetRigidbody2D.velocity = Vector2.zero;
                diaper.GetRigidbody2D.angularVelocity = 0;

                diaper.OnPony = true;
                // Scale one is local, so it is relative to the torso.
                diaper.transform.localScale = Vector3.one;

                PlayItemsManager.Instance.Remove(diaper.GetComponent<PlayItem>());
            }
            else
            {
                diaper.ShiftLeft();
            }
        }
    }
}
