/*
 * Base for room parts that carry their room index and owning Rooms, and that report each colour
 * application to that owner after the base handling.
 */
using Assets.Scripts.Patterns;
using UnityEngine;

namespace Assets.Scripts.Rooms
{
    public abstract class RoomElement : PatternObject
    {
        public int RoomIndex { get; set; }
        public Rooms Rooms { get; set; }
        public override void OnColorApply()
        {
            base.OnColorApply();
            Rooms.ColorChanged(this);
        }
    }
}
