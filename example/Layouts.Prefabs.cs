using System.Collections.Generic;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Coins;
using Assets.Scripts.Dragging;
using Assets.Scripts.Effects;
using Assets.Scripts.Items;
using Assets.Scripts.Shadows;
using Assets.Scripts.UI.Ponies;
using Ponies;
using Ponies.Appearance;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The prefabs: the Pony with its four age bodies, the Egg, the coin, the portrait, the phrase
    /// bubble and button, and what they spawn. Built by <see cref="BuildPrefabs"/> as assets
    /// (never messaged; Instantiate makes scene objects of them).
    /// </summary>
    public static partial class Layouts
    {
        /// <summary>
        /// The Pony prefab: Pony, MoodConditionManager, ProperyIconSpawner (its icon),
        /// NotificationOfNeeds, PonyRandomPhrases, FoodReaction; Bodies = <see cref="BodyPrefabs"/>.
        /// </summary>
        public static Pony PonyPrefab { get; private set; }

        /// <summary>
        /// Body_0 .. Body_3, one per Age (Baby, Child, Teen, Adult), as Pony.Bodies indexes them.
        /// </summary>
        public static GameObject[] BodyPrefabs { get; private set; }

        public static Egg EggPrefab { get; private set; }
        /// <summary>
        /// The stars burst where the egg hatched.
        /// </summary>
        public static GameObject StarsPrefab { get; private set; }
        public static Coin CoinPrefab { get; private set; }
        /// <summary>
        /// A need's plus or minus icon, pooled by the pony's ProperyIconSpawner.
        /// </summary>
        public static GameObject IconPrefab { get; private set; }
        /// <summary>
        /// A tear, pooled by the ObjectPool on each body.
        /// </summary>
        public static GameObject TearPrefab { get; private set; }
        /// <summary>
        /// A pony's poop (a play item; also a Resources prefab under Prefabs/Items/PlayItems).
        /// </summary>
        public static GameObject ShitPrefab { get; private set; }
        /// <summary>
        /// A portrait of PoniesHud: a root with the toggle and PonyPortrait one level below.
        /// </summary>
        public static GameObject PortraitPrefab { get; private set; }
        /// <summary>
        /// A pony's speech bubble (PonyPhrasesUISpawner).
        /// </summary>
        public static PonyPhrase PhrasePrefab { get; private set; }
        /// <summary>
        /// A player's phrase button of the talk window (PonyDialogWindowUI).
        /// </summary>
        public static PlayerPhraseButtonUI PhraseButtonPrefab { get; private set; }

        /// <summary>
        /// Builds every prefab (messages deferred, so nothing is woken: they are assets).
        /// </summary>
        public static void BuildPrefabs()
        {
            UnityHost.Deferred(() =>
            {
                IconPrefab = BuildIcon();
                TearPrefab = BuildTear();
                ShitPrefab = BuildShit();
                StarsPrefab = BuildStars();
                BodyPrefabs = new GameObject[4];
                for (int age = 0; age < BodyPrefabs.Length; age++)
                {
                    BodyPrefabs[age] = BuildBody(age);
                }
                PonyPrefab = BuildPony();
                EggPrefab = BuildEgg();
                CoinPrefab = BuildCoin();
                PortraitPrefab = BuildPortrait();
                PhrasePrefab = BuildPhrase();
                PhraseButtonPrefab = BuildPhraseButton();
            });
        }

        static Pony BuildPony()
        {
            var root = UnityHost.CreatePrefab("Pony");
            var pony = root.AddComponent<Pony>();
            pony.Bodies = BodyPrefabs;
            pony.ponyData = new PonyData();
            root.AddComponent<MoodConditionManager>().pony = pony;
            var icons = root.AddComponent<ProperyIconSpawner>();
            icons.Prefab = IconPrefab;
            icons.Size = 3;
            root.AddComponent<NotificationOfNeeds>().pony = pony;
            root.AddComponent<PonyRandomPhrases>();
            root.AddComponent<FoodReaction>();
            return pony;
        }

        /// <summary>
        /// One age's body, at the depths the code walks from the Pony: the body (tagged Pony, with
        /// its collider) one level below it, Head (DraggablePony) and Torso (CollidingBehaviour) two,
        /// Wings three (Torso/Wings), Mouth four (Head/Muzzle/Mouth).
        /// </summary>
        static GameObject BuildBody(int age)
        {
            var root = UnityHost.CreatePrefab("Body_" + age);
            root.tag = "Pony";
            root.transform.localScale = Vector3.one * (0.7f + 0.1f * age);
            var body = root.AddComponent<Body>();
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<SortingGroup>();
            var bodyCollider = root.AddComponent<BoxCollider2D>();
            bodyCollider.size = new Vector2(2f, 3f);
            var tears = root.AddComponent<ObjectPool>();
            tears.Prefab = TearPrefab;
            tears.Size = 6;
            root.AddComponent<BodyBreathAnim>();

            // Torso, with the wings and the cutie mark.
            var torso = Obj("Torso", root);
            body.Torso = torso.AddComponent<Rigidbody2D>();
            torso.AddComponent<BoxCollider2D>();
            var torsoRenderer = Renderer(torso, "Torso");
            torso.AddComponent<SoundSource>();
            var colliding = torso.AddComponent<CollidingBehaviour>();
            colliding.TakeDamage = true;
            colliding.FallClip = Clip("Fall", 0.5f);
            colliding.DamageClip = Clip("Damage", 0.5f);

            var wingsObject = Obj("Wings", torso, 0, 0.5f);
            var wingsRenderer = Renderer(wingsObject, "Wings");
            wingsObject.AddComponent<Animator>();
            var wings = wingsObject.AddComponent<Wings>();
            wings.Body = body;
            body.Wings = wingsObject.transform;
            body.CutieMark = Renderer(Obj("CutieMark", torso, -0.5f, 0), "CutieMark");

            // Head: dragged by it; the face, horn, hair, hat and glasses on it.
            var head = Obj("Head", root, 0.8f, 1.2f);
            var headBody = head.AddComponent<Rigidbody2D>();
            body.Head = head.AddComponent<HingeJoint2D>();
            body.Head.connectedBody = body.Torso;
            body.Head.useMotor = true;
            body.Head.limits = new JointAngleLimits2D { min = -15, max = 15 };
            var headRenderer = Renderer(head, "Head");
            head.AddComponent<CircleCollider2D>();
            head.AddComponent<DraggablePony>();
            head.GetComponent<TargetJoint2D>().enabled = false;
            wings.Head = headBody;

            var muzzle = Obj("Muzzle", head, 0.4f, -0.3f);
            var muzzleRenderer = Renderer(muzzle, "Muzzle");
            var mouth = BuildMouth(muzzle);
            var cheeks = new Transform[2];
            for (int i = 0; i < cheeks.Length; i++)
            {
                cheeks[i] = Renderer(Obj("Cheek_" + i, muzzle, i == 0 ? -0.3f : 0.3f, 0.1f), "Cheek").transform;
            }
            mouth.Cheeks = cheeks;

            var eyeIrises = new SpriteRenderer[2];
            body.eyes = BuildEyes(head, eyeIrises);

            body.Horn = Renderer(Obj("Horn", head, 0.2f, 0.8f), "Horn").transform;
            var hairBack = Renderer(Obj("HairBack", head, -0.4f, 0.4f), "HairBack");
            var hairFront = Renderer(Obj("HairFront", head, 0.2f, 0.6f), "HairFront");
            body.Hat = Renderer(Obj("Hat", head, 0, 0.9f), "Hat");
            body.Glasses = Renderer(Obj("Glasses", head, 0.3f, 0.1f), "Glasses");

            // Limbs: hinges with a "Sprite" child each (BodyBreathAnim finds it by name).
            var limbRenderers = new List<SpriteRenderer>();
            body.LeftHand = Limb("LeftHand", root, body.Torso, 0.6f, -0.8f, limbRenderers);
            body.RightHand = Limb("RightHand", root, body.Torso, 0.9f, -0.8f, limbRenderers);
            body.LeftLeg = Limb("LeftLeg", root, body.Torso, -0.6f, -0.8f, limbRenderers);
            body.RightLeg = Limb("RightLeg", root, body.Torso, -0.3f, -0.8f, limbRenderers);

            var shadowObject = Obj("Shadow", root, 0, -1.5f);
            Renderer(shadowObject, "Shadow");
            var shadow = shadowObject.AddComponent<Shadow>();
            shadow.attachedCollider = bodyCollider;
            shadow.UsePivotAsCenter = true;
            body.Shadow = shadowObject;

            var stink = Obj("Stink", root, 0, 1f).AddComponent<Stink>();
            stink.MinRate = 2;
            stink.MaxRate = 10;
            body.StinkObject = stink;

            var bubbles = Obj("Bubbles", root).AddComponent<BubbleContainer>();
            bubbles.BubbleSprites = new SpriteBundle { Sprites = Sprites("Bubble", 3) };
            for (int i = 0; i < 8; i++)
            {
                var bubble = Obj("Bubble_" + i, bubbles.gameObject, -0.8f + 0.2f * i, 0.2f * (i % 3));
                bubble.tag = "Bubble";
                Renderer(bubble, "Bubble");
                bubble.SetActive(false);
            }
            body.BubbleContainer = bubbles;

            body.ShitPrefab = ShitPrefab;

            var bodyRenderers = new List<SpriteRenderer> { torsoRenderer, headRenderer, muzzleRenderer, wingsRenderer };
            bodyRenderers.AddRange(limbRenderers);
            root.AddComponent<Assets.Scripts.Colorizables.ColorizableBodySpriteBundle>().SpriteRenderers = bodyRenderers.ToArray();
            root.AddComponent<Assets.Scripts.Colorizables.ColorizableEyesSpriteBundle>().SpriteRenderers = eyeIrises;
            root.AddComponent<Assets.Scripts.Colorizables.ColorizableHairSpriteBundle>().SpriteRenderers = new[] { hairBack, hairFront };
            return root;
        }

        static HingeJoint2D Limb(string name, GameObject body, Rigidbody2D torso, float x, float y, List<SpriteRenderer> renderers)
        {
            var limb = Obj(name, body, x, y);
            limb.AddComponent<Rigidbody2D>();
            var hinge = limb.AddComponent<HingeJoint2D>();
            hinge.connectedBody = torso;
            hinge.useMotor = true;
            hinge.useLimits = true;
            hinge.limits = new JointAngleLimits2D { min = -30, max = 30 };
            renderers.Add(Renderer(Obj("Sprite", limb, 0, -0.3f), name));
            return hinge;
        }

        static Mouth BuildMouth(GameObject muzzle)
        {
            var go = Obj("Mouth", muzzle, 0.1f, -0.1f);
            Renderer(go, "Mouth");
            go.AddComponent<SoundSource>();
            go.AddComponent<Animator>();
            var mouth = go.AddComponent<Mouth>();
            mouth.LaughMouthSpriteBundle = new SpriteBundle { Sprites = Sprites("MouthLaugh", 2) };
            mouth.SmileMouthSpriteBundle = new SpriteBundle { Sprites = Sprites("MouthSmile", 2) };
            mouth.NormalMouthSpriteBundle = new SpriteBundle { Sprites = Sprites("MouthNormal", 2) };
            mouth.SadMouthSpriteBundle = new SpriteBundle { Sprites = Sprites("MouthSad", 2) };
            // The vomit reads the third crying sprite.
            mouth.CryMouthSpriteBundle = new SpriteBundle { Sprites = Sprites("MouthCry", 3) };
            mouth.SleepMouthSpriteBundle = new SpriteBundle { Sprites = Sprites("MouthSleep", 2) };
            mouth.HrumMouthSpriteBundle = new SpriteBundle { Sprites = Sprites("MouthHrum", 2) };
            mouth.CrySoundBundle = new SoundBundle { Sounds = Clips("Cry", 2, 1.5f) };
            mouth.LaughSoundBundle = new SoundBundle { Sounds = Clips("Laugh", 2, 1.2f) };
            mouth.PoopSoundBundle = new SoundBundle { Sounds = Clips("Poop", 2, 0.8f) };
            mouth.VomitSoundBundle = new SoundBundle { Sounds = Clips("Vomit", 2, 1f) };
            mouth.DieClip = Clip("Die", 2f);
            mouth.StartSleepSound = Clip("StartSleep", 1f);
            mouth.SnoreClip = Clip("Snore", 2f);
            mouth.HrumClip = Clip("Hrum", 0.6f);
            return mouth;
        }

        /// <summary>
        /// The eyes (Eyes with its four lid sprites, in Eyes.State order) and two eye objects, each
        /// with an eyeball (the iris, coloured by the eyes bundle) and a lid. Gives the eye
        /// transforms, which Body.eyes holds.
        /// </summary>
        static Transform[] BuildEyes(GameObject head, SpriteRenderer[] irises)
        {
            var go = Obj("Eyes", head, 0.2f, 0.2f);
            go.AddComponent<Animator>();
            var eyes = go.AddComponent<Eyes>();
            eyes.eyeLidsBundle = new SpriteBundle { Sprites = Sprites("Eyelid", 4) };
            var eyeTransforms = new Transform[2];
            for (int i = 0; i < eyeTransforms.Length; i++)
            {
                var eye = Obj("Eye_" + i, go, i == 0 ? -0.2f : 0.2f, 0);
                Renderer(eye, "EyeWhite");
                var eyeball = Obj("Eyeball", eye);
                irises[i] = Renderer(eyeball, "Iris");
                eyes.Eyeballs[i] = eyeball.transform;
                eyes.Eyelids[i] = Renderer(Obj("Eyelid", eye), "Eyelid");
                eyeTransforms[i] = eye.transform;
            }
            return eyeTransforms;
        }

        static GameObject BuildIcon()
        {
            var root = UnityHost.CreatePrefab("PropertyChangedIcon");
            var icon = root.AddComponent<PropertyChangedIcon>();
            // The animated sprite: its Animator's clip ends with an event that IconDisabler takes.
            var sprite = Obj("Sprite", root);
            icon.SpriteRenderer = Renderer(sprite, "Icon");
            icon.HealthIcons = new[] { Sprite("HealthPlus"), Sprite("HealthMinus") };
            icon.RestIcons = new[] { Sprite("RestPlus"), Sprite("RestMinus") };
            icon.ToiletIcons = new[] { Sprite("ToiletPlus"), Sprite("ToiletMinus") };
            icon.SatietyIcons = new[] { Sprite("SatietyPlus"), Sprite("SatietyMinus") };
            icon.HygieneIcons = new[] { Sprite("HygienePlus"), Sprite("HygieneMinus") };
            icon.FunIcons = new[] { Sprite("FunPlus"), Sprite("FunMinus") };
            sprite.AddComponent<Animator>();
            sprite.AddComponent<IconDisabler>();
            return root;
        }

        static GameObject BuildTear()
        {
            var root = UnityHost.CreatePrefab("Tear");
            var tear = root.AddComponent<Tears>();
            tear.DropSprite = Sprite("Tear");
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<CircleCollider2D>().isTrigger = true;
            root.AddComponent<Animator>();
            root.AddComponent<SoundSource>().SoundClip = Clip("TearBreak", 0.3f);
            Renderer(Obj("Sprite", root), "Tear");
            return root;
        }

        static GameObject BuildShit()
        {
            var root = UnityHost.CreatePrefab("Shit");
            Renderer(root, "Shit");
            root.AddComponent<CircleCollider2D>();
            root.AddComponent<SoundSource>().SoundClip = Clip("ShitHit", 0.5f);
            root.AddComponent<Shit>();
            root.AddComponent<ToyDescription>();
            // Thrown like an item (DraggableItem brings its Rigidbody2D) and flushed in a toilet.
            var washing = root.AddComponent<WashingInToilet>();
            root.AddComponent<DraggableItem>().OnDragEndEvent.AddListener(washing.TryToWash);
            return root;
        }

        static GameObject BuildStars()
        {
            var root = UnityHost.CreatePrefab("StarsPS");
            root.AddComponent<BurstPS>().Count = 20;
            return root;
        }

        /// <summary>
        /// The egg: it falls from above, hatches on landing (its Animator, off until then, plays
        /// the hatch; its end is an animation event) and bursts the stars.
        /// </summary>
        static Egg BuildEgg()
        {
            var root = UnityHost.CreatePrefab("Egg");
            root.transform.position = new Vector3(0, 4f, 2.67f);
            Renderer(root, "Egg");
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<CircleCollider2D>().radius = 0.6f;
            root.AddComponent<Animator>().enabled = false;
            root.AddComponent<SoundSource>().SoundClip = Clip("EggCrack", 1.5f);
            var egg = root.AddComponent<Egg>();
            egg.StarPS = StarsPrefab;
            return egg;
        }

        static Coin BuildCoin()
        {
            var root = UnityHost.CreatePrefab("Coin");
            Renderer(root, "Coin");
            root.AddComponent<Animator>();
            root.AddComponent<SmoothMover>().SmoothTime = 0.6f;
            var coin = root.AddComponent<Coin>();
            coin.Value = 1;
            coin.TakeOffSpeed = 0.05f;
            coin.RotationNumber = 2;
            coin.EnableSoundSource = root.AddComponent<SoundSource>();
            coin.EnableSoundSource.SoundClip = Clip("Coin", 0.5f);
            return coin;
        }

        /// <summary>
        /// A portrait: the toggle and PonyPortrait one level below the root, a face per mood (in
        /// Mood order), the sleep and death faces, the images coloured like the pony, the
        /// location icon, the talk button (PonyPortrait.OpenDialog) and the edit button
        /// (PonyPortrait.OpenAppearanceEditor).
        /// </summary>
        static GameObject BuildPortrait()
        {
            var root = UnityHost.CreatePrefab("PonyPortrait");
            root.AddComponent<RectTransform>();
            var go = UI("Portrait", root);
            Image(go);
            go.AddComponent<Toggle>();
            var portrait = go.AddComponent<PonyPortrait>();
            var moods = System.Enum.GetNames(typeof(Mood));
            portrait.MoodFaces = new GameObject[moods.Length];
            for (int i = 0; i < moods.Length; i++)
            {
                portrait.MoodFaces[i] = UI("Face_" + moods[i], go);
                Image(portrait.MoodFaces[i]);
            }
            portrait.SleepFace = UI("Face_Sleep", go);
            Image(portrait.SleepFace);
            portrait.DeathFace = UI("Face_Death", go);
            Image(portrait.DeathFace);
            portrait.BodyImages = new[] { Image(UI("Body", go)) };
            portrait.EyesImages = new[] { Image(UI("Eyes", go)) };
            portrait.HairImages = new[] { Image(UI("Hair", go)) };
            portrait.LocationIcon = UI("LocationIcon", go, 40, 40);
            Image(portrait.LocationIcon);
            portrait.LocationIcon.SetActive(false);
            Button("TalkButton", go, "Talk", 0, -60).onClick.AddListener(portrait.OpenDialog);
            Button("AppearanceEditButton", go, "Edit", 0, -120).onClick.AddListener(portrait.OpenAppearanceEditor);
            return root;
        }

        static PonyPhrase BuildPhrase()
        {
            var root = UnityHost.CreatePrefab("PonyPhrase");
            root.AddComponent<RectTransform>();
            Label(root, "");
            return root.AddComponent<PonyPhrase>();
        }

        static PlayerPhraseButtonUI BuildPhraseButton()
        {
            var root = UnityHost.CreatePrefab("PhraseButton");
            root.AddComponent<RectTransform>();
            Image(root);
            root.AddComponent<Button>();
            Label(UI("Text", root), "");
            return root.AddComponent<PlayerPhraseButtonUI>();
        }
    }
}
