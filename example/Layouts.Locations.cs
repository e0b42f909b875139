using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Cameras;
using Assets.Scripts.InWorldUI;
using Assets.Scripts.Managers;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Selectables;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using Assets.Scripts.UI.OptionsButtons;
using Assets.Scripts.UI.Ponies;
using Ponies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Locations, options, tutorial, talk and cameras: the second location (Yard), the doors between
    /// the locations and the button that takes the player through, the options windows (MainMenu and
    /// HomeScene), the tutorial windows, the talk window's close button and the swipe camera.
    /// </summary>
    public static partial class Layouts
    {
        public const string YardScene = "Yard";

        /// <summary>
        /// The address the link button of the main menu opens.
        /// </summary>
        public const string LinkAddress = "https://example.com/more-games";

        static partial void RegisterLocations()
        {
            UnityHost.RegisterScene(YardScene, Yard);
        }

        /// <summary>
        /// The door to the Yard (a location changer, and a ChangeLocationAction that sends a pony
        /// there), the location button, the options, the tutorial and the talk window's close
        /// button.
        /// </summary>
        static partial void HomeSceneLocations(GameObject canvas)
        {
            Door("YardDoor", 12f, YardScene, true);
            LocationChangeUIObject(canvas);

            var pauser = new GameObject("GamePauser").AddComponent<GamePauser>();
            var window = OptionsWindow(canvas, pauser);
            var optionsLerper = window.transform.parent.GetComponent<Lerper>();
            LocalizedButton<ChangeLanguageButton>("LanguageButton", window, 150);
            LocalizedButton<ChangeSoundButton>("SoundButton", window, 50);
            LocalizedButton<ChangeMusicButton>("MusicButton", window, -50);
            var howToPlay = LocalizedButton<HowToPlayButton>("HowToPlayButton", window, -150);
            howToPlay.gameObject.AddComponent<TextFontSwitcher>();
            howToPlay.GetComponent<Button>().onClick.AddListener(optionsLerper.Decrease);

            Tutorial(canvas);

        }

        /// <summary>
        /// The main menu's options: language, sound, music, reset game (its click resets, then the
        /// button looks again whether a save is left) and the link.
        /// </summary>
        static void MainMenuOptions(GameObject canvas)
        {
            var window = OptionsWindow(canvas, null);
            LocalizedButton<ChangeLanguageButton>("LanguageButton", window, 150);
            LocalizedButton<ChangeSoundButton>("SoundButton", window, 50);
            LocalizedButton<ChangeMusicButton>("MusicButton", window, -50);
            var reset = LocalizedButton<ResetGameButton>("ResetGameButton", window, -150);
            reset.gameObject.AddComponent<TextFontSwitcher>();
            reset.GetComponent<Button>().onClick.AddListener(reset.ResetGame);
            reset.GetComponent<Button>().onClick.AddListener(reset.UpdateButton);
            var link = Button("LinkButton", canvas, "More games", 800, -480).gameObject.AddComponent<FollowLinkButton>();
            link.Link = LinkAddress;
        }

        /// <summary>
        /// Yard, the second location: the persistent managers (a saved game may start here), the
        /// floor, the spawn points, the door back home, the camera that swipes between three views
        /// (its panning takes no mouse input, CameraScenePosition restores it), the grab pointer and
        /// the ponies' UI (bubbles, talk window, portraits and needs, the appearance editor, the
        /// location button).
        /// </summary>
        public static void Yard()
        {
            LocationBase(-10f, -7f);
            Door("HomeDoor", -12f, HomeSceneName, false);

            var panning = PanningCamera();
            panning.MouseInputEnabled = false;
            var swipe = panning.gameObject.AddComponent<SwipeCamera>();
            swipe.HorizontalSpeed = 1000f;
            swipe.VerticalLimitPercent = 0.1f;
            swipe.Positions = new[] { new Vector3(-10f, 0, -10f), new Vector3(0, 0, -10f), new Vector3(10f, 0, -10f) };

            GrabPointerObject();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = UI("Canvas", (GameObject)null);
            LocationChangeUIObject(canvas);
            AppearanceEditor(canvas);

            PonyUI(canvas);
        }

        /// <summary>
        /// A door at x on the floor: selecting it shows the location button (on its side); a pony
        /// dropped on the path in front of it (a SelectablePonyInteractor) goes to the same scene.
        /// </summary>
        static void Door(string name, float x, string sceneName, bool buttonOnRightSide)
        {
            var door = Obj(name, (GameObject)null, x, -3f, 2.67f);
            Renderer(door, name);
            door.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 3f);
            var changer = door.AddComponent<SelectableLocationChanger>();
            changer.SceneName = sceneName;
            changer.ButtonOnRightSide = buttonOnRightSide;

            // The path in front of it, where a pony dropped takes its action.
            var path = Obj(name + "Path", (GameObject)null, x, -3.5f, 3f);
            Renderer(path, name + "Path");
            path.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
            var actionObject = Obj(name + "Action", path, 0, 0.4f);
            var action = actionObject.AddComponent<ChangeLocationAction>();
            action.LocationName = sceneName;
            action.ChangeLocationSoundSource = actionObject.AddComponent<SoundSource>();
            action.ChangeLocationSoundSource.SoundClip = Clip("ChangeLocation", 0.5f);
            path.GetComponent<BoxCollider2D>().isTrigger = true;
            PonyDropPlace(path, new ObjectAction[] { action });
        }

        static void LocationChangeUIObject(GameObject canvas)
        {
            var go = UI("LocationChangeUI", canvas);
            var ui = go.AddComponent<LocationChangeUI>();
            ui.LeftButton = Button("LocationLeftButton", go, "<", -850, 0);
            ui.RightButton = Button("LocationRightButton", go, ">", 850, 0);
        }

        /// <summary>
        /// The options window and the button that opens it (pausing the game through pauser, when
        /// given); gives the window the option buttons go in.
        /// </summary>
        static GameObject OptionsWindow(GameObject canvas, GamePauser pauser)
        {
            var go = UI("Options", canvas);
            var lerper = ShownByLerper(go, "OptionsWindow");
            // Saved hidden: its buttons wake when first shown, once the settings are loaded.
            lerper.ShownObject.SetActive(false);
            var open = Button("OptionsButton", canvas, "Options", -800, -480).onClick;
            var close = Button("CloseOptionsButton", lerper.ShownObject, "X", 300, 250).onClick;
            open.AddListener(lerper.Increase);
            close.AddListener(lerper.Decrease);
            if (pauser != null)
            {
                open.AddListener(pauser.Pause);
                close.AddListener(pauser.Resume);
            }
            return lerper.ShownObject;
        }

        /// <summary>
        /// An option button: the Button and its label on one object, as LocalizedTextButton reads
        /// them.
        /// </summary>
        static T LocalizedButton<T>(string name, GameObject parent, float y) where T : LocalizedTextButton
        {
            var go = UI(name, parent, 0, y);
            Label(go, "");
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The tutorial: a background image (shown while it runs), three windows with next and skip
        /// (the second one opens the first pony's needs) and the last window, whose skip ends it.
        /// </summary>
        static void Tutorial(GameObject canvas)
        {
            var go = UI("Tutorial", canvas);
            Image(go).enabled = false;
            var tutorial = go.AddComponent<TutorialController>();
            tutorial.TutorialWindows = new TutorialWindow[3];
            for (int i = 0; i < tutorial.TutorialWindows.Length; i++)
            {
                tutorial.TutorialWindows[i] = TutorialWindowObject(go, i.ToString(), true);
            }
            tutorial.TutorialWindows[1].RequirePonyHud = true;
            tutorial.LastTutorialWindow = TutorialWindowObject(go, "Last", false);
        }

        static TutorialWindow TutorialWindowObject(GameObject parent, string suffix, bool next)
        {
            var go = UI("TutorialWindow_" + suffix, parent);
            var window = go.AddComponent<TutorialWindow>();
            window.Lerper = ShownByLerper(go, "Window");
            Label(UI("Text", window.Lerper.ShownObject), "Tutorial " + suffix);
            if (next)
            {
                window.NextWindowButton = Button("TutorialNextButton_" + suffix, window.Lerper.ShownObject, "Next", 100, -200);
            }
            window.SkipButton = Button("TutorialSkipButton_" + suffix, window.Lerper.ShownObject, "Skip", -100, -200);
            return window;
        }
    }
}
