/*
 * Drives one pony's body, needs and reactions from its saved PonyData. Start creates the body
 * prefab for the pony's age, builds named timers that change the needs over time, hooks the
 * handlers to the need properties' change events, and replays those handlers once so the looks
 * match the saved values. Each frame, Update advances the timers and copies position and growth
 * time back into ponyData, which keeps the data current for saving. Need changes go through
 * AddProperty, whose listeners update icons, mood, eyes, sleep and death. SetState and SetMood
 * switch the crying, sleeping and death animations and refresh the portrait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Colorizables;
using Assets.Plugins.RichUnity.Timers;
using Assets.Plugins.RichUnity.Properties;
using Assets.Scripts.UI.Ponies;
using Assets.Plugins.RichUnity.Math;
using Ponies.DialogTrees;
using Assets.Scripts.Dragging;
using Assets.Scripts.Pony.Appearance;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Items;
using Ponies.Appearance;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Scripts.Managers;

namespace Ponies
{
    public class Pony : MonoBehaviour
    {
        /// <summary>
        /// Assigned by PoniesManager right after instantiation. It is still unset during Awake, so
        /// only Start and later code read it.
        /// </summary>
        public PonyData ponyData;
        public DialogTree dialogTree;
        /// <summary>
        /// Can be null; every use in this class checks it first.
        /// </summary>
        public PonyPortrait PonyPortrate { get; set; }

        MoodConditionManager moodManager;
        ProperyIconSpawner iconSpawner;

        NotificationOfNeeds notificationsOfNeeds;
        PonyRandomPhrases randomPhrases;

        public Body body;
        public Eyes eyes;
        public Mouth mouth;

        #region // Position methods
        /// <summary>
        /// Position, Scale and Rotation act on the body child's transform, not on this component's
        /// own transform. UpdateDataParams saves position from that same body.
        /// </summary>
        public Vector3 Position
        {
            get { return body.transform.position; }
            set { body.transform.position = value; }
        }
        public Vector3 Scale
        {
            get { return body.transform.localScale; }
            set { body.transform.localScale = value; }
        }
        public Quaternion Rotation
        {
            get { return body.transform.rotation; }
            set { body.transform.rotation = value; }
        }
        public Vector3 MouthPosition { get { return mouth.transform.position; } }
        /// <summary>
        /// Set by CheckLocation and cleared by Update only once a portrait is assigned, so a
        /// refresh that is requested early waits for the portrait.
        /// </summary>
        public bool UpdatePortraitLocationIcon { get; set; }
        #endregion
        /// <summary>
        /// Indexed by (int)ponyData.age. GrowUp finds the current body by the name
        /// "Body_&lt;age&gt;(Clone)", so the prefab in slot n must be named Body_n.
        /// </summary>
        public GameObject[] Bodies = new GameObject[4];

        /// <summary>
        /// Holds the timers, keyed by name. Update advances them, and every pause, resume and
        /// lookup goes through these names.
        /// </summary>
        UnityEventTimersBundle<string> eventTimersBundle = new UnityEventTimersBundle<string>();
        #region // Start methods
        /// <summary>
        /// Runs inside Instantiate, before PoniesManager has assigned ponyData, so it only gathers
        /// sibling components and builds the dialog tree.
        /// </summary>
        void Awake()
        {
            moodManager = GetComponent<MoodConditionManager>();
            iconSpawner = GetComponent<ProperyIconSpawner>();

            notificationsOfNeeds = GetComponent<NotificationOfNeeds>();
            notificationsOfNeeds.Init(this);

            randomPhrases = GetComponent<PonyRandomPhrases>();

            dialogTree = new Dialog_0(this);
            dialogTree.InitTree();
        }
        /// <summary>
        /// Needs body to be resolved first, because all three bundles come from the body.
        /// </summary>
        void Colorize()
        {
            GetBodyBundle().Color = ponyData.BodyColor;
            GetEyesBundle().Color = ponyData.EyesColor;
            GetHairBundle().Color = ponyData.HairColor;
        }
        // Use this for initialization
        void Start()
        {
            ponyData.Init();

            InitializeByDataOnEnable();

            // The saved X is restored, but y is fixed: 0 in the PonyCreation scene and -3.5 in
            // other scenes, with z on the play layer. A pony saved at (4, 1) therefore starts at
            // (4, -3.5) in a play scene.
            body.transform.position = new Vector3(ponyData.Position.X, SceneManager.GetActiveScene().name == "PonyCreation" ? 0 : -3.5f, PonyConstants.PlayLayerZ);
        }

        /// <summary>
        /// The order matters: the body must exist before OnSetBodyUpdate looks it up, and the
        /// timers must exist before the listeners and the replayed handlers, which resume
        /// HealthReduce and read PoopOnFloorDelay.
        /// </summary>
        void InitializeByDataOnEnable()
        {
            InstantiateBodyOnAge();
            InstantiateBasicTimers();
            OnSetBodyUpdate();
            SetPropertyEvents();
            CallEventsOnInitialization();
        }

        /// <summary>
        /// While the pony is being created, drag and flying are off and the need and growth timers
        /// are paused; OnEndCreation turns them back on.
        /// </summary>
        public void OnStartCeration()
        {
            DragEnabled = false;
            PausePropertiesOnCreation();
            body.CanFly = false;
        }
        public void OnEndCreation()
        {
            DragEnabled = true;
            ResumePropertiesAfterCreation();
            body.CanFly = true;
        }
        public bool DragEnabled
        {
            get { return body.DragEnabled; }
            set { body.DragEnabled = value; }
        }
        public bool CanFly
        {
            get { return body.CanFly; }
            set { body.CanFly = value; }
        }
        GameObject InstantiateBodyOnAge()
        {
            GameObject newBody = Instantiate(Bodies[(int)ponyData.age], transform);
            return newBody;
        }
        /// <summary>
        /// Called at Start and after each growth step, because a new body needs its components
        /// looked up and every look reapplied. SetState with the current state replays sleep or
        /// death on the new body, and CheckLocation hides it when the pony is in another scene.
        /// </summary>
        void OnSetBodyUpdate()
        {
            GetAppearanceComponents();
            SetHairstyle(ponyData.HairstyleIndex);
            SetHat(ponyData.HatIndex);
            SetGlasses(ponyData.GlassesIndex);
            SetCutieMark(ponyData.CutieMarkIndex);
            Colorize();
            moodManager.UpdateCondition();
            eyes.SetStateByRest(ponyData.Rest);
            body.SetRace(ponyData.race);
            SetState(ponyData.state);
            body.SetLayer("Pony");
            CheckLocation();
        }
        void GetAppearanceComponents()
        {
            // Each lookup takes the first match among the children, so only one body may be under
            // this object when this runs.
            eyes = GetComponentInChildren<Eyes>();
            mouth = GetComponentInChildren<Mouth>();
            body = GetComponentInChildren<Body>();
        }
        public void SetRace(Race race)
        {
            ponyData.race = race;
            body.SetRace(ponyData.race);
        }
        /// <summary>
        /// Renderer i takes sprite i of the chosen hairstyle, so the hairstyle needs at least as
        /// many sprites as the bundle has renderers.
        /// </summary>
        public void SetHairstyle(int hairstyleIndex)
        {
            var hairBundle = GetHairBundle();
            for (int i = 0; i < hairBundle.SpriteRenderers.Length; i++)
            {
                hairBundle.SpriteRenderers[i].sprite = AppearanceManager.Instance.Hairstyles[hairstyleIndex].HairStyleSprites[i];
            }
        }
        public void SetHat(int hatIndex)
        {
            body.SetHat(hatIndex);
        }
        public void SetGlasses(int glassesIndex)
        {
            body.SetGlasses(glassesIndex);
        }
        public void SetCutieMark(int markIndex)
        {
            body.SetCutieMark(markIndex);
        }
        void InstantiateBasicTimers()
        {
            // Created paused. It only runs while satiety is zero and costs 1 health every 720
            // seconds (12 minutes).
            eventTimersBundle.InstantiateTimer("HealthReduce", true, PonyConstants.HealthReducePeriod, false, () => AddProperty(ponyData.Health, -1));
            // Growth resumes from the saved remaining time. After the first growth step, GrowUp
            // resets the limit to GrowingUpPeriod.
            eventTimersBundle.InstantiateTimer("AgeUpdate", true, ponyData.TimeRemainingToGrow, true, GrowUp);
            eventTimersBundle.InstantiateTimer("RestReduce", true, PonyConstants.RestReducePeriod, true, () => AddProperty(ponyData.Rest, -1));
            eventTimersBundle.InstantiateTimer("ToiletReduce", true, PonyConstants.ToiletReducePeriod, true, () => AddProperty(ponyData.Toilet, -1));
            eventTimersBundle.InstantiateTimer("SatietyReduce", true, PonyConstants.SatietyReducePeriod, true, () => AddProperty(ponyData.Satiety, -1));
            eventTimersBundle.InstantiateTimer("HygieneReduce", true, PonyConstants.HygieneReducePeriod, true, () => AddProperty(ponyData.Hygiene, -1));
            eventTimersBundle.InstantiateTimer("FunReduce", true, PonyConstants.FunReducePeriod, true, () => AddProperty(ponyData.Fun, -1));

            // Used only while the pony sleeps: StartSleep resumes it and StopSleep pauses it.
            eventTimersBundle.InstantiateTimer("RestIncrease", true, PonyConstants.RestIncreasePeriod, false, () => AddProperty(ponyData.Rest, 1));
            // Has no callback. OnToiletChangedEvent checks TimerOn and uses it as a cooldown
            // between floor accidents.
            eventTimersBundle.InstantiateTimer("PoopOnFloorDelay", false, PonyConstants.PoopOnFloorDelay, false);
            // Fires first after 10 seconds, and each firing then picks a new random limit between
            // the minimum and maximum. While the body is inactive, the callback does nothing and
            // the limit is left unchanged.
            eventTimersBundle.InstantiateTimer("NotificationsOfNeeds", true, 10f, true, () =>
            {
                if (body.gameObject.activeInHierarchy)
                {
                    // Both speak into the one bubble: the fun line first, so a low need's
                    // phrase is the one left to be seen.
                    randomPhrases.SpawnRandomPhrase();
                    notificationsOfNeeds.UpdateNeeds();
                    eventTimersBundle["NotificationsOfNeeds"].TimeLimit = Random.Range(PonyConstants.NotificationsOfNeedsPeriodMin, PonyConstants.NotificationsOfNeedsPeriodMax);
                }
            });
        }
        void ResumePropertiesAfterCreation()
        {
            eventTimersBundle.ResumeTimer("AgeUpdate", true);
            eventTimersBundle.ResumeTimer("RestReduce", true);
            eventTimersBundle.ResumeTimer("ToiletReduce", true);
            eventTimersBundle.ResumeTimer("SatietyReduce", true);
            eventTimersBundle.ResumeTimer("HygieneReduce", true);
            eventTimersBundle.ResumeTimer("FunReduce", true);
            eventTimersBundle.ResumeTimer("NotificationsOfNeeds", true);
        }
        void PausePropertiesOnCreation()
        {
            eventTimersBundle.PauseTimer("AgeUpdate");
            eventTimersBundle.PauseTimer("RestReduce");
            eventTimersBundle.PauseTimer("ToiletReduce");
            eventTimersBundle.PauseTimer("SatietyReduce");
            eventTimersBundle.PauseTimer("HygieneReduce");
            eventTimersBundle.PauseTimer("FunReduce");
            eventTimersBundle.PauseTimer("NotificationsOfNeeds");
        }
        /// <summary>
        /// After death, Die has removed every timer, so the AgeUpdate lookup is skipped and
        /// TimeRemainingToGrow keeps its last value.
        /// </summary>
        void UpdateDataParams()
        {
            if (ponyData.state != State.Death)
            {
                ponyData.TimeRemainingToGrow = eventTimersBundle["AgeUpdate"].RemainingTime;
            }
            ponyData.Position.X = body.transform.position.x;
            ponyData.Position.Y = body.transform.position.y;
        }
        // Update is called once per frame
        void Update()
        {
            if (UpdatePortraitLocationIcon && PonyPortrate != null)
            {
                PonyPortrate.UpdateLocationIcon();
                UpdatePortraitLocationIcon = false;
            }
            // Timer callbacks run here, before the data copy below, so a growth step or need
            // change this frame is already in the saved values.
            eventTimersBundle.UpdateTimers(Time.deltaTime);

            UpdateDataParams();

            // A right mouse click tries to bury the pony shown in this scene, and Bury does nothing
            // unless the pony is dead.
            if (Input.GetMouseButtonDown(1) && EnableBody)
            {
                Bury();
            }
        }
        /// <summary>
        /// Called by the AgeUpdate timer. If this pony is being dragged, the grab is ended first,
        /// because its body is about to be replaced.
        /// </summary>
        void GrowUp()
        {
            if (ponyData.age != Age.Adult)
            {
                var draggablePony = GrabPointer.Instance.DraggableObject as DraggablePony;
                if (draggablePony != null && draggablePony.Pony == this)
                {
                    GrabPointer.Instance.End();
                }

                // The old body is found by name before age is incremented. At age 1, for example,
                // "Body_1(Clone)" is found, age becomes 2 and Bodies[2] is instantiated.
                var oldBody = transform.Find("Body_" + (int)ponyData.age + "(Clone)");
                ponyData.age += 1;
                GameObject newBody = InstantiateBodyOnAge();
                newBody.transform.position = oldBody.position;
                newBody.transform.rotation = oldBody.rotation;

                // DestroyImmediate removes the old body now, so the child lookups in
                // OnSetBodyUpdate find only the new one.
                DestroyImmediate(oldBody.gameObject);

                OnSetBodyUpdate();
                eventTimersBundle["AgeUpdate"].TimeLimit = PonyConstants.GrowingUpPeriod;
            }
            else
            {
                // An adult has no further body, so the timer is stopped.
                eventTimersBundle.PauseTimer("AgeUpdate");
            }
        }
        #endregion

        #region //Actions

        /// <summary>
        /// Death stores the state, runs Die and returns, which skips the sleep and idle handling.
        /// ponyData.state is written only after the Sleep and Idle branches, so StopSleep runs only
        /// when the previous state was Sleep. Crying is paused for sleep and resumed on waking if
        /// the mood is still Crying.
        /// </summary>
        public void SetState(State newState)
        {
            if (newState == State.Death)
            {
                ponyData.state = newState;
                Die();
                if (PonyPortrate != null)
                {
                    PonyPortrate.EnableFace();
                }
                return;
            }
            if (newState == State.Sleep) //On Idle -> Sleep
            {
                if (ponyData.mood == Mood.Crying)
                {
                    StopCry();
                }
                StartSleep();
            }
            else if (newState == State.Idle) // On Sleep -> Idle
            {
                if (ponyData.mood == Mood.Crying)
                {
                    StartCry();
                }
                if (ponyData.state == State.Sleep)
                {
                    StopSleep();
                }
            }

            ponyData.state = newState;
            if (PonyPortrate != null)
            {
                PonyPortrate.EnableFace();
            }
        }

        /// <summary>
        /// Ignored once dead. The crying animations start or stop only on a change into or out of
        /// Crying, but the mouth is refreshed on every call.
        /// </summary>
        public void SetMood(Mood newMood)
        {
            if (ponyData.state == State.Death)
            {
                return;
            }

            if (ponyData.mood != newMood)
            {
                if (newMood == Mood.Crying)
                {
                    StartCry();
                }
                else if (ponyData.mood == Mood.Crying)
                {
                    StopCry();
                }

                ponyData.mood = newMood;
                if (PonyPortrate != null)
                {
                    PonyPortrate.EnableFace();
                }
            }

            mouth.SetMouthStateByMood(ponyData.mood);
        }

        /// <summary>
        /// Ignored after death. Mood and HUD are refreshed only when the property reports a nonzero
        /// DeltaValue after the add.
        /// </summary>
        public void AddProperty(Property property, int value)
        {
            if (ponyData.state != State.Death)
            {
                property.AddValue(value);
                if (property.DeltaValue != 0)
                {
                    OnAnyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Mood is not recomputed during sleep; StopSleep recomputes it on waking.
        /// </summary>
        void OnAnyPropertyChanged()
        {
            if (ponyData.state != State.Sleep)
            {
                moodManager.UpdateCondition();
            }
            if (PonyPortrate != null)
            {
                PonyPortrate.UpdateHudValues();
            }
        }
        #region // EVENTS
        /// <summary>
        /// Icons are shown only while the body is active in this scene. Health reaching 0 switches
        /// the state to Death.
        /// </summary>
        public void OnHealthChangedEvent(Property healthProperty)
        {
            if (EnableBody)
            {
                iconSpawner.ShowHealth(healthProperty.DeltaValue);
            }

            if (healthProperty.CurrentValue == 0)
            {
                SetState(State.Death);
            }
        }
        /// <summary>
        /// Awake, the eyes follow rest. Asleep, full rest wakes the pony, and each rest change
        /// during sleep can add 1 health when PonyConstants.HealthIncreaseRandom is true.
        /// </summary>
        public void OnRestChangedEvent(Property restProperty)
        {
            if (EnableBody)
            {
                iconSpawner.ShowRest(restProperty.DeltaValue);
            }

            if (ponyData.state != State.Sleep)
            {
                eyes.SetStateByRest(restProperty);
            }
            else
            {
                if (restProperty.CurrentValue == restProperty.MaxValue)
                {
                    SetState(State.Idle);
                }

                if (PonyConstants.HealthIncreaseRandom)
                {
                    AddProperty(ponyData.Health, 1);
                }
            }
        }
        /// <summary>
        /// A drop while below 5 causes a floor accident unless PoopOnFloorDelay is running, and
        /// then starts that delay. At 4 with a delta of -1, PoopOnFloor raises toilet by 3 or 4;
        /// that positive change re-enters this handler but does not match the condition.
        /// </summary>
        public void OnToiletChangedEvent(Property toiletProperty)
        {
            if (ponyData.state != State.Death)
            {
                if (EnableBody)
                {
                    iconSpawner.ShowToilet(toiletProperty.DeltaValue);
                }

                if (toiletProperty.CurrentValue < 5 && toiletProperty.DeltaValue < 0)
                {
                    var timer = eventTimersBundle["PoopOnFloorDelay"];
                    if (!timer.TimerOn)
                    {
                        PoopOnFloor();
                        timer.Start();
                    }
                }
            }
        }
        /// <summary>
        /// At 0 satiety, HealthReduce resumes. Each point of a positive delta gets its own health
        /// roll, so a delta of 3 can add up to 3 health; a zero or negative delta skips the loop.
        /// </summary>
        public void OnSatietyChangedEvent(Property satietyProperty)
        {
            if (ponyData.state != State.Death)
            {
                if (EnableBody)
                {
                    iconSpawner.ShowSatiety(satietyProperty.DeltaValue);
                }

                if (satietyProperty.CurrentValue == 0)
                {
                    eventTimersBundle.ResumeTimer("HealthReduce", true);
                }
                
                for (int i = satietyProperty.DeltaValue; i > 0; i--)
                {
                    if (PonyConstants.HealthIncreaseRandom)
                    {
                        AddProperty(ponyData.Health, 1);
                    }
                }
            }
        }
        public void OnSatietyZeroEvent()
        {
            if (ponyData.state != State.Death)
            {
                eventTimersBundle.ResumeTimer("HealthReduce", true);
            }
        }
        /// <summary>
        /// Registered on Satiety's OnRessurectEvent; pausing HealthReduce ends the health loss from
        /// hunger.
        /// </summary>
        public void OnSatietyRessurectEvent()
        {
            eventTimersBundle.PauseTimer("HealthReduce");
        }
        /// <summary>
        /// The hygiene ratio picks a stink level. For example, 4 of 10 (0.4) gives 0.4, 2 of 10
        /// gives 0.7, and above 0.6 gives 0. At 0.6 or below, the diaper is also made dirty.
        /// </summary>
        public void OnHygieneChangedEvent(Property hygieneProperty)
        {
            if (EnableBody)
            {
                iconSpawner.ShowHygiene(hygieneProperty.DeltaValue);
            }

            float stinkCoefficient = 0;
            // The cast makes this a float division; with int division every value below the
            // maximum would give 0.
            var hygieneRatio = (float)hygieneProperty.CurrentValue / hygieneProperty.MaxValue;
            if (hygieneRatio <= 0.1f)
            {
                stinkCoefficient = 1;
            }
            else if (hygieneRatio <= 0.3f)
            {
                stinkCoefficient = 0.7f;
            }
            else if (hygieneRatio <= 0.5f)
            {
                stinkCoefficient = 0.4f;
            }
            else if (hygieneRatio <= 0.6f)
            {
                stinkCoefficient = 0.1f;
            }

            body.SetStink(stinkCoefficient);

            if (hygieneRatio <= 0.6f)
            {
                body.MakeDiaperDirty();
            }
        }
        /// <summary>
        /// The pony laughs when fun rises, or when the delta is 0 while fun is full, and only if it
        /// is idle with a mood ranked above Normal in the Mood enum.
        /// </summary>
        public void OnFunChangedEvent(Property funProperty)
        {
            if (EnableBody)
            {
                iconSpawner.ShowFun(funProperty.DeltaValue);
            }

            if (funProperty.DeltaValue > 0 || (funProperty.DeltaValue == 0 && funProperty.CurrentValue == funProperty.MaxValue))
            {
                if (ponyData.mood > Mood.Normal && ponyData.state == State.Idle)
                {
                    mouth.StartLaugh();
                }
            }
        }
        #endregion EVENTS

        #region // Utils
        void SetPropertyEvents()
        {
            ponyData.Health.OnValueChangedEvent.AddListener(OnHealthChangedEvent);
            ponyData.Rest.OnValueChangedEvent.AddListener(OnRestChangedEvent);
            ponyData.Toilet.OnValueChangedEvent.AddListener(OnToiletChangedEvent);
            ponyData.Satiety.OnValueChangedEvent.AddListener(OnSatietyChangedEvent);
            ponyData.Satiety.OnRessurectEvent.AddListener(OnSatietyRessurectEvent);
            ponyData.Hygiene.OnValueChangedEvent.AddListener(OnHygieneChangedEvent);
            ponyData.Fun.OnValueChangedEvent.AddListener(OnFunChangedEvent);
        }
        /// <summary>
        /// Replays the handlers with the current values, so the eyes, stink, diaper and hunger
        /// timer match the save without any change happening. Health and Toilet are not replayed,
        /// and dead ponies skip this.
        /// </summary>
        void CallEventsOnInitialization()
        {
            if (ponyData.state != State.Death)
            {
                OnRestChangedEvent(ponyData.Rest);
                OnSatietyChangedEvent(ponyData.Satiety);
                OnHygieneChangedEvent(ponyData.Hygiene);
                OnFunChangedEvent(ponyData.Fun);
            }
        }
        #endregion

        /// <summary>
        /// Fullness is checked before the add, so feeding a pony whose satiety is at maximum first
        /// makes it vomit (hygiene -3 and a 20% chance of -1 health) and then applies the satiety
        /// add.
        /// </summary>
        public void Feed(int value, bool mustHrum = true)
        {
            if (mustHrum)
            {
                mouth.Feed();
            }
            if (ponyData.Satiety.CurrentValue == ponyData.Satiety.MaxValue)
            {
                Vomit();
            }
            AddProperty(ponyData.Satiety, value);
        }
        /// <summary>
        /// Raised by CheckLocation when the pony's body is hidden because it is in another scene.
        /// </summary>
        public event System.Action<Pony> OnDisablePony;
        public void Vomit()
        {
            if (ponyData.state != State.Death)
            {
                mouth.Vomit();
                AddProperty(ponyData.Hygiene, -3);
                if (Random.value <= 0.2f)
                {
                    AddProperty(ponyData.Health, -1);
                }
            }
        }
        /// <summary>
        /// Refused while rest is full. The return value tells whether sleep started.
        /// </summary>
        public bool SleepRequest()
        {
            if (ponyData.Rest.CurrentValue != ponyData.Rest.MaxValue)
            {
                SetState(State.Sleep);
                return true;
            }
            return false;
        }
        void StartCry()
        {
            eyes.StartCry();
            mouth.StartCry();
            body.StartCry();
        }
        void StopCry()
        {
            eyes.StopCry();
            mouth.StopCry();
            body.StopCry();
        }
        /// <summary>
        /// Ends an open dialog with this pony, then swaps the rest timers: RestIncrease runs while
        /// RestReduce and FunReduce are paused.
        /// </summary>
        void StartSleep()
        {
            if (PonyDialogWindowUI.instance.pony == this)
            {
                PonyDialogWindowUI.instance.EndDialog();
            }

            eyes.StartSleep();
            mouth.StartSleep();
            body.StartSleep();

            eventTimersBundle.ResumeTimer("RestIncrease", true);

            eventTimersBundle.PauseTimer("RestReduce");

            eventTimersBundle.PauseTimer("FunReduce");
        }
        /// <summary>
        /// Applying and cancelling multiply and divide by the same factor, so one call of each
        /// restores the scale. Two applies in a row scale the pony twice.
        /// </summary>
        public void ApplyOutsideScale()
        {
            var scale = body.transform.localScale;
            scale *= PonyConstants.OutsideFurniturePonyScale;
            Scale = scale;
        }
        public void CancelOutsideScale()
        {
            var scale = body.transform.localScale;
            scale = scale * 1 / PonyConstants.OutsideFurniturePonyScale;
            Scale = scale;
        }
        /// <summary>
        /// Undoes StartSleep's timer swap and recomputes the mood that OnAnyPropertyChanged skipped
        /// during sleep.
        /// </summary>
        void StopSleep() //After using SetState for check
        {
            eyes.StopSleep();
            body.StopSleep();
            eyes.SetStateByRest(ponyData.Rest);

            moodManager.UpdateCondition();

            eventTimersBundle.PauseTimer("RestIncrease");
            eventTimersBundle.ResumeTimer("RestReduce", true);

            eventTimersBundle.ResumeTimer("FunReduce", true);

        }
        /// <summary>
        /// Random.Range with ints excludes the upper bound, so toilet rises by 3 or 4. The floor
        /// version also costs 3 hygiene and spawns a mess.
        /// </summary>
        public void PoopOnFloor()
        {
            AddProperty(ponyData.Toilet, Random.Range(3, 5));
            AddProperty(ponyData.Hygiene, -3);
            body.SpawnShit();
            mouth.PlayPoopSound();
        }
        public void PoopInToilet()
        {
            AddProperty(ponyData.Toilet, Random.Range(3, 5));
            mouth.PlayPoopSound();
        }
        /// <summary>
        /// RemoveAll stops every timer, so needs no longer change after death; UpdateDataParams
        /// relies on this when it skips AgeUpdate.
        /// </summary>
        public void Die()
        {
            eyes.Die();
            mouth.Die();
            body.Die();

            eventTimersBundle.RemoveAll();
        }
        /// <summary>
        /// Acts only on a dead pony. It centres the camera on the pony, frees the seat, blocks
        /// dragging and starts the bury animation, then a 2-second timer hands the pony to
        /// PoniesManager.BuryPony, which destroys it.
        /// </summary>
        public void Bury()
        {
            if (ponyData.state == State.Death)
            {
                var cam = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
                var camPos = cam.transform.position;
                camPos.x = Position.x;
                cam.MoveTo(camPos);
                CameraZoomer.Instance.SetZoom(2);

                if (SittingPlace != null)
                {
                    SittingPlace.Undo();
                }

                DragEnabled = false;
                eyes.Bury();
                body.Bury();
                eventTimersBundle.InstantiateTimer("BuryTimer", false, 2, true, () =>
                {
                    PoniesManager.Instance.BuryPony(this);
                    eventTimersBundle.RemoveAll();
                });
            }
        }
        public ColorizableSpriteBundle GetBodyBundle()
        {
            return body.GetBodyBundle();
        }
        public ColorizableSpriteBundle GetEyesBundle()
        {
            return body.GetEyesBundle();
        }
        public ColorizableSpriteBundle GetHairBundle()
        {
            return body.GetHairBundle();
        }
        #endregion

        #region // Interaction Methods
        #region // SetOnFurniture
        /// <summary>
        /// Set by SetOnFurniture and cleared by SetFromFurniture; Bury undoes it if the pony is
        /// still seated.
        /// </summary>
        public SitAction SittingPlace { get; set; }
        public void SetOnFurniture(SitAction sitAction)
        {
            body.SetOnPlace(sitAction.transform);
            SittingPlace = sitAction;
        }
        public void SetFromFurniture()
        {
            body.SetFromPlace();
            SittingPlace = null;
        }
        public bool BodyIsKinematic()
        {
            return body.Torso.isKinematic;
        }
        #endregion
        public void MoveBy(float x, float y)
        {
            var vec = new Vector3(x, y);
            vec = Vector2Utils.Rotate(vec, -body.transform.localEulerAngles.z);
            body.transform.Translate(vec, body.transform);
        }
        /// <summary>
        /// The body's own active flag stands for "this pony is in the current scene". Icons,
        /// right-click burial and CheckLocation use it.
        /// </summary>
        public bool EnableBody
        {
            get { return body.gameObject.activeSelf; }
            set { body.gameObject.SetActive(value); }
        }
        public void TrampolineJump(Vector3 up)
        {
            body.TrampolineJump(up);
        }
        public void ApplyTrampolineConstraints(bool apply)
        {
            body.ApplyTrampolineConstraints(apply);
        }

        /// <summary>
        /// The pony's saved Location is compared with the active scene's name. On a mismatch, the
        /// body is hidden and the phrase, dialog and appearance editor tied to this pony are
        /// closed. The portrait's location icon is flagged for refresh in both cases.
        /// </summary>
        public void CheckLocation()
        {
            if (ponyData.Location != SceneManager.GetActiveScene().name)
            {
                EnableBody = false;
                if (OnDisablePony != null)
                {
                    OnDisablePony(this);
                }
                PonyPhrasesUISpawner.instance.HidePhrase(this);
                if (PonyDialogWindowUI.instance.pony == this)
                {
                    PonyDialogWindowUI.instance.EndDialog();
                }
                if (PonyAppereanceEditor.Instance.Pony == this)
                {
                    PonyAppereanceEditor.Instance.End(true);
                }
            }
            else
            {
                EnableBody = true;
            }
            UpdatePortraitLocationIcon = true;
        }
        /// <summary>
        /// Only the data changes here; the body's visibility follows on the next CheckLocation,
        /// which PoniesManager runs after a listed scene loads.
        /// </summary>
        public void ChangeLocation(string location)
        {
            ponyData.Location = location;
        }
        #endregion

        #region // Furniture
        /// <summary>
        /// Snaps the sucked object to the mouth's position and rotation and sets the mood to Good.
        /// </summary>
        public void StartSuck(Transform suckableObject)
        {
            suckableObject.position = mouth.transform.position;
            suckableObject.rotation = mouth.transform.rotation;
            SetMood(Mood.Good);
            Sucking = true;
        }
        /// <summary>
        /// The mood is recomputed from the needs rather than restored to what it was before.
        /// </summary>
        public void StopSuck(Transform suckableObject)
        {
            DragEnabled = true;
            moodManager.UpdateCondition();
            Sucking = false;
        }
        public bool Sucking { get; set; }
        #endregion
        public void PutDiaper(Diaper diaper)
        {
            body.PutDiaper(diaper);
        }
        #region //Items
        public BubbleContainer BubbleContainer
        {
            get
            {
                return body.BubbleContainer;
            }
        }
        #endregion
    }
}
