/*
 * A toilet that, on top of the normal toilet behaviour, may spawn a coin each time the pony poops,
 * gated by PonyConstants.CoinDropRandom.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine.Events;
using Ponies;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Pony.ObjectActions
{
    [RequireComponent(typeof(CoinSource))]
    public class GoldetToiletAction : ToiletAction
    {
        CoinSource coinSource;

        public override void Awake()
        {
            base.Awake();

            // Cached once; RequireComponent guarantees that the CoinSource exists.
            coinSource = GetComponent<CoinSource>();
        }

        protected override void OnDo()
        {
            base.OnDo();
        }

        protected override void OnUndo()
        {
            base.OnUndo();
        }

        protected override void PoopOnMe()
        {
            base.PoopOnMe();

            if (PonyConstants.CoinDropRandom)
            {
                coinSource.Spawn();
            }
        }
    }
}
