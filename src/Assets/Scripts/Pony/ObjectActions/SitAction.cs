/*
 * Seats the pony on this furniture in OnDo and takes it off again in OnUndo.
 */
using UnityEngine;

namespace Assets.Scripts.Pony.ObjectActions
{
    public class SitAction : ObjectAction
    {
        protected override void OnDo()
        {
            Pony.SetOnFurniture(this);
        }

        protected override void OnUndo()
        {
            Pony.SetFromFurniture();
        }
    }
}
