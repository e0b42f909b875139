/*
 * Saved colors and pattern indices of every room, split into left rooms, the central room and
 * right rooms. RoomData converts from Rooms.Room, and Rooms reads this object at Start and writes
 * to it when a room is added or recolored.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Scripts.Rooms;
using UnityEngine;

namespace Assets.Scripts.Save.Data {
	[Serializable]
	public class RoomsData : IData {

        /// <summary>
        /// The ColorData fields are created in the constructor because Set calls Set on these
        /// existing objects instead of replacing them.
        /// </summary>
        [Serializable]
        public class RoomData
        {
            public ColorData CeilingColor;
            public int CeilingPatternIndex;

            public ColorData BackWallColor;
            public int BackWallPatternIndex;

            public ColorData FloorColor;
            public int FloorPatternIndex;

            public RoomData()
            {
                CeilingColor = new ColorData();
                BackWallColor = new ColorData();
                FloorColor = new ColorData();
            }

            public void Set(Rooms.Rooms.Room room)
            {
                CeilingColor.Set(room.Ceiling.Color);
                CeilingPatternIndex = room.Ceiling.PatternIndex;
                BackWallColor.Set(room.BackWall.Color);
                BackWallPatternIndex = room.BackWall.PatternIndex;
                FloorColor.Set(room.Floor.Color);
                FloorPatternIndex = room.Floor.PatternIndex;
            }

            /// <summary>
            /// Used by Rooms.Start to append the start rooms as new entries when no layout was
            /// saved.
            /// </summary>
            public static implicit operator RoomData(Rooms.Rooms.Room room)
            {
                RoomData data = new RoomData();
                data.Set(room);
                return data;
            }
        }

        /// <summary>
        /// Both lists run from the central room outward; Rooms.Start treats empty lists as meaning
        /// no saved layout.
        /// </summary>
        public List<RoomData> LeftRoomDataList;
        public RoomData CentralRoomData;
        public List<RoomData> RightRoomDataList;

        public RoomsData()
	    {
	        LeftRoomDataList = new List<RoomData>();
	        CentralRoomData = new RoomData();
	        RightRoomDataList = new List<RoomData>();
	    }
    }
}
