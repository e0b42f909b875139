using System.Collections.Generic;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.UI;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Cameras;
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Items;
using Assets.Scripts.LocationChange;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony;
using Assets.Scripts.Save.DataLoaderBundles;
using Assets.Scripts.Save.DataLoaders;
using Assets.Scripts.Selectables;
using Assets.Scripts.Shadows;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ponies;
using Ponies;
using Ponies.Appearance;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The scene builders (UnityHost runs them with messages deferred, as a scene load).
    /// </summary>
    public static partial class Layouts
    {
        /// <summary>
        /// MainMenu: the persistent DataSaveManager (its loaders and the scenes that load them),
        /// AudioManager and LocationChangeManager (its loading screen), the gliding camera and the
        /// Play button.
        /// </summary>
        public static void MainMenu()
        {
            // The settings load with the first scene; the game and stable data with HomeScene
            // (MainMenuPlayButton loads them for "HomeScene"; GamePonyCreator adds PonyCreation
            // and ResetGameButton removes it).
            var saveManager = new GameObject("DataSaveManager");
            var bundle = saveManager.AddComponent<PPNDataLoaderBundle>();
            bundle.PPNGameSettingsDataLoader = new PPNGameSettingsDataLoader { SceneNames = new List<string> { MainMenuScene } };
            bundle.PPNGameDataLoader = new PPNGameDataLoader { SceneNames = new List<string> { HomeSceneName, YardScene } };
            bundle.StableDataLoader = new StableDataLoader { SceneNames = new List<string> { HomeSceneName, YardScene } };
            saveManager.AddComponent<DataSaveManager>().DataLoaderBundle = bundle;

            var audio = new GameObject("AudioManager");
            var music = audio.AddComponent<AudioSource>();
            music.clip = Clip("Music", 120f);
            music.loop = true;
            audio.AddComponent<AudioManager>().MusicSource = music;

            // The loading screen is a child, so that it lives on with the persistent manager.
            var locationChange = new GameObject("LocationChangeManager");
            var loadingScreen = UI("LoadingScreen", locationChange);
            var loadingLerper = loadingScreen.AddComponent<Lerper>();
            loadingLerper.Duration = 0.5f;
            loadingLerper.ShownObject = UI("Background", loadingScreen);
            Image(loadingLerper.ShownObject);
            locationChange.AddComponent<LocationChangeManager>().LoadingScreenBackground = loadingLerper;

            var camera = MainCamera(-6f);
            camera.AddComponent<SmoothMover>().SmoothTime = 2f;
            camera.AddComponent<MainMenuCamera>().EndPosition = new Vector3(0, 0, -10);

            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = UI("Canvas", (GameObject)null);
            var play = Button("PlayButton", canvas, "Play", 0, -200);
            play.gameObject.AddComponent<MainMenuPlayButton>();
            play.gameObject.AddComponent<LocationChangeProxy>();
            MainMenuOptions(canvas);
        }

        /// <summary>
        /// HomeScene: the persistent managers (PoniesManager with the Pony prefab and the Egg,
        /// AppearanceManager, MasterOfCoin with its coin, Inventory, PlayItemsManager,
        /// FurnitureManager), the scene's managers, the camera (panning, zoom, saved position), the
        /// floor, the grab pointer and the UI (coins, phrases, talk window, portraits and needs,
        /// the buy-a-pony dialog).
        /// </summary>
        public static void HomeScene()
        {
            LocationBase(-2f, 2f);

            PanningCamera();

            GrabPointerObject();

            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = UI("Canvas", (GameObject)null);
            CoinDisplayObject(canvas);

            PonyUI(canvas);
            PonyCreatorDialog(canvas);
            HomeSceneLife(canvas);
            HomeSceneItems(canvas);
            HomeSceneShop(canvas);
            HomeSceneFurniture(canvas);
            HomeSceneLocations(canvas);
        }

        /// <summary>
        /// PonyCreation: the new pony to shape (an instance of the Pony prefab whose data is held
        /// in the scene), its controller, the colour changer and its picker, the race, colour and
        /// confirm buttons, and what the pony reads there (AppearanceManager, ShadowProperties, the
        /// camera, the floor).
        /// </summary>
        public static void PonyCreation()
        {
            AppearanceManagerObject();
            Floor();
            MainCamera(0);
            new GameObject("EventSystem").AddComponent<EventSystem>();

            var pony = Object.Instantiate(PonyPrefab);
            pony.name = "Pony";
            pony.ponyData = new PonyData { Name = "Pony", Location = PonyCreationScene };

            var canvas = UI("Canvas", (GameObject)null);
            var colorChanger = UI("ObjectColorChanger", canvas, 600, 0).AddComponent<ObjectColorChanger>();
            colorChanger.ColorPicker = ColorPicker(colorChanger.gameObject);

            var controller = new GameObject("PonyCreationController").AddComponent<PonyCreationController>();
            controller.Pony = pony;
            var races = System.Enum.GetNames(typeof(Race));
            for (int i = 0; i < races.Length; i++)
            {
                int race = i;
                Button("RaceButton_" + races[i], canvas, races[i], -600, 300 - 100 * i).onClick.AddListener(() => controller.SetRace(race));
            }
            Button("BodyColorButton", canvas, "Body", 400, 300).onClick.AddListener(controller.ChangeBodyColor);
            Button("EyesColorButton", canvas, "Eyes", 400, 200).onClick.AddListener(controller.ChangeEyesColor);
            Button("HairColorButton", canvas, "Hair", 400, 100).onClick.AddListener(controller.ChangeHairColor);
            controller.ConfirmButton = Button("ConfirmButton", canvas, "OK", 0, -400);
        }

        #region Scene parts

        /// <summary>
        /// What a scene with ponies shows of them: the speech bubbles, the talk window (with its
        /// close button) and the portraits with the needs panel.
        /// </summary>
        static void PonyUI(GameObject canvas)
        {
            var phrases = UI("PonyPhrases", canvas);
            UI("Phrases", phrases);
            phrases.AddComponent<PonyPhrasesUISpawner>().phrasePrefab = PhrasePrefab;

            var dialogObject = UI("PonyDialogWindow", canvas);
            var dialog = dialogObject.AddComponent<PonyDialogWindowUI>();
            dialog.Lerper = ShownByLerper(dialogObject, "Window");
            dialog.PhraseButtonPrefab = PhraseButtonPrefab;
            dialog.PhraseButtonsTransform = UI("PhraseButtons", dialog.Lerper.ShownObject).GetComponent<RectTransform>();
            dialog.PhraseButtonsOffsetY = 60f;
            Button("CloseDialogButton", dialog.Lerper.ShownObject, "X", 200, 200).onClick.AddListener(dialog.EndDialog);

            var hudObject = UI("PoniesHud", canvas, 0, 480);
            var hud = hudObject.AddComponent<PoniesHud>();
            hud.PonyPortraitPrefab = PortraitPrefab;
            var portraits = UI("Portraits", hudObject);
            portraits.AddComponent<ToggleGroup>();
            hud.PonyPortrainsTransform = portraits.transform;
            hud.PortraitsOffsetX = 120f;
            hud.PonyHud = PonyHudObject(hudObject);
        }

        /// <summary>
        /// The persistent managers of the locations (HomeScene and Yard: each scene holds them, and
        /// the copies of a later scene destroy themselves): PoniesManager with the Pony prefab and
        /// the Egg, AppearanceManager, MasterOfCoin with its coin, Inventory, PlayItemsManager,
        /// FurnitureManager.
        /// </summary>
        static void PersistentManagers()
        {
            var poniesManagerObject = new GameObject("PoniesManager");
            poniesManagerObject.AddComponent<ObjectSceneLimiter>().SceneNames = new[] { HomeSceneName, YardScene };
            var poniesManager = poniesManagerObject.AddComponent<PoniesManager>();
            poniesManager.PonyPrefab = PonyPrefab;
            poniesManager.Egg = EggPrefab;

            AppearanceManagerObject();

            var masterOfCoin = new GameObject("MasterOfCoin").AddComponent<MasterOfCoin>();
            masterOfCoin.Prefab = CoinPrefab.gameObject;
            masterOfCoin.Size = 10;
            masterOfCoin.Value = new Property { StartValue = 0, MaxValue = 1000000 };

            new GameObject("Inventory").AddComponent<Inventory>();
            new GameObject("PlayItemsManager").AddComponent<PlayItemsManager>().SceneNames = new[] { HomeSceneName, YardScene };
            new GameObject("FurnitureManager").AddComponent<FurnitureManager>().SceneNames = new[] { HomeSceneName, YardScene };
        }

        /// <summary>
        /// What every location holds: the persistent managers, the scene's state and selection
        /// managers, the floor and two spawn points at x0 and x1.
        /// </summary>
        static void LocationBase(float x0, float x1)
        {
            PersistentManagers();
            new GameObject("GameStateManager").AddComponent<GameStateManager>();
            new GameObject("SelectedManager").AddComponent<SelectedManager>();
            Floor();
            var spawningPlace = new GameObject("SpawningPlace").AddComponent<SpawningPlace>();
            spawningPlace.SpawnPoints = new[]
            {
                Obj("SpawnPoint_0", spawningPlace.gameObject, x0, -3.5f, 2.67f).transform,
                Obj("SpawnPoint_1", spawningPlace.gameObject, x1, -3.5f, 2.67f).transform,
            };
        }

        /// <summary>
        /// A location's main camera: panning within its borders, zoom and the saved position
        /// (applied first; CameraScenePosition then enables the movers).
        /// </summary>
        static SmoothPanningCamera PanningCamera()
        {
            var camera = MainCamera(0);
            camera.AddComponent<SmoothMover>().enabled = false;
            var panning = camera.AddComponent<SmoothPanningCamera>();
            panning.enabled = false;
            panning.LowerBorder = new Vector2(-10f, 0);
            panning.UpperBorder = new Vector2(10f, 0);
            camera.AddComponent<CameraZoomer>();
            camera.AddComponent<CameraScenePosition>();
            return panning;
        }

        static GameObject MainCamera(float x)
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(x, 0, -10f);
            camera.AddComponent<Camera>().orthographicSize = 5f;
            return camera;
        }

        /// <summary>
        /// The floor the ponies and the egg land on, with its walls; ShadowProperties spans it.
        /// </summary>
        static void Floor()
        {
            // In its room: a splash (vomit, water drop) reads the name of the parent of what it hits.
            var floor = Obj("Floor", new GameObject("Room"), 0, -5f, 2.67f);
            floor.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);
            Obj("WallLeft", floor, -30f, 5f).AddComponent<BoxCollider2D>().size = new Vector2(1f, 12f);
            Obj("WallRight", floor, 30f, 5f).AddComponent<BoxCollider2D>().size = new Vector2(1f, 12f);
            var shadows = floor.AddComponent<ShadowProperties>();
            shadows.MinY = -4.5f;
            shadows.MaxY = 2f;
        }

        /// <summary>
        /// The catalogue of hairstyles, glasses, cutie marks and hats (pony data holds indices into
        /// it), kept in HomeScene and PonyCreation.
        /// </summary>
        static void AppearanceManagerObject()
        {
            var appearance = new GameObject("AppearanceManager").AddComponent<AppearanceManager>();
            appearance.SceneNames = new[] { HomeSceneName, YardScene, PonyCreationScene };
            appearance.Hairstyles = new List<Hairstyle>();
            appearance.Glasses = new List<Glasses>();
            appearance.CutieMarks = new List<CutieMark>();
            appearance.Hats = new List<Hat>();
            for (int i = 0; i < 3; i++)
            {
                appearance.Hairstyles.Add(new Hairstyle { Price = 50 * i, HairStyleSprites = new[] { Sprite("HairBack_" + i), Sprite("HairFront_" + i) } });
                appearance.Glasses.Add(new Glasses { Price = 100 + 50 * i, GlassSprite = Sprite("Glasses_" + i) });
                appearance.CutieMarks.Add(new CutieMark { Price = 100 + 50 * i, MarkSprite = Sprite("CutieMark_" + i) });
                appearance.Hats.Add(new Hat { Price = 100 + 50 * i, HatSprite = Sprite("Hat_" + i) });
            }
        }

        static void GrabPointerObject()
        {
            var go = new GameObject("GrabPointer");
            go.AddComponent<SoundSource>();
            var pointer = go.AddComponent<GrabPointer>();
            pointer.Body = Renderer(Obj("Body", go), "GrabPointer");
            pointer.Line = Renderer(Obj("Line", go), "GrabLine");
            pointer.StarsPS = Obj("Stars", go).AddComponent<ParticleSystem>();
            pointer.BeginDragClip = Clip("BeginDrag", 0.3f);
            pointer.EndDragClip = Clip("EndDrag", 0.4f);
        }

        /// <summary>
        /// The coin total and its +n / -n label, which its Lerper shows and hides again.
        /// </summary>
        static void CoinDisplayObject(GameObject canvas)
        {
            var go = UI("CoinDisplay", canvas, 800, 480);
            var display = go.AddComponent<CoinDisplay>();
            display.Text = Label(go, "0");
            var lerperObject = UI("ValueChangedLerper", go);
            display.ValueChangedLerper = lerperObject.AddComponent<Lerper>();
            display.ValueChangedLerper.Duration = 0.6f;
            display.ValueChangedLerper.ShownObject = UI("ValueChangedLabel", go, 0, -40);
            display.ValueChangedLabel = Label(display.ValueChangedLerper.ShownObject, "");
            display.ValueChangedLerper.IncreasingEndEvent.AddListener(display.ValueChangedLerper.Decrease);
        }

        /// <summary>
        /// A Lerper on go that shows (and hides) a child window of that name.
        /// </summary>
        static Lerper ShownByLerper(GameObject go, string windowName)
        {
            var lerper = go.AddComponent<Lerper>();
            lerper.ShownObject = UI(windowName, go);
            Image(lerper.ShownObject);
            return lerper;
        }

        /// <summary>
        /// The needs panel of the selected portrait, shown by its Lerper.
        /// </summary>
        static PonyHud PonyHudObject(GameObject parent)
        {
            var go = UI("PonyHud", parent, 0, -120);
            var lerper = ShownByLerper(go, "Panel");
            var hud = go.AddComponent<PonyHud>();
            var panel = lerper.ShownObject;
            hud.HealthText = Label(UI("HealthText", panel, -250, 0), "");
            hud.SatietyText = Label(UI("SatietyText", panel, -150, 0), "");
            hud.SleepText = Label(UI("SleepText", panel, -50, 0), "");
            hud.ToiletText = Label(UI("ToiletText", panel, 50, 0), "");
            hud.HygieneText = Label(UI("HygieneText", panel, 150, 0), "");
            hud.FunText = Label(UI("FunText", panel, 250, 0), "");
            return hud;
        }

        /// <summary>
        /// The buy-another-pony dialog: the button that opens it, the price and the Yes / No buttons
        /// (GamePonyCreator wires Yes itself).
        /// </summary>
        static void PonyCreatorDialog(GameObject canvas)
        {
            var go = UI("PonyCreatorDialog", canvas);
            var lerper = ShownByLerper(go, "Window");
            var creator = go.AddComponent<GamePonyCreator>();
            creator.Lerper = lerper;
            var window = lerper.ShownObject;
            creator.PriceText = Label(UI("PriceText", window, 0, 50), "");
            creator.PriceText.gameObject.AddComponent<TextFontSwitcher>();
            creator.YesButton = Button("YesButton", window, "Yes", -100, -100);
            creator.YesButton.gameObject.AddComponent<TextFontSwitcher>();
            Button("NoButton", window, "No", 100, -100).onClick.AddListener(lerper.Decrease);
            // The button is the creator's child: at the pony limit GamePonyCreator hides both.
            Button("NewPonyButton", go, "+", -800, 480).onClick.AddListener(lerper.Increase);
        }

        /// <summary>
        /// The hue, saturation and value sliders, each wired to the picker as in the editor.
        /// </summary>
        static HSLColorPicker ColorPicker(GameObject parent)
        {
            var go = UI("ColorPicker", parent);
            var picker = go.AddComponent<HSLColorPicker>();
            picker.OnColorChange = new UnityEngine.Events.UnityEvent();
            picker.HueSlider = Slider("HueSlider", go, 100, out var hueHand);
            picker.HueSliderHand = hueHand;
            picker.SaturationSlider = Slider("SaturationSlider", go, 0, out var saturationHand);
            picker.SaturationSliderHand = saturationHand;
            picker.LightSlider = Slider("LightSlider", go, -100, out var lightHand);
            picker.LightSliderHand = lightHand;
            picker.LightSliderBackground = picker.LightSlider.GetComponent<Image>();
            picker.HueSlider.onValueChanged.AddListener(value => picker.ChangeHueSliderColor());
            picker.SaturationSlider.onValueChanged.AddListener(value => picker.ChangeSaturationSliderColor());
            picker.LightSlider.onValueChanged.AddListener(value => picker.ChangeLightSliderColor());
            return picker;
        }

        static Slider Slider(string name, GameObject parent, float y, out Image hand)
        {
            var go = UI(name, parent, 0, y);
            Image(go);
            var slider = go.AddComponent<Slider>();
            hand = Image(UI("Handle", go));
            return slider;
        }

        #endregion
    }
}
