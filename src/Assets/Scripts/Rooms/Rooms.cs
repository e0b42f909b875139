/*
 * Builds and tracks a row of rooms running left and right from a central room, keeping the scene
 * objects and the saved RoomsData in step. Start links the prebuilt start rooms to this component.
 * It then either rebuilds extra rooms and restores colors and patterns from saved data or, when
 * the save is empty, records the start rooms into it, and finally widens the camera borders. Each
 * room element carries a signed index (left negative, central zero, right positive) that
 * ColorChanged uses to find its saved entry. CreateRoomLeft and CreateRoomRight add one room at
 * the outer end, moving the closed end wall outward and updating camera, data and the current
 * outermost back wall.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using UnityEngine;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.Selectables;
using Assets.Scripts.StateChanged;
using UnityEngine.UI;

namespace Assets.Scripts.Rooms
{
    public class Rooms : MonoBehaviour
    {
        /// <summary>
        /// End walls that close the outermost left and right rooms; each new room on a side moves
        /// that wall half a BackWallWidth beyond itself and links it as the new back wall's outer
        /// wall.
        /// </summary>
        public GameObject ClosedLeftWall;
        public GameObject ClosedRightWall;

        public GameObject CeilingPrefab;
        public BackWall BackWallPrefab;
        public GameObject FloorPrefab;
        public GameObject SideWallPrefab;

        /// <summary>
        /// Back walls of the outermost room on each side; a new room links its partition to this
        /// wall and then replaces it, so Start must set these before any room is instantiated.
        /// </summary>
        public BackWall CurrentBackWallLeft;
        public BackWall CurrentBackWallRight;

        /// <summary>
        /// Room counts at which the matching closed wall's StateChangedObjectEnabler and its
        /// StateOnObject are switched off; they are compared for equality after each new room.
        /// </summary>
        public int MaxRoomsNumberLeft;
        public int MaxRoomsNumberRight;

        /// <summary>
        /// Groups the three elements of one room so they can be filled from or copied into a
        /// RoomData; being serializable lets Unity store the start rooms as inspector fields.
        /// </summary>
        [Serializable]
        public class Room
        {
            public Ceiling Ceiling;
            public BackWall BackWall;
            public Floor Floor;

            /// <summary>
            /// Pushes saved colors and pattern indices onto the ceiling, back wall and floor; the
            /// back wall color goes through its spriteMeshRenderer rather than through the element
            /// itself.
            /// </summary>
            public void Set(RoomsData.RoomData data)
            {
                Ceiling.Color = data.CeilingColor;
                Ceiling.PatternIndex = data.CeilingPatternIndex;

                BackWall.spriteMeshRenderer.Color = data.BackWallColor;
                BackWall.PatternIndex = data.BackWallPatternIndex;
                
                Floor.GetComponent<Floor>().Color = data.FloorColor;
                Floor.PatternIndex = data.FloorPatternIndex;
            }

            public static implicit operator Room(RoomsData.RoomData data)
            {
                var room = new Room();
                room.Set(data);
                return room;
            }
        }

        /// <summary>
        /// Room counts per side including the start rooms; the instantiate methods increment them
        /// and use them for both the x position and the signed room index.
        /// </summary>
        public int LeftRoomsNumber { get; set; }

        public int RightRoomsNumber { get; set; }

        /// <summary>
        /// Prebuilt rooms ordered from the center outward, so the last entry of each list is the
        /// outermost room.
        /// </summary>
        public List<Room> StartLeftRooms;
        public Room StartCentralRoom;
        public List<Room> StartRightRooms;

        /// <summary>
        /// Saved rooms section; its lists run from the center outward, so list entry i belongs to
        /// room index -(i+1) on the left or i+1 on the right.
        /// </summary>
        private RoomsData roomsData;

        public void Start()
        {
            // Takes the RoomsData object held inside PPNGameData, so ColorChanged and the Create
            // methods write into that same object.
            roomsData = DataSaveManager.Instance.GetData<PPNGameData>().RoomsData;

            // The last start room on each side is the outermost one, so its back wall is where new
            // rooms attach.
            CurrentBackWallLeft = StartLeftRooms[StartLeftRooms.Count - 1].BackWall;
            CurrentBackWallRight = StartRightRooms[StartRightRooms.Count - 1].BackWall;

            LeftRoomsNumber = StartLeftRooms.Count;
            RightRoomsNumber = StartRightRooms.Count;

            // Start rooms get indices -1, -2, ... outward on the left, 0 for the center and 1, 2,
            // ... on the right; for example, the second left start room gets -2.
            for (int i = 0; i < StartLeftRooms.Count; i++)
            {
                var room = StartLeftRooms[i];
                int index = -(i + 1);
                SetRoomElementValues(room, index);
            }
            SetRoomElementValues(StartCentralRoom, 0);
            for (int i = 0; i < StartRightRooms.Count; i++)
            {
                var room = StartRightRooms[i];
                int index = i + 1;
                SetRoomElementValues(room, index);
            }

            // Non-empty lists mean a saved layout exists; otherwise the start rooms are recorded
            // as the first saved layout.
            if (roomsData.LeftRoomDataList.Count > 0 || roomsData.RightRoomDataList.Count > 0)
            {
                // The saved list holds the start rooms first, so only the surplus is instantiated;
                // with 2 start rooms and 5 saved entries, 3 rooms are built and filled from
                // entries 2, 3 and 4.
                var instatiateLeftRoomsCount = roomsData.LeftRoomDataList.Count - StartLeftRooms.Count;
                for (int i = 0; i < instatiateLeftRoomsCount; i++)
                {
                    var room = InstantiateRoomLeft();
                    room.Set(roomsData.LeftRoomDataList[StartLeftRooms.Count + i]);
                    // The previous outermost wall is refreshed because InstantiateRoomLeft just
                    // reassigned its LeftWall, and then the new room's wall takes its place.
                    CurrentBackWallLeft.RechangeColor();
                    CurrentBackWallLeft = room.BackWall;
                }
                // The last outermost wall never becomes a previous wall inside the loop, so it
                // gets its own refresh here, including when no room was instantiated.
                CurrentBackWallLeft.RechangeColor();

                // The start rooms then take their colors and patterns from the first entries of
                // the saved list.
                for (int i = 0; i < StartLeftRooms.Count; i++)
                {
                    StartLeftRooms[i].Set(roomsData.LeftRoomDataList[i]);
                    StartLeftRooms[i].BackWall.RechangeColor();
                }

                StartCentralRoom.Set(roomsData.CentralRoomData);
                StartCentralRoom.BackWall.RechangeColor();
                var instatiateRightRoomsCount = roomsData.RightRoomDataList.Count - StartRightRooms.Count;
                for (int i = 0; i < instatiateRightRoomsCount; i++)
                {
                    var room = InstantiateRoomRight();
                    room.Set(roomsData.RightRoomDataList[StartRightRooms.Count + i]);
                    CurrentBackWallRight.RechangeColor();
                    CurrentBackWallRight = room.BackWall;
                }
                CurrentBackWallRight.RechangeColor();

                for (int i = 0; i < StartRightRooms.Count; i++)
                {
                    StartRightRooms[i].Set(roomsData.RightRoomDataList[i]);
                    StartRightRooms[i].BackWall.RechangeColor();
                }
            }
            else
            {
                for (int i = 0; i < StartLeftRooms.Count; i++)
                {
                    var room = StartLeftRooms[i];
                    room.BackWall.RechangeColor();
                    // Each Room converts to a new RoomData through the implicit operator, which
                    // copies its current colors and patterns.
                    roomsData.LeftRoomDataList.Add(room);
                }
                StartCentralRoom.BackWall.RechangeColor();
                // The central entry already exists in RoomsData, so it is filled in place.
                roomsData.CentralRoomData.Set(StartCentralRoom);
                for (int i = 0; i < StartRightRooms.Count; i++)
                {
                    var room = StartRightRooms[i];
                    room.BackWall.RechangeColor();
                    roomsData.RightRoomDataList.Add(room);
                }
            }

            // Each saved room, start rooms included, pushes the camera limit outward by one
            // BackWallWidth; 3 left rooms move LowerBorder.x 90 to the left.
            var camera = Camera.main.GetComponent<SmoothPanningCamera>();
            camera.LowerBorder.x -= BackWallWidth*roomsData.LeftRoomDataList.Count;
            camera.UpperBorder.x += BackWallWidth*roomsData.RightRoomDataList.Count;
        }

        /// <summary>
        /// Tags all three elements with the room index and this component, so each holds the index
        /// ColorChanged uses to locate its saved entry.
        /// </summary>
        private void SetRoomElementValues(Room room, int index)
        {
            var backWall = room.BackWall;
            backWall.RoomIndex = index;
            backWall.Rooms = this;

            var floor = room.Floor;
            floor.RoomIndex = index;
            floor.Rooms = this;

            var ceiling = room.Ceiling;
            ceiling.RoomIndex = index;
            ceiling.Rooms = this;
        }

        /// <summary>
        /// Copies an element's current color and pattern into the saved entry chosen by its room
        /// index: index 2 reads RightRoomDataList[1], index -3 reads LeftRoomDataList[2], and 0
        /// reads the central data. RoomData is a class, so writing to roomData updates the stored
        /// entry.
        /// </summary>
        public void ColorChanged(RoomElement roomElement)
        {
            var roomIndex = roomElement.RoomIndex;
            RoomsData.RoomData roomData;
            if (roomIndex > 0)
            {
                roomData = roomsData.RightRoomDataList[roomIndex - 1];
            }
            else if (roomIndex < 0)
            {
                roomData = roomsData.LeftRoomDataList[-roomIndex - 1];
            }
            else
            {
                roomData = roomsData.CentralRoomData;
            }
            
            // The element's type picks which pair of fields is written; an element of none of the
            // three types changes nothing.
            if (roomElement is BackWall)
            {
                roomData.BackWallColor = roomElement.Color;
                roomData.BackWallPatternIndex = roomElement.PatternIndex;
            }
            else if (roomElement is Ceiling)
            {
                roomData.CeilingColor = roomElement.Color;
                roomData.CeilingPatternIndex = roomElement.PatternIndex;
            }
            else if (roomElement is Floor)
            {
                roomData.FloorColor = roomElement.Color;
                roomData.FloorPatternIndex = roomElement.PatternIndex;
            }
        }

        /// <summary>
        /// Width of one room in local x units; rooms sit at multiples of it and partitions sit at
        /// the half-way points.
        /// </summary>
        public float BackWallWidth
        {
            get { return 30; }
        }
        
        /// <summary>
        /// Builds a new room one width past the current left end. With LeftRoomsNumber 2, the room
        /// sits at x -90, its partition at -75 between it and the old end, and the closed left wall
        /// moves to -105. It links walls and indices but leaves CurrentBackWallLeft, the saved data
        /// and the camera to the caller.
        /// </summary>
        private Room InstantiateRoomLeft(){
            var backWall = Instantiate(BackWallPrefab.gameObject, transform).GetComponent<BackWall>();
            float xPosition = -BackWallWidth * (LeftRoomsNumber + 1);
            var floor = Instantiate(FloorPrefab, transform);
            var ceiling = Instantiate(CeilingPrefab, transform);
            SetXPosition(backWall.gameObject, xPosition);
            SetXPosition(floor.gameObject, xPosition);
            SetXPosition(ceiling.gameObject, xPosition);
            var side = Instantiate(SideWallPrefab, transform);
            SetXPosition(side, xPosition + BackWallWidth / 2);
            SetXPosition(ClosedLeftWall, xPosition - BackWallWidth / 2);
            // The new room's outer side is the closed wall and its inner side is the new
            // partition, which also becomes the old outermost wall's left wall.
            backWall.LeftWall = ClosedLeftWall;
            backWall.RightWall = side;
            CurrentBackWallLeft.LeftWall = side;
            var room = new Room
            {
                Ceiling = ceiling.GetComponentInChildren<Ceiling>(),
                BackWall = backWall,
                Floor = floor.GetComponentInChildren<Floor>()
            };
            // The counter is incremented before tagging, so the new room gets the next free index,
            // -3 in the example above.
            LeftRoomsNumber++;
            SetRoomElementValues(room, -LeftRoomsNumber);
            // Reaching the maximum turns off the closed wall's state-driven object and its
            // enabler.
            if (LeftRoomsNumber == MaxRoomsNumberLeft)
            {
                var objectEnabler = ClosedLeftWall.GetComponent<StateChangedObjectEnabler>();
                objectEnabler.StateOnObject.SetActive(false);
                objectEnabler.enabled = false;
            }
            return room;
        }

        /// <summary>
        /// Adds one room on the left and records it; the room is built against CurrentBackWallLeft
        /// before that field moves to the new wall, so this order matters.
        /// </summary>
        public void CreateRoomLeft()
        {
            var room = InstantiateRoomLeft();
            var camera = Camera.main.GetComponent<SmoothPanningCamera>();
            camera.LowerBorder.x -= BackWallWidth;
            // The new RoomData is appended at the list end, which matches the room's index
            // -LeftRoomsNumber.
            var data = new RoomsData.RoomData();
            data.Set(room);
            roomsData.LeftRoomDataList.Add(data);
            room.BackWall.RechangeColor();
            CurrentBackWallLeft.RechangeColor();
            CurrentBackWallLeft = room.BackWall;
            if (SelectedManager.Instance.Selected != null)
            {
                SelectedManager.Instance.Selected.UnselectIgnoringAllowance();
            }
        }

        /// <summary>
        /// Mirror of InstantiateRoomLeft on the positive side: with RightRoomsNumber 1, the room
        /// sits at x 60, the partition at 45, and the closed right wall moves to 75.
        /// </summary>
        private Room InstantiateRoomRight(){
            var backWall = Instantiate(BackWallPrefab.gameObject, transform).GetComponent<BackWall>();
            float xPosition = BackWallWidth * (RightRoomsNumber + 1);
            var floor = Instantiate(FloorPrefab, transform);
            var ceiling = Instantiate(CeilingPrefab, transform);
            SetXPosition(backWall.gameObject, xPosition);
            SetXPosition(floor.gameObject, xPosition);
            SetXPosition(ceiling.gameObject, xPosition);
            var side = Instantiate(SideWallPrefab, transform);
            SetXPosition(side, xPosition - BackWallWidth / 2);
            SetXPosition(ClosedRightWall, xPosition + BackWallWidth / 2);
            backWall.LeftWall = side;
            backWall.RightWall = ClosedRightWall;
            CurrentBackWallRight.RightWall = side;
            var room = new Room
            {
                Ceiling = ceiling.GetComponentInChildren<Ceiling>(),
                BackWall = backWall,
                Floor = floor.GetComponentInChildren<Floor>()
            };
            RightRoomsNumber++;
            SetRoomElementValues(room, RightRoomsNumber);
            if (RightRoomsNumber == MaxRoomsNumberRight)
            {
                var objectEnabler = ClosedRightWall.GetComponent<StateChangedObjectEnabler>();
                objectEnabler.StateOnObject.SetActive(false);
                objectEnabler.enabled = false;
            }
            return room;
        }

        /// <summary>
        /// Mirror of CreateRoomLeft: widens UpperBorder, appends the data at list index
        /// RightRoomsNumber - 1 and advances CurrentBackWallRight.
        /// </summary>
        public void CreateRoomRight()
        {
            var room = InstantiateRoomRight();
            var camera = Camera.main.GetComponent<SmoothPanningCamera>();
            camera.UpperBorder.x += BackWallWidth;
            var data = new RoomsData.RoomData();
            data.Set(room);
            roomsData.RightRoomDataList.Add(data);
            room.BackWall.RechangeColor();
            CurrentBackWallRight.RechangeColor();
            CurrentBackWallRight = room.BackWall;
            if (SelectedManager.Instance.Selected != null)
            {
                SelectedManager.Instance.Selected.UnselectIgnoringAllowance();
            }
        }

        /// <summary>
        /// Transform.localPosition returns a Vector3 copy, so the copy is edited and assigned back
        /// to move only the x coordinate.
        /// </summary>
        private void SetXPosition(GameObject gameObject, float xPosition)
        {
            var localPosition = gameObject.transform.localPosition;
            localPosition.x = xPosition;
            gameObject.transform.localPosition = localPosition;
        }
    }
}
