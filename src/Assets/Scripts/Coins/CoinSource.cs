/*
 * Spawns a pooled coin from MasterOfCoin at this object's position, gives it this source's Value
 * and plays its sound.
 */
using UnityEngine;

namespace Assets.Scripts.Coins
{
    public class CoinSource : MonoBehaviour
    {
        public int Value;

        public void Spawn()
        {
            var coin = MasterOfCoin.Instance.Spawn<Coin>();
            coin.EnableSoundSource.PlaySound();
            coin.Value = Value;
            coin.transform.position = transform.position;
        }
    }
}
