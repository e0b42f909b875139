using System.Collections.Generic;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Items;
using Assets.Scripts.Managers;
using Assets.Scripts.Movables;
using Assets.Scripts.Patterns;
using Assets.Scripts.Pony.Appearance;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Rooms;
using Assets.Scripts.Selectables;
using Assets.Scripts.StateChanged;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using States = Assets.Scripts.Managers.GameStateManager.States;

namespace Host
{
    /// <summary>
    /// Furniture, rooms and looks: the furniture prefabs (Resources "Prefabs/Items/Furniture": Sofa,
    /// Table, Window), the room prefabs (back wall with its window variants and slots, floor,
    /// ceiling, side wall), and in HomeScene the game states (mode buttons, time freezer, the
    /// background that clears the selection), three start rooms with the room builder, the start
    /// furniture, the move tool, the colour and pattern tool and the appearance editor.
    /// </summary>
    public static partial class Layouts
    {
        /// <summary>
        /// The furniture prefabs by name, as FurnitureManager finds them.
        /// </summary>
        public static readonly Dictionary<string, FurniturePiece> FurniturePrefabs = new Dictionary<string, FurniturePiece>();
        public static GameObject CollisionBadAreaPrefab { get; private set; }
        public static BackWall BackWallPrefab { get; private set; }
        public static GameObject RoomFloorPrefab { get; private set; }
        public static GameObject RoomCeilingPrefab { get; private set; }
        public static GameObject SideWallPrefab { get; private set; }

        /// <summary>
        /// The patterns of walls, floors and ceilings (index 0 is every room's first).
        /// </summary>
        public static readonly int[] PatternPrices = { 0, 100, 150, 200 };
        public const int WallColorPrice = 30;
        public const int HairColorPrice = 50;
        public const int RoomPrice = 500;
        public const int MaxRoomsPerSide = 3;
        /// <summary>
        /// Window slots' x, from the back wall's centre (the back wall is Rooms.BackWallWidth wide).
        /// </summary>
        public const float WindowSlotX = 10f;
        public const float WindowY = 1f;
        public const float FurnitureY = -3.5f;

        static Sprite[] patternSprites;

        static partial void RegisterFurniture()
        {
            FurniturePrefabs.Clear();
            patternSprites = Sprites("Pattern", PatternPrices.Length);
            UnityHost.Deferred(() =>
            {
                CollisionBadAreaPrefab = UnityHost.CreatePrefab("CollisionBadArea");
                Renderer(CollisionBadAreaPrefab, "RedArea").color = Color.red;
                CollisionBadAreaPrefab.SetActive(false);

                var sofa = FurniturePrefab("Sofa", 300, FurnitureManager.FurniturePlaces.Floor, 3f, 2f, 1, true);
                var seats = Obj("Seats", sofa.gameObject, 0, 0.5f);
                Renderer(seats, "Seats");
                seats.AddComponent<BoxCollider2D>().size = new Vector2(3f, 2f);
                var seat = Obj("Seat_0", seats, 0, 0.4f);
                var sit = seat.AddComponent<SitAction>();
                seat.SetActive(false);
                var interactor = seats.AddComponent<SelectablePonyInteractor>();
                interactor.Actions = new ObjectAction[] { sit };
                interactor.DisableColliderOnSelect = false;
                interactor.enabled = false;
                ScriptEnabler(seats, interactor, States.DragPony);

                FurniturePrefab("Table", 200, FurnitureManager.FurniturePlaces.Floor, 2f, 1.5f, 1, false);
                var window = FurniturePrefab("Window", 250, FurnitureManager.FurniturePlaces.Wall, 3f, 3f, (int)WindowSlotX, false);
                window.gameObject.layer = LayerMask.NameToLayer("Window");
                window.GetComponentInChildren<MovableObject>().gameObject.layer = window.gameObject.layer;

                BackWallPrefab = BuildBackWall();
                RoomFloorPrefab = RoomElementPrefab<Assets.Scripts.Rooms.Floor>("RoomFloor", 0, -4.6f, 30f, 1f);
                RoomCeilingPrefab = RoomElementPrefab<Ceiling>("RoomCeiling", 0, 4.6f, 30f, 1f);
                SideWallPrefab = SideWall("SideWall", true);
            });
            foreach (var pair in FurniturePrefabs)
            {
                UnityHost.RegisterResource("Prefabs/Items/Furniture/" + pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// A furniture piece: FurniturePiece on the root; "Body" (its sprite, flipped by the x
        /// scale) with the SelectableObjectEvent that opens and cancels its move session (enabled in
        /// MoveEdit); "SpaceVolume" with the MovableObject and its trigger box.
        /// </summary>
        static FurniturePiece FurniturePrefab(string name, int price, FurnitureManager.FurniturePlaces place,
            float width, float height, int distance, bool flippable)
        {
            var root = UnityHost.CreatePrefab(name);
            var piece = root.AddComponent<FurniturePiece>();
            piece.Price = price;
            piece.Place = place;
            var body = Obj("Body", root);
            Renderer(body, name);
            body.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            var volume = Obj("SpaceVolume", root);
            volume.tag = "SpaceVolume";
            var box = volume.AddComponent<BoxCollider>();
            box.size = new Vector3(width, height, 20f);
            box.isTrigger = true;
            var movable = volume.AddComponent<MovableObject>();
            movable.Flippable = flippable;
            movable.MovementDistance = distance;
            movable.MovementDirection = ObjectMover.MovementDirections.Horizontal;
            var selectable = body.AddComponent<SelectableObjectEvent>();
            selectable.enabled = false;
            selectable.OnSelectEvent.AddListener(movable.BeginMovement);
            selectable.OnUnselectEvent.AddListener(() => movable.EndMovement(true));
            ScriptEnabler(root, selectable, States.MoveEdit);
            FurniturePrefabs[name] = piece;
            return piece;
        }

        /// <summary>
        /// The text's font and the one that marks a price the coins do not reach.
        /// </summary>
        static void FontSwitcher(Component text)
        {
            var label = text.GetComponent<Text>();
            if (label != null)
            {
                label.font = new Font("Normal");
            }
            text.gameObject.AddComponent<TextFontSwitcher>().NotEnoughFont = new Font("NotEnough");
        }

        static void ScriptEnabler(GameObject go, MonoBehaviour script, params States[] states)
        {
            var enabler = go.AddComponent<StateChangedScriptEnabler>();
            enabler.Script = script;
            enabler.TriggerStates = states;
        }

        static StateChangedObjectEnabler ObjectEnabler(GameObject go, GameObject shown, params States[] states)
        {
            var enabler = go.AddComponent<StateChangedObjectEnabler>();
            enabler.StateOnObject = shown;
            enabler.TriggerStates = states;
            shown.SetActive(false);
            return enabler;
        }

        /// <summary>
        /// A room element selected in ColorEdit to open its colour and pattern session (it stays
        /// selected until the session's apply or deny clears it).
        /// </summary>
        static void ColorSelectable(GameObject go, ColorizableObject colorizable, float width, float height)
        {
            go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            var selectable = go.AddComponent<SelectableObjectEvent>();
            selectable.UnselectAllowed = false;
            selectable.enabled = false;
            selectable.OnSelectEvent.AddListener(colorizable.BeginColorChange);
            ScriptEnabler(go, selectable, States.ColorEdit);
        }

        static GameObject RoomElementPrefab<T>(string name, float x, float y, float width, float height) where T : RoomElement
        {
            var root = UnityHost.CreatePrefab(name);
            root.transform.localPosition = new Vector3(x, y, 6f);
            Renderer(root, name).sprite = patternSprites[0];
            ColorSelectable(root, root.AddComponent<T>(), width, height);
            return root;
        }

        /// <summary>
        /// A side wall: "Body/Back" takes the colour of the room on its right, "Body/Front" of the
        /// room on its left.
        /// </summary>
        static GameObject SideWall(string name, bool prefab)
        {
            var root = prefab ? UnityHost.CreatePrefab(name) : new GameObject(name);
            var body = Obj("Body", root);
            Renderer(Obj("Back", body, 0.3f), "SideBack");
            Renderer(Obj("Front", body, -0.3f), "SideFront");
            return root;
        }

        /// <summary>
        /// The back wall: "Meshes" holds a SpriteMeshRenderer per window variant, named by the open
        /// left, centre and right windows ("000" .. "111", only "000" shown), and "Slots" the three
        /// window slots.
        /// </summary>
        static BackWall BuildBackWall()
        {
            var root = UnityHost.CreatePrefab("RoomBackWall");
            root.transform.localPosition = new Vector3(0, 0, 7f);
            root.AddComponent<SpriteRenderer>();
            var wall = root.AddComponent<BackWall>();
            wall.MoveCameraToObject = true;
            ColorSelectable(root, wall, 30f, 8f);
            var meshes = Obj("Meshes", root);
            for (int i = 0; i < 8; i++)
            {
                string variant = ((i >> 2) & 1) + "" + ((i >> 1) & 1) + (i & 1);
                var mesh = Obj(variant, meshes);
                for (int piece = 0; piece < 3; piece++)
                {
                    Renderer(Obj("Piece_" + piece, mesh, -10f + 10f * piece), "WallPiece");
                }
                mesh.AddComponent<SpriteMeshRenderer>().Sprite = patternSprites[0];
                mesh.SetActive(false);
            }
            var slots = Obj("Slots", root);
            var positions = new[] { WindowSlot.WindowPositions.Left, WindowSlot.WindowPositions.Center, WindowSlot.WindowPositions.Right };
            for (int i = 0; i < positions.Length; i++)
            {
                var slot = Obj("Slot" + positions[i], slots, WindowSlotX * (i - 1), WindowY);
                var box = slot.AddComponent<BoxCollider>();
                box.size = new Vector3(3f, 3f, 20f);
                box.isTrigger = true;
                var windowSlot = slot.AddComponent<WindowSlot>();
                windowSlot.BackWall = wall;
                windowSlot.WindowPosition = positions[i];
            }
            return wall;
        }

        static partial void HomeSceneFurniture(GameObject canvas)
        {
            var selected = Object.FindObjectOfType<SelectedManager>();
            var states = Object.FindObjectOfType<GameStateManager>();

            // Time stands still while the home is edited.
            new GameObject("TimeFreezer").AddComponent<StateChangedTimeFreezer>().TriggerStates = new[]
            {
                States.MoveEdit, States.MoveEditExact, States.ColorEdit, States.ColorEditExact, States.PonyAppereanceEdit
            };
            var background = Obj("SelectionBackground", (GameObject)null, 0, 0, 50f);
            background.AddComponent<BoxCollider2D>().size = new Vector2(1000f, 1000f);
            background.AddComponent<SelectedCleaner>();

            var modes = UI("EditModes", canvas, -800, -480);
            var modeButtons = UI("ModeButtons", modes);
            ObjectEnabler(modes, modeButtons, States.Play);
            Button("MoveModeButton", modeButtons, "Move", 0, 0).onClick.AddListener(states.SetMoveEditState);
            Button("ColorModeButton", modeButtons, "Colour", 120, 0).onClick.AddListener(states.SetColorEditState);
            var doneHolder = UI("DoneHolder", canvas, -800, -480);
            var done = Button("DoneButton", doneHolder, "Done").gameObject;
            ObjectEnabler(doneHolder, done, States.MoveEdit, States.ColorEdit);
            done.GetComponent<Button>().onClick.AddListener(states.SetPlayState);

            var rooms = HomeRooms(canvas, selected);
            MoveTool(canvas, rooms);
            ColorTool(canvas, selected);
            AppearanceEditor(canvas);

            // The start furniture, children of the scene's FurnitureManager (it records them in a
            // new game and rebuilds the saved ones at load).
            var manager = Object.FindObjectOfType<FurnitureManager>().transform;
            StartPiece("Sofa", manager, 2f, FurnitureY, 3f);
            StartPiece("Table", manager, 6f, FurnitureY, 3f);
            StartPiece("Window", manager, WindowSlotX, WindowY, 5f);
        }

        static void StartPiece(string name, Transform manager, float x, float y, float z)
        {
            var piece = Object.Instantiate(FurniturePrefabs[name], manager);
            piece.name = name;
            piece.transform.localPosition = new Vector3(x, y, z);
        }

        /// <summary>
        /// Rooms (made first, so its Start sets the saved patterns before the elements apply
        /// theirs), one start room on each side of the central one, the closed end walls with the
        /// build buttons shown in MoveEdit (and the move tool's borders), and the room builder's
        /// question.
        /// </summary>
        static Rooms HomeRooms(GameObject canvas, SelectedManager selected)
        {
            var rooms = new GameObject("Rooms").AddComponent<Rooms>();
            rooms.BackWallPrefab = BackWallPrefab;
            rooms.FloorPrefab = RoomFloorPrefab;
            rooms.CeilingPrefab = RoomCeilingPrefab;
            rooms.SideWallPrefab = SideWallPrefab;
            rooms.MaxRoomsNumberLeft = MaxRoomsPerSide;
            rooms.MaxRoomsNumberRight = MaxRoomsPerSide;

            var builderObject = UI("RoomsBuilder", canvas);
            var builder = builderObject.AddComponent<RoomsBuilder>();
            builder.Rooms = rooms;
            builder.BuildPrice = RoomPrice;
            builder.QuestionLerper = ShownByLerper(builderObject, "Question");
            var question = builder.QuestionLerper.ShownObject;
            builder.BuildPriceText = Label(UI("BuildPriceText", question, 0, 50), "");
            FontSwitcher(builder.BuildPriceText);
            builder.YesButton = Button("BuildYesButton", question, "Yes", -100, -100);
            FontSwitcher(builder.YesButton);
            Button("BuildNoButton", question, "No", 100, -100).onClick.AddListener(() => selected.ClearSelected(true));

            float width = rooms.BackWallWidth;
            rooms.ClosedLeftWall = ClosedWall("ClosedLeftWall", rooms, -1.5f * width, 0.5f, builder, false);
            rooms.ClosedRightWall = ClosedWall("ClosedRightWall", rooms, 1.5f * width, -0.5f, builder, true);
            var sides = new[] { rooms.ClosedLeftWall, SideWallAt(rooms, -width / 2), SideWallAt(rooms, width / 2), rooms.ClosedRightWall };
            var start = new Rooms.Room[3];
            for (int i = 0; i < 3; i++)
            {
                float x = width * (i - 1);
                var wall = Object.Instantiate(BackWallPrefab, rooms.transform);
                wall.name = "RoomBackWall_" + i;
                SetX(wall.gameObject, x);
                wall.LeftWall = sides[i];
                wall.RightWall = sides[i + 1];
                var floor = Object.Instantiate(RoomFloorPrefab, rooms.transform);
                SetX(floor, x);
                var ceiling = Object.Instantiate(RoomCeilingPrefab, rooms.transform);
                SetX(ceiling, x);
                start[i] = new Rooms.Room
                {
                    BackWall = wall,
                    Floor = floor.GetComponent<Assets.Scripts.Rooms.Floor>(),
                    Ceiling = ceiling.GetComponent<Ceiling>()
                };
            }
            rooms.StartLeftRooms = new List<Rooms.Room> { start[0] };
            rooms.StartCentralRoom = start[1];
            rooms.StartRightRooms = new List<Rooms.Room> { start[2] };
            return rooms;
        }

        static void SetX(GameObject go, float x)
        {
            var position = go.transform.localPosition;
            position.x = x;
            go.transform.localPosition = position;
        }

        static GameObject SideWallAt(Rooms rooms, float x)
        {
            var side = Object.Instantiate(SideWallPrefab, rooms.transform);
            side.name = "SideWall";
            SetX(side, x);
            return side;
        }

        /// <summary>
        /// A closed end wall: its faces, the move tool's border just inside it and the build button
        /// (selected to ask, unselected to close the question), shown in MoveEdit.
        /// </summary>
        static GameObject ClosedWall(string name, Rooms rooms, float x, float inside, RoomsBuilder builder, bool right)
        {
            var wall = SideWall(name, false);
            wall.transform.SetParent(rooms.transform, false);
            SetX(wall, x);
            Obj("Border", wall, inside);
            var button = Obj(right ? "BuildRightButton" : "BuildLeftButton", wall, inside * 4f, 0);
            Renderer(button, "BuildRoom");
            button.AddComponent<BoxCollider2D>();
            var selectable = button.AddComponent<SelectableObjectEvent>();
            selectable.OnSelectEvent.AddListener(() => builder.BeginBuilding(right));
            selectable.OnUnselectEvent.AddListener(builder.QuestionLerper.Decrease);
            ObjectEnabler(wall, button, States.MoveEdit);
            return wall;
        }

        /// <summary>
        /// The move tool: ObjectMover with its borders (inside the closed end walls, which move as
        /// rooms are built), the red area prefab, the left, right and flip buttons in the world,
        /// and the Apply, Cancel and To-inventory buttons shown in MoveEditExact.
        /// </summary>
        static void MoveTool(GameObject canvas, Rooms rooms)
        {
            var mover = new GameObject("ObjectMover").AddComponent<ObjectMover>();
            mover.LeftBorder = rooms.ClosedLeftWall.transform.Find("Border");
            mover.RightBorder = rooms.ClosedRightWall.transform.Find("Border");
            mover.CollisionBadArea = CollisionBadAreaPrefab;
            mover.LeftButton = MoverButton("MoveLeftButton", mover.gameObject);
            mover.RightButton = MoverButton("MoveRightButton", mover.gameObject);
            mover.FlipButton = MoverButton("FlipButton", mover.gameObject);

            var holder = UI("MoveTool", canvas, 0, -400);
            var panel = UI("Panel", holder);
            ObjectEnabler(holder, panel, States.MoveEditExact);
            mover.ApplyButton = Button("MoveApplyButton", panel, "Apply", -150, 0);
            mover.ApplyButton.onClick.AddListener(() => mover.EndMovement(false));
            Button("MoveCancelButton", panel, "Cancel", 0, 0).onClick.AddListener(() => mover.EndMovement(true));
            mover.ToInventoryButton = Button("MoveToInventoryButton", panel, "To inventory", 150, 0);
        }

        static InWorldButton MoverButton(string name, GameObject parent)
        {
            var go = Obj(name, parent);
            Renderer(go, name);
            go.AddComponent<BoxCollider2D>();
            var button = go.AddComponent<InWorldButton>();
            button.PressedSprite = Sprite(name + "Pressed");
            go.SetActive(false);
            return button;
        }

        /// <summary>
        /// The colour tool (ColorEditExact): ObjectColorChanger with its picker, PatternChanger
        /// (patterns, prices, colour fee, revert, total) and the Apply and Deny buttons, which end
        /// the session and clear the selection.
        /// </summary>
        static void ColorTool(GameObject canvas, SelectedManager selected)
        {
            var holder = UI("ColorTool", canvas, 600, 0);
            var panel = UI("Panel", holder);
            ObjectEnabler(holder, panel, States.ColorEditExact);
            var changer = holder.AddComponent<ObjectColorChanger>();
            changer.ColorPicker = ColorPicker(panel);

            var patterns = holder.AddComponent<PatternChanger>();
            patterns.Patterns = new List<Pattern>();
            for (int i = 0; i < PatternPrices.Length; i++)
            {
                patterns.Patterns.Add(new Pattern { Price = PatternPrices[i], Sprite = patternSprites[i] });
            }
            patterns.UI = UI("Patterns", panel, 0, 250);
            patterns.BuyPatternButton = Button("PatternButton", patterns.UI, "");
            patterns.PatternPriceText = Label(UI("PatternPriceText", patterns.UI, 0, -60), "");
            patterns.PrevPatternButton = Button("PrevPatternButton", patterns.UI, "<", -100, 0);
            patterns.NextPatternButton = Button("NextPatternButton", patterns.UI, ">", 100, 0);
            patterns.ColorPriceText = Label(UI("ColorPriceText", panel, 0, -200), "");
            patterns.ChangeWallColorPrice = WallColorPrice;
            patterns.RevertButton = Button("ColorRevertButton", panel, "Revert", 150, -200);
            patterns.TotalPriceText = Label(UI("ColorTotalText", panel, 0, -280), "");
            FontSwitcher(patterns.TotalPriceText);
            patterns.ApplyButton = Button("ColorApplyButton", panel, "Apply", -100, -360);
            patterns.ApplyButton.onClick.AddListener(() => changer.EndColorChange(false));
            patterns.ApplyButton.onClick.AddListener(() => selected.ClearSelected(true));
            var deny = Button("ColorDenyButton", panel, "Deny", 100, -360);
            deny.onClick.AddListener(() => changer.EndColorChange(true));
            deny.onClick.AddListener(() => selected.ClearSelected(true));
        }

        /// <summary>
        /// The appearance editor (opened from a portrait's edit button, shown in
        /// PonyAppereanceEdit): prev and next, preview and price for hairstyle, cutie mark, hat
        /// and glasses; its own hair colour picker with the fee and revert; the total, Apply, Deny.
        /// </summary>
        static void AppearanceEditor(GameObject canvas)
        {
            var holder = UI("AppearanceEditor", canvas, -500, 0);
            var panel = UI("Panel", holder);
            ObjectEnabler(holder, panel, States.PonyAppereanceEdit);
            var editor = holder.AddComponent<PonyAppereanceEditor>();
            editor.ChangeHairColorPrice = HairColorPrice;
            editor.ColorPicker = ColorPicker(UI("HairColor", panel, 0, -300));
            editor.HairColorPrice = Label(UI("HairColorPriceText", panel, 0, -400), "");
            editor.RevertColorButton = Button("HairColorRevertButton", panel, "Revert", 150, -400);
            editor.HairImage = Image(UI("HairImage", panel, 0, 300));
            editor.PrevHairButton = Button("PrevHairButton", panel, "<", -100, 300);
            editor.NextHairButton = Button("NextHairButton", panel, ">", 100, 300);
            editor.HairPriceText = Label(UI("HairPriceText", panel, 200, 300), "");
            editor.CutieMarkImage = Image(UI("CutieMarkImage", panel, 0, 200));
            editor.PrevCutieMarkButton = Button("PrevCutieMarkButton", panel, "<", -100, 200);
            editor.NextCutieMarkButton = Button("NextCutieMarkButton", panel, ">", 100, 200);
            editor.CutieMarkPriceText = Label(UI("CutieMarkPriceText", panel, 200, 200), "");
            editor.HatImage = Image(UI("HatImage", panel, 0, 100));
            editor.PrevHatButton = Button("PrevHatButton", panel, "<", -100, 100);
            editor.NextHatButton = Button("NextHatButton", panel, ">", 100, 100);
            editor.HatPriceText = Label(UI("HatPriceText", panel, 200, 100), "");
            editor.GlassesImage = Image(UI("GlassesImage", panel, 0, 0));
            editor.PrevGlassesButton = Button("PrevGlassesButton", panel, "<", -100, 0);
            editor.NextGlassesButton = Button("NextGlassesButton", panel, ">", 100, 0);
            editor.GlassesPriceText = Label(UI("GlassesPriceText", panel, 200, 0), "");
            editor.TotalPriceText = Label(UI("AppearanceTotalText", panel, 0, -480), "");
            FontSwitcher(editor.TotalPriceText);
            editor.ApplyButton = Button("AppearanceApplyButton", panel, "Apply", -100, -540);
            editor.DenyButton = Button("AppearanceDenyButton", panel, "Deny", 100, -540);
        }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// What the physics engine does for the trigger boxes (furniture volumes, window slots):
        /// OnTriggerEnter for each pair that has come to overlap since the last call, OnTriggerExit
        /// for each pair that no longer does (nothing for destroyed ones, as in Unity).
        /// </summary>
        public static void DeliverTriggers()
        {
            var boxes = new List<BoxCollider>();
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled && box.isTrigger)
                {
                    boxes.Add(box);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Bounds a = boxes[i].bounds, b = boxes[j].bounds;
                    var distance = a.center - b.center;
                    var reach = (a.size + b.size) / 2f;
                    if (Mathf.Abs(distance.x) < reach.x - 0.001f && Mathf.Abs(distance.y) < reach.y - 0.001f && Mathf.Abs(distance.z) < reach.z)
                    {
                        var pair = boxes[i].GetInstanceID() < boxes[j].GetInstanceID() ? (boxes[i], boxes[j]) : ((Collider)boxes[j], (Collider)boxes[i]);
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            UnityHost.Trigger(pair.Item1, pair.Item2, "Enter");
                        }
                    }
                }
            }
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
                {
                    UnityHost.Trigger(pair.Item1, pair.Item2, "Exit");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
