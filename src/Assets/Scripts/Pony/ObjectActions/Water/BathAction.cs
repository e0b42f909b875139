/*
 * A plain bath: a water action whose wash ticks come every 3 to 5 seconds.
 */
using UnityEngine;
using Ponies;

namespace Assets.Scripts.Pony.ObjectActions.Water
{
    public class BathAction : WaterAction
    {
        public override void Awake()
        {
            base.Awake();

            BaseWashTime = 3;
            EndWashTime = 5;
        }
    }
}
