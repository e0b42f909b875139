using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.DailyGift;
using Assets.Scripts.Items;
using Assets.Scripts.LocationChange;
using Assets.Scripts.MineWork;
using Assets.Scripts.Selectables;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ItemsWindows;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Coins, shop and inventory, daily bonus, mine: the store and inventory windows
    /// (PlayItemsWindow, FurnitureWindow) with the buttons that open them (OpenStore), the daily
    /// bonus calendar, and the mine scene (MineWork: its Pick and Ore) with the buttons between it
    /// and HomeScene.
    /// </summary>
    public static partial class Layouts
    {
        public const string MineWorkScene = "MineWork";

        /// <summary>
        /// The calendar's rewards, a day each.
        /// </summary>
        public static readonly int[] DailyRewards = { 10, 20, 30, 40, 50, 75, 100 };

        /// <summary>
        /// Seconds of one turn of the coin's spin clip.
        /// </summary>
        public const float CoinSpinTime = 0.5f;

        /// <summary>
        /// The mine scene, and the event the coin's looping spin clip sends at the end of each turn.
        /// </summary>
        static partial void RegisterShop()
        {
            UnityHost.RegisterScene(MineWorkScene, MineWork);
            UnityHost.Deferred(() =>
            {
                ClipEndEvent.Add(CoinPrefab.gameObject, CoinSpinTime, "OnRotationHappened").Looped = true;
            });
        }

        /// <summary>
        /// The food, toy and furniture stores, the play items' and the furniture inventories, the
        /// daily bonus calendar and the way to the mine.
        /// </summary>
        static partial void HomeSceneShop(GameObject canvas)
        {
            var playItems = ItemsWindowObject<PlayItemsWindow, ItemDescription>("PlayItemsWindow", canvas);
            var place = UI("PlaceButton", playItems.GetComponent<Lerper>().ShownObject, 0, -250);
            Image(place);
            Label(UI("Text", place), "Place");
            playItems.PlaceButton = place.AddComponent<PressableButton>();

            var furniture = ItemsWindowObject<FurnitureWindow, FurniturePiece>("FurnitureWindow", canvas);
            furniture.PlaceButton = Button("PlaceButton", furniture.GetComponent<Lerper>().ShownObject, "Place", 0, -250);

            var stores = UI("StoreButtons", canvas, 800, -480);
            var openStore = stores.AddComponent<OpenStore>();
            Button("FoodStoreButton", stores, "Food", -300, 0).onClick.AddListener(openStore.OpenFoodStore);
            Button("ToyStoreButton", stores, "Toys", -200, 0).onClick.AddListener(openStore.OpenToyStore);
            Button("FurnitureStoreButton", stores, "Furniture", -100, 0).onClick.AddListener(furniture.OpenAsStore);
            var inventory = Button("InventoryButton", stores, "Items", 0, 0);
            inventory.onClick.AddListener(playItems.SetAllType);
            inventory.onClick.AddListener(playItems.OpenAsInventory);
            Button("FurnitureInventoryButton", stores, "My furniture", 100, 0).onClick.AddListener(furniture.OpenAsInventory);

            var mine = Button("MineButton", canvas, "Mine", -800, -480);
            var proxy = mine.gameObject.AddComponent<LocationChangeProxy>();
            mine.onClick.AddListener(() => proxy.ChangeLocation(MineWorkScene));

            DailyBonus(canvas);
        }

        /// <summary>
        /// An items window (its Lerper shows the child "Window"): titles, the item's image and
        /// count, prev / next, the buy button showing the price and the close button.
        /// </summary>
        static W ItemsWindowObject<W, T>(string name, GameObject canvas) where W : ItemsWindow<T> where T : ItemDescription
        {
            var go = UI(name, canvas);
            var lerper = ShownByLerper(go, "Window");
            lerper.Duration = 0.3f;
            var window = go.AddComponent<W>();
            var shown = lerper.ShownObject;
            window.StoreTitle = Label(UI("StoreTitle", shown, 0, 300), "Store");
            window.InventoryTitle = Label(UI("InventoryTitle", shown, 0, 300), "Inventory");
            window.ObjectImage = Image(UI("ObjectImage", shown));
            window.CountText = Label(UI("CountText", shown, 100, -100), "0");
            window.PrevObjectButton = Button("PrevObjectButton", shown, "<", -300, 0);
            window.NextObjectButton = Button("NextObjectButton", shown, ">", 300, 0);
            // The buy button is its price label (the window reads it while still hidden).
            var buy = UI("BuyButton", shown, 0, -250);
            Label(buy, "");
            buy.AddComponent<TextFontSwitcher>();
            window.BuyButton = buy.AddComponent<Button>();
            Button("CloseButton", shown, "X", 400, 300).onClick.AddListener(lerper.Decrease);
            return window;
        }

        /// <summary>
        /// The daily bonus calendar: a cell per day (title, reward, today / tomorrow marks,
        /// checked / unchecked), today's reward and the button that pays it.
        /// </summary>
        static void DailyBonus(GameObject canvas)
        {
            var go = UI("DailyBonus", canvas);
            var lerper = ShownByLerper(go, "Calendar");
            var bonus = go.AddComponent<DailyBonusController>();
            bonus.Lerper = lerper;
            var calendar = lerper.ShownObject;
            bonus.Items = new DailyBonusItem[DailyRewards.Length];
            for (int i = 0; i < DailyRewards.Length; i++)
            {
                var cell = UI("Day_" + i, calendar, -600 + 200 * i, 0);
                var item = bonus.Items[i] = cell.AddComponent<DailyBonusItem>();
                item.RewardValue = DailyRewards[i];
                item.DayTitle = Label(UI("DayTitle", cell, 0, 80), "");
                item.RewardText = Label(UI("RewardText", cell), "");
                item.TodayText = Label(UI("TodayText", cell, 0, -60), "Today");
                item.TomorrowText = Label(UI("TomorrowText", cell, 0, -60), "Tomorrow");
                item.Checked = Image(UI("Checked", cell));
                item.Unchecked = Image(UI("Unchecked", cell));
                item.TodayText.gameObject.SetActive(false);
                item.TomorrowText.gameObject.SetActive(false);
                item.Checked.gameObject.SetActive(false);
                item.Unchecked.gameObject.SetActive(false);
            }
            bonus.TodayBonusText = Label(UI("TodayBonusText", calendar, 0, -200), "");
            bonus.GetRewardButton = Button("GetRewardButton", calendar, "Get", 0, -300);
        }

        /// <summary>
        /// The mine: the selection manager (what leaves with HomeScene unselects through it), the ore (its stages, hardness, coin source, particles and sound, the hardness
        /// bar), the pick (its types, swing, hit sound and the upgrade panel), the coins and the
        /// button back home.
        /// </summary>
        public static void MineWork()
        {
            MainCamera(0);
            new GameObject("SelectedManager").AddComponent<SelectedManager>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = UI("Canvas", (GameObject)null);
            CoinDisplayObject(canvas);
            var home = Button("HomeButton", canvas, "Home", -800, 480);
            var proxy = home.gameObject.AddComponent<LocationChangeProxy>();
            home.onClick.AddListener(() => proxy.ChangeLocation(HomeSceneName));

            var oreObject = Obj("Ore", (GameObject)null, 0, -1f);
            oreObject.AddComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
            oreObject.AddComponent<Lerper>().Duration = 0.5f;
            var ore = oreObject.AddComponent<Ore>();
            ore.Conditions = new GameObject[4];
            for (int i = 0; i < ore.Conditions.Length; i++)
            {
                ore.Conditions[i] = Obj("Condition_" + i, oreObject);
                Renderer(ore.Conditions[i], "Ore_" + i);
                ore.Conditions[i].SetActive(false);
            }
            ore.Hardness = new Property { StartValue = 100, MaxValue = 100 };
            ore.CoinSource = Obj("CoinSource", oreObject, 0, 1f).AddComponent<CoinSource>();
            ore.CoinSource.Value = 1;
            ore.StoneHitPS = Obj("StoneHitPS", oreObject).AddComponent<BurstPS>();
            ore.StoneDestroyPS = Obj("StoneDestroyPS", oreObject).AddComponent<BurstPS>();
            ore.DestroyStoneSoundSource = oreObject.AddComponent<SoundSource>();
            ore.DestroyStoneSoundSource.SoundClip = Clip("StoneDestroy", 0.8f);
            var bar = UI("HardnessBar", canvas, 0, 400);
            Image(bar);
            ore.Slider = bar.AddComponent<Slider>();
            ore.CurrentValueText = Label(UI("CurrentValueText", bar, -100, 0), "");
            ore.MaxValueText = Label(UI("MaxValueText", bar, 100, 0), "");

            var pickObject = Obj("Pick", (GameObject)null, 2.5f, 0);
            pickObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            var pick = pickObject.AddComponent<Pick>();
            pick.Lerper = pickObject.AddComponent<TimeScaleLerper>();
            pick.Lerper.Duration = 0.2f;
            pick.DecreaseTimeScale = 0.5f;
            pick.Ore = ore;
            pick.PickHitSoundSource = pickObject.AddComponent<SoundSource>();
            pick.PickHitSoundSource.SoundClip = Clip("PickHit", 0.3f);
            string[] names = { "Wooden", "Stone", "Iron", "Golden" };
            pick.PickTypes = new PickType[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                var typeObject = Obj("Pick_" + names[i], pickObject);
                Renderer(typeObject, "Pick_" + names[i]);
                var type = pick.PickTypes[i] = typeObject.AddComponent<PickType>();
                type.Name = names[i];
                type.Damage = 5 * (i + 1);
                type.Gold = i + 1;
                type.Price = i * 500;
                typeObject.SetActive(false);
            }
            pick.PickUI = UI("PickUI", canvas, 800, -400);
            pick.PickUIImage = Image(UI("PickImage", pick.PickUI));
            pick.PickUIPrice = Label(UI("PickPrice", pick.PickUI, 0, -80), "");
            pick.PickUIPriceFontSwitcher = pick.PickUIPrice.gameObject.AddComponent<TextFontSwitcher>();
            pick.PickUIUpgradeButton = Button("UpgradePickButton", pick.PickUI, "Buy", 0, -150);
        }
    }
}
