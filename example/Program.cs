using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Ponies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: lays out the game (Layouts), loads MainMenu and plays as a new player would:
    /// Play, then a new pony in PonyCreation (or the saved game), then game time in HomeScene,
    /// stepped fast, delivering what the engine would (the egg's landing, the end of its hatch
    /// animation) and printing each pony's needs, mood and state and the coins as they change;
    /// then it saves.
    /// Command line: --data &lt;folder&gt; (the save folder), --time-server &lt;url&gt; (the address
    /// NetworkDateTime asks), --minutes &lt;n&gt; (game minutes to play, 8 by default).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Seconds of game time per frame.
        /// </summary>
        public const float FrameTime = 0.1f;

        /// <summary>
        /// The time server NetworkDateTime asks: this machine unless --time-server says otherwise.
        /// </summary>
        public static string TimeServer = "http://127.0.0.1:8000/";

        public static int Main(string[] args)
        {
            string data = "data";
            float minutes = 8f;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data":
                        data = args[i + 1];
                        break;
                    case "--time-server":
                        TimeServer = args[i + 1];
                        break;
                    case "--minutes":
                        minutes = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    default:
                        System.Console.Error.WriteLine("Unknown option " + args[i] + " (options: --data <folder>, --time-server <url>, --minutes <n>)");
                        return 2;
                }
            }
            Assets.Scripts.DailyGift.NetworkDateTime.Address = TimeServer;
            UnityHost.PersistentDataPath = Path.GetFullPath(data);
            Directory.CreateDirectory(UnityHost.PersistentDataPath);
            System.Console.WriteLine("Data folder: " + UnityHost.PersistentDataPath);

            Layouts.RegisterAll();
            UnityHost.LoadScene(Layouts.MainMenuScene);
            Run(1f);

            System.Console.WriteLine("Main menu: Play");
            Click("PlayButton");
            RunUntil(() => SceneName != Layouts.MainMenuScene, 10f);

            if (SceneName == Layouts.PonyCreationScene)
            {
                CreatePony();
            }
            else
            {
                var ponies = DataSaveManager.Instance.GetData<Assets.Scripts.Save.Data.PPNGameData>().PoniesData.Ponies;
                System.Console.WriteLine("Continuing the saved game in " + SceneName + " (" + ponies.Count + " pony(ies), "
                    + DataSaveManager.Instance.GetData<Assets.Scripts.Save.Data.StableData>().CurrentCoinNumber + " coins)");
                foreach (var saved in ponies)
                {
                    System.Console.WriteLine("  " + saved.Name + ": " + saved.race + ", " + saved.age + ", body " + ColorText(saved.BodyColor)
                        + ", eyes " + ColorText(saved.EyesColor) + ", hair " + ColorText(saved.HairColor) + ", at x " + saved.Position.X.ToString("0.00"));
                }
            }

            System.Console.WriteLine("Playing " + minutes + " minutes of game time in " + SceneName);
            var watcher = new Watcher();
            int frames = (int)(minutes * 60f / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                UnityHost.Step(FrameTime);
                DeliverEggEvents();
                watcher.Print();
            }

            DataSaveManager.Instance.Save();
            System.Console.WriteLine("Saved the game in " + UnityHost.PersistentDataPath);
            if (UnityHost.Exceptions.Count > 0)
            {
                System.Console.WriteLine(UnityHost.Exceptions.Count + " exception(s) in the game's code (printed above)");
                return 1;
            }
            return 0;
        }

        public static string SceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        /// <summary>
        /// Runs seconds of game time, frame by frame.
        /// </summary>
        public static void Run(float seconds)
        {
            UnityHost.Step(FrameTime, Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)));
        }

        /// <summary>
        /// Runs frames until done (or seconds of game time have passed).
        /// </summary>
        public static bool RunUntil(System.Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime)
            {
                if (done())
                {
                    return true;
                }
                UnityHost.Step(FrameTime);
            }
            return done();
        }

        /// <summary>
        /// A player's click on the active button of that name (nothing when it is not interactable).
        /// </summary>
        public static void Click(string buttonName)
        {
            var go = GameObject.Find(buttonName);
            if (go == null)
            {
                throw new System.InvalidOperationException("No active button " + buttonName + " in " + SceneName);
            }
            go.GetComponent<Button>().OnPointerClick(null);
        }

        /// <summary>
        /// In PonyCreation: a unicorn, a pink body and blue hair, then OK; waits for HomeScene.
        /// </summary>
        static void CreatePony()
        {
            System.Console.WriteLine("New game: a new pony in PonyCreation");
            Run(0.5f);
            Click("RaceButton_Unicorn");
            System.Console.WriteLine("Race: Unicorn");
            Click("BodyColorButton");
            SetSlider("HueSlider", 0.9f);
            SetSlider("SaturationSlider", 0.4f);
            SetSlider("LightSlider", 1f);
            Click("HairColorButton");
            SetSlider("HueSlider", 0.6f);
            SetSlider("SaturationSlider", 0.8f);
            SetSlider("LightSlider", 0.9f);
            Run(0.5f);
            Click("ConfirmButton");
            var pony = Object.FindObjectOfType<Pony>();
            System.Console.WriteLine("Confirmed: " + pony.ponyData.race + ", body " + ColorText(pony.ponyData.BodyColor)
                + ", eyes " + ColorText(pony.ponyData.EyesColor) + ", hair " + ColorText(pony.ponyData.HairColor));
            if (!RunUntil(() => SceneName == Layouts.HomeSceneName, 10f))
            {
                throw new System.InvalidOperationException("Still in " + SceneName + " after confirming the pony");
            }
            System.Console.WriteLine("In HomeScene: the egg falls");
        }

        static void SetSlider(string name, float value)
        {
            GameObject.Find(name).GetComponent<Slider>().value = value;
        }

        static string ColorText(Color color)
        {
            return "#" + ChannelHex(color.r) + ChannelHex(color.g) + ChannelHex(color.b);
        }

        static string ChannelHex(float channel)
        {
            return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255).ToString("X2");
        }

        /// <summary>
        /// Seconds an egg falls before it lands, and its hatch animation lasts.
        /// </summary>
        public const float EggFallTime = 1f;
        public const float HatchTime = 2f;
        /// <summary>
        /// The height of an egg (and a pony) standing on the floor.
        /// </summary>
        public const float LandingY = -3.5f;

        static readonly Dictionary<Egg, float> eggLandedAt = new Dictionary<Egg, float>();
        static readonly Dictionary<Egg, float> eggSeenAt = new Dictionary<Egg, float>();

        /// <summary>
        /// What the engine does for an egg: it lands on the floor (a collision) after falling, and
        /// the hatch animation ends (an animation event).
        /// </summary>
        public static void DeliverEggEvents()
        {
            foreach (var egg in Object.FindObjectsOfType<Egg>())
            {
                if (!eggSeenAt.ContainsKey(egg))
                {
                    eggSeenAt[egg] = Time.time;
                }
                else if (!eggLandedAt.ContainsKey(egg) && Time.time - eggSeenAt[egg] >= EggFallTime)
                {
                    DeliverEggLanding(egg);
                    eggLandedAt[egg] = Time.time;
                    System.Console.WriteLine(Stamp + "The egg landed and hatches");
                }
                else if (eggLandedAt.ContainsKey(egg) && Time.time - eggLandedAt[egg] >= HatchTime)
                {
                    DeliverHatchEnd(egg);
                    eggLandedAt.Remove(egg);
                    System.Console.WriteLine(Stamp + "The pony hatched");
                }
            }
        }

        /// <summary>
        /// The egg's collision with the floor.
        /// </summary>
        public static void DeliverEggLanding(Egg egg)
        {
            // Where the fall ends: standing on the floor, at the height Pony.Start gives a pony.
            var position = egg.transform.position;
            position.y = LandingY;
            egg.transform.position = position;
            var floor = GameObject.Find("Floor").GetComponent<Collider2D>();
            UnityHost.Collide(egg.GetComponent<Collider2D>(), floor, "Enter", new Vector2(0, 6f));
        }

        /// <summary>
        /// The animation event at the end of the hatch animation.
        /// </summary>
        public static void DeliverHatchEnd(Egg egg)
        {
            UnityHost.AnimationEvent(egg.gameObject, "OnAnimationEnd");
        }

        static string Stamp
        {
            get
            {
                int seconds = (int)Time.time;
                return "[" + (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00") + "] ";
            }
        }

        /// <summary>
        /// Prints each pony's needs, mood and state, the coins and the ponies' phrases when they
        /// change.
        /// </summary>
        class Watcher
        {
            readonly Dictionary<Pony, string> ponies = new Dictionary<Pony, string>();
            readonly Dictionary<PonyPhrase, string> phrases = new Dictionary<PonyPhrase, string>();
            int coins = int.MinValue;

            public void Print()
            {
                if (PoniesManager.Instance != null)
                {
                    foreach (var pony in PoniesManager.Instance.Ponies)
                    {
                        string text = Describe(pony.ponyData);
                        string last;
                        if (!ponies.TryGetValue(pony, out last) || last != text)
                        {
                            ponies[pony] = text;
                            System.Console.WriteLine(Stamp + text);
                        }
                    }
                }
                if (MasterOfCoin.Instance != null && MasterOfCoin.Instance.Value.CurrentValue != coins)
                {
                    coins = MasterOfCoin.Instance.Value.CurrentValue;
                    System.Console.WriteLine(Stamp + "Coins: " + coins);
                }
                foreach (var phrase in Object.FindObjectsOfType<PonyPhrase>())
                {
                    string text = phrase.text.color.a >= 1f ? phrase.text.text : "";
                    string last;
                    phrases.TryGetValue(phrase, out last);
                    if (text != "" && text != last && phrase.target != null)
                    {
                        System.Console.WriteLine(Stamp + phrase.target.ponyData.Name + " says: " + text);
                    }
                    phrases[phrase] = text;
                }
            }

            static string Describe(PonyData data)
            {
                return data.Name + " (" + data.race + ", " + data.age + (data.InEgg ? ", in its egg" : "") + "): "
                    + "health " + data.Health.CurrentValue + ", rest " + data.Rest.CurrentValue
                    + ", toilet " + data.Toilet.CurrentValue + ", satiety " + data.Satiety.CurrentValue
                    + ", hygiene " + data.Hygiene.CurrentValue + ", fun " + data.Fun.CurrentValue
                    + " | mood " + data.mood + " | " + data.state;
            }
        }
    }
}
