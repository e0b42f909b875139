using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Scripts;
using Assets.Scripts.Coins;
using Assets.Scripts.Dragging;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Pony.ObjectActions.Water;
using Assets.Scripts.Selectables;
using Assets.Scripts.StateChanged;
using Assets.Scripts.UI;
using Ponies.Appearance;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Care and play items: the play item prefabs (Resources "Prefabs/Items/PlayItems", by the
    /// names PlayItemsManager looks up), the action indicator (Resources "Prefabs/ActionIndicator"),
    /// the vomit, the diaper a baby wears, and in HomeScene the furniture ponies use (toilets,
    /// baths, pool, shower, fireplace, slide, trampoline, tree swing, sandbox) and the
    /// to-inventory hint.
    /// </summary>
    public static partial class Layouts
    {
        /// <summary>
        /// Seconds of the sip clip of the milk bottle (its end calls EndOfAnimation) and of the
        /// splash clips of the vomit and a water drop (OnBreakEnd).
        /// </summary>
        public const float SipClipTime = 0.5f;
        public const float SplashClipTime = 0.3f;

        public static GameObject VomitPrefab { get; private set; }
        public static GameObject PlayableVomitPrefab { get; private set; }
        public static GameObject DiaperDirtyPrefab { get; private set; }
        public static GameObject WaterDropPrefab { get; private set; }

        /// <summary>
        /// The play items by name (Apple, MilkBottle, Nipple, Soap, Brush, Beanbag, Diaper,
        /// DiaperDirty, PlayableVomit; Shit is registered with the start's prefabs).
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, GameObject> ItemPrefabs
            = new System.Collections.Generic.Dictionary<string, GameObject>();

        static partial void RegisterItems()
        {
            ItemPrefabs.Clear();
            UnityHost.Deferred(() =>
            {
                var indicator = UnityHost.CreatePrefab("ActionIndicator");
                Renderer(indicator, "ActionIndicator");
                UnityHost.RegisterResource("Prefabs/ActionIndicator", indicator);

                var food = Item<FoodDescription>("Apple", 10);
                food.GetComponent<FoodDescription>().Value = 2;
                food.AddComponent<Food>().Sprites = Sprites("Apple", 3);

                var bottle = Item<FoodDescription>("MilkBottle", 15, true);
                bottle.GetComponent<FoodDescription>().Value = 3;
                var milk = bottle.AddComponent<MilkBottle>();
                milk.Sprites = Sprites("MilkBottle", 4);
                bottle.GetComponent<DraggableItem>().OnDragEndEvent.AddListener(milk.StartSuck);

                var nipple = Item<ToyDescription>("Nipple", 20, true).AddComponent<Nipple>();
                nipple.nippleSoundBundle = new SoundBundle { Sounds = Clips("Nipple", 2, 0.4f) };
                nipple.GetComponent<DraggableItem>().OnDragEndEvent.AddListener(nipple.StartSuck);
                nipple.GetComponent<DraggableItem>().OnDragBeginEvent.AddListener(nipple.StopSuck);

                Item<ToyDescription>("Soap", 20).AddComponent<Soap>();
                Item<ToyDescription>("Brush", 20).AddComponent<Brush>();
                Item<ToyDescription>("Beanbag", 30).AddComponent<Beanbag>();

                PlayableVomitPrefab = Item<ToyDescription>("PlayableVomit", 0);
                PlayableVomitPrefab.AddComponent<PlayItem>();
                PlayableVomitPrefab.AddComponent<PlayableVomit>();
                Flushable(PlayableVomitPrefab);

                DiaperDirtyPrefab = Item<ToyDescription>("DiaperDirty", 0);
                DiaperDirtyPrefab.AddComponent<PlayItem>();
                Flushable(DiaperDirtyPrefab);

                // The mess is a play item (saved, flushed) but never sold.
                foreach (var mess in new[] { PlayableVomitPrefab, DiaperDirtyPrefab, ShitPrefab })
                {
                    mess.GetComponent<ItemDescription>().BuyingAllowed = false;
                }

                var diaper = Item<ToyDescription>("Diaper", 25).AddComponent<Diaper>();
                diaper.DirtySprite = Sprite("DiaperDirty");
                diaper.DiaperDirty = DiaperDirtyPrefab;
                diaper.GetComponent<DraggableItem>().OnDragEndEvent.AddListener(diaper.PutOn);

                VomitPrefab = UnityHost.CreatePrefab("Vomit");
                Renderer(VomitPrefab, "Vomit");
                VomitPrefab.AddComponent<Rigidbody2D>();
                VomitPrefab.AddComponent<CircleCollider2D>().isTrigger = true;
                VomitPrefab.AddComponent<Animator>().enabled = false;
                VomitPrefab.AddComponent<SoundSource>().SoundClip = Clip("VomitSplash", 0.5f);
                VomitPrefab.AddComponent<Vomit>().PlayableVomit = PlayableVomitPrefab.GetComponent<PlayItem>();
                ClipEndEvent.Add(VomitPrefab, SplashClipTime, "OnBreakEnd");

                WaterDropPrefab = BuildWaterDrop();

                // Each body's mouth throws the vomit, its torso lands on the trampoline; a baby
                // wears a clean diaper on its torso.
                foreach (var body in BodyPrefabs)
                {
                    body.GetComponentInChildren<Mouth>(true).VomitPrefab = VomitPrefab;
                    body.GetComponent<Body>().Torso.gameObject.tag = "PonyTorso";
                }
                var worn = Obj("Diaper", BodyPrefabs[0].GetComponent<Body>().Torso.gameObject, 0, -0.6f);
                Renderer(worn, "Diaper");
                worn.AddComponent<Rigidbody2D>();
                worn.AddComponent<BoxCollider2D>().isTrigger = true;
                var wornDiaper = worn.AddComponent<Diaper>();
                wornDiaper.OnPony = true;
                wornDiaper.DirtySprite = diaper.DirtySprite;
                wornDiaper.DiaperDirty = DiaperDirtyPrefab;
            });
            foreach (var pair in ItemPrefabs)
            {
                UnityHost.RegisterResource("Prefabs/Items/PlayItems/" + pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// A play item prefab: its sprite, collider, description (type and price) and
        /// DraggableItem; animated items (the sucked ones) sip with a sound.
        /// </summary>
        static GameObject Item<T>(string name, int price, bool sucked = false) where T : ItemDescription
        {
            var root = UnityHost.CreatePrefab(name);
            Renderer(root, name);
            root.AddComponent<CircleCollider2D>().radius = 0.4f;
            root.AddComponent<T>().Price = price;
            if (sucked)
            {
                root.AddComponent<Animator>().enabled = false;
                root.AddComponent<SoundSource>().SoundClip = Clip(name + "Sip", 0.4f);
                ClipEndEvent.Add(root, SipClipTime, name == "MilkBottle" ? "EndOfAnimation" : "DisableAnimator");
            }
            else
            {
                root.AddComponent<SoundSource>().SoundClip = Clip(name + "Hit", 0.3f);
            }
            root.AddComponent<DraggableItem>();
            ItemPrefabs[name] = root;
            return root;
        }

        /// <summary>
        /// Dropped while touching a toilet, the item is flushed.
        /// </summary>
        static void Flushable(GameObject item)
        {
            var washing = item.AddComponent<WashingInToilet>();
            item.GetComponent<DraggableItem>().OnDragEndEvent.AddListener(washing.TryToWash);
        }

        static partial void HomeSceneItems(GameObject canvas)
        {
            var hint = UI("ToInventoryHint", canvas, 0, 450);
            hint.AddComponent<ToInventoryUI>().Lerper = ShownByLerper(hint, "Hint");
            Label(UI("Text", hint.GetComponent<Lerper>().ShownObject), "To inventory");

            // A toilet (tagged Toilet: items dropped on it are flushed) plays its flush.
            foreach (ToiletAction toilet in new[] { Furniture<ToiletAction>("Toilet", -9f, 0)[0], Furniture<GoldetToiletAction>("GoldenToilet", -7.5f, 0)[0] })
            {
                var go = toilet.transform.parent.gameObject;
                go.tag = "Toilet";
                toilet.soundSource = go.AddComponent<SoundSource>();
                toilet.soundSource.SoundClip = Clip("Flush", 1f);
            }
            Furniture<BathAction>("Bath", -4.5f, 0);
            Furniture<GoldenBathAction>("GoldenBath", -1f, 0);
            Furniture<PoolAction>("Pool", 4f, -0.8f, 0.8f);
            Furniture<SandboxAction>("Sandbox", 8.5f, 0);

            var slide = Furniture<SlideAction>("Slide", 11f, 0)[0];
            slide.gameObject.AddComponent<Lerper>().Duration = 1f;
            var slideLerp = slide.gameObject.AddComponent<SlideLerp>();
            slideLerp.StartTransform = Obj("SlideTop", slide.transform.parent, 0, 2f).transform;
            slideLerp.EndTransform = Obj("SlideEnd", slide.transform.parent, 2f, -1f).transform;
            slide.GetComponent<Lerper>().IncreasingEndEvent.AddListener(slide.OnSlided);
            slide.UseButton = WorldButton("SlideButton", slide.transform.parent, 0, 2.5f);

            var trampoline = Furniture<TrampolineAction>("Trampoline", 14f, 0)[0];
            // The landing trigger, on 0.5 s after each jump.
            var landing = trampoline.gameObject.AddComponent<BoxCollider2D>();
            landing.isTrigger = true;
            landing.enabled = false;
            trampoline.JumpButton = WorldButton("JumpButton", trampoline.transform.parent, 0, 2.5f);

            var swing = Furniture<TreeSwingAction>("TreeSwing", 17f, 0)[0];
            swing.WheelBody = swing.gameObject.AddComponent<Rigidbody2D>();
            swing.SwingRightButton = WorldButton("SwingRightButton", swing.transform.parent, 1.5f, 1f);
            swing.SwingLeftButton = WorldButton("SwingLeftButton", swing.transform.parent, -1.5f, 1f);
            swing.SwingRightButton.OnClickEvent.AddListener(swing.SwingRight);
            swing.SwingLeftButton.OnClickEvent.AddListener(swing.SwingLeft);

            // The shower: its button turns the water (drops from a pool) and the wash area on.
            var shower = Obj("Shower", (GameObject)null, -12f, -2f, 3f).AddComponent<Shower>();
            Renderer(shower.gameObject, "Shower");
            var water = Obj("WaterSource", shower.gameObject, 0.5f, 2.5f);
            water.AddComponent<ObjectPool>().Prefab = WaterDropPrefab;
            water.GetComponent<ObjectPool>().Size = 30;
            shower.WaterSource = water.AddComponent<WaterSource>();
            shower.UseButton = WorldButton("ShowerButton", shower.transform, -1f, 0.5f);
            shower.UseButton.gameObject.SetActive(true);
            var area = Obj("WashArea", shower.gameObject, 0, -1f);
            shower.Collider = area.AddComponent<BoxCollider2D>();
            shower.Collider.isTrigger = true;
            shower.Collider.enabled = false;
            area.AddComponent<ShowerWashArea>();

            // The fireplace: its button lights the fire, whose area warms the ponies near it.
            var fireplace = Obj("Fireplace", (GameObject)null, -15f, -3f, 3f).AddComponent<Fireplace>();
            Renderer(fireplace.gameObject, "Fireplace");
            fireplace.UseButton = WorldButton("FireplaceButton", fireplace.transform, 1.5f, 1f);
            fireplace.UseButton.gameObject.SetActive(true);
            fireplace.Fire = Obj("Fire", fireplace.gameObject, 0, 0.2f);
            Renderer(fireplace.Fire, "Fire");
            fireplace.Fire.AddComponent<SoundSource>().SoundClip = Clip("Fire", 3f);
            fireplace.Fire.AddComponent<BoxCollider2D>().isTrigger = true;
            fireplace.Fire.AddComponent<FireplaceArea>();
            fireplace.Fire.SetActive(false);
        }

        /// <summary>
        /// A piece of furniture at x on the floor: the piece (its sprite, a trigger collider and
        /// the SelectablePonyInteractor, enabled by StateChangedScriptEnabler only while a pony is
        /// dragged: turned off at the drop, it does the grown action) and one action per seat x
        /// (inactive until the interactor's Start). Actions that drop coins, wash or play get
        /// their CoinSource, SoundSource and stars.
        /// </summary>
        static T[] Furniture<T>(string name, float x, params float[] seats) where T : ObjectAction
        {
            var go = Obj(name, (GameObject)null, x, -3.5f, 3f);
            Renderer(go, name);
            go.AddComponent<BoxCollider2D>().size = new Vector2(3f, 2f);
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            var actions = new T[seats.Length];
            for (int i = 0; i < seats.Length; i++)
            {
                var seat = Obj(name + "Seat_" + i, go, seats[i], 0.4f);
                seat.AddComponent<SoundSource>().SoundClip = Clip(name + "Sound", 0.5f);
                if (typeof(T) != typeof(ToiletAction) && typeof(T) != typeof(BathAction))
                {
                    seat.AddComponent<CoinSource>().Value = 5;
                }
                actions[i] = seat.AddComponent<T>();
                var water = actions[i] as WaterAction;
                if (water != null)
                {
                    water.SpittleSounds = new SoundBundle { Sounds = Clips("Spittle", 2, 0.5f) };
                }
                // Its stars or splash (StarPS, BurstPS).
                foreach (var field in typeof(T).GetFields())
                {
                    if (field.FieldType == typeof(BurstPS))
                    {
                        field.SetValue(actions[i], seat.AddComponent<BurstPS>());
                    }
                }
                seat.SetActive(false);
            }
            PonyDropPlace(go, actions);
            return actions;
        }

        /// <summary>
        /// Where a dragged pony can be dropped to take one of the actions: the SelectablePonyInteractor,
        /// enabled by StateChangedScriptEnabler only while a pony is dragged (turned off at the
        /// drop, it does the grown action).
        /// </summary>
        static void PonyDropPlace(GameObject go, ObjectAction[] actions)
        {
            var interactor = go.AddComponent<SelectablePonyInteractor>();
            interactor.Actions = actions;
            interactor.DisableColliderOnSelect = false;
            interactor.enabled = false;
            var enabler = go.AddComponent<StateChangedScriptEnabler>();
            enabler.Script = interactor;
            enabler.TriggerStates = new[] { GameStateManager.States.DragPony };
        }

        /// <summary>
        /// A button in the world (pressed and released on it: OnMouseDown/OnMouseUp), hidden
        /// until its furniture shows it.
        /// </summary>
        static InWorldButton WorldButton(string name, Transform parent, float x, float y)
        {
            var go = Obj(name, parent, x, y);
            Renderer(go, name);
            go.AddComponent<BoxCollider2D>();
            var button = go.AddComponent<InWorldButton>();
            button.PressedSprite = Sprite(name + "Pressed");
            go.SetActive(false);
            return button;
        }

        static GameObject BuildWaterDrop()
        {
            var root = UnityHost.CreatePrefab("WaterDrop");
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<CircleCollider2D>().isTrigger = true;
            root.AddComponent<Animator>();
            root.AddComponent<SoundSource>().SoundClip = Clip("Drip", 0.2f);
            root.AddComponent<WaterDrop>().DropSprite = Sprite("WaterDrop");
            Renderer(Obj("Sprite", root), "WaterDrop");
            ClipEndEvent.Add(root, SplashClipTime, "OnBreakEnd");
            return root;
        }
    }
}
