/*
 * A bath that, besides the normal wash effects, may spawn a coin on each wash tick when
 * PonyConstants.CoinDropRandom allows it.
 */
using UnityEngine;
using Ponies;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Pony.ObjectActions.Water
{
    [RequireComponent(typeof(CoinSource))]
    public class GoldenBathAction : BathAction
    {
        CoinSource coinSource;

        public override void Awake()
        {
            base.Awake();

            coinSource = GetComponent<CoinSource>();

            // Same 3–5 second range as BathAction.
            BaseWashTime = 3;
            EndWashTime = 5;
        }

        protected override void Wash()
        {
            base.Wash();

            if (PonyConstants.CoinDropRandom)
            {
                coinSource.Spawn();
            }
        }
    }
}
