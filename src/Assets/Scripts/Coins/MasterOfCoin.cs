/*
 * A persistent singleton that pools coins and owns the coin total as a Property. Start seeds the
 * total from saved data. Every change after that is written back to the save and pushed to the
 * on-screen display, and TryToBuy spends from the same total.
 */
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Scripts.Save.Data;
using UnityEngine;

namespace Assets.Scripts.Coins
{
    public class MasterOfCoin : ObjectPool
    {
        public static MasterOfCoin Instance;
        public Property Value;
        StableData coinData;

        public override void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                base.Awake();
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        public override void Start()
        {
            base.Start();

            coinData = DataSaveManager.Instance.GetData<StableData>();

            // A StartValue set in the inspector wins; only a zero takes the saved count.
            if (Value.StartValue == 0)
            {
                Value.StartValue = coinData.CurrentCoinNumber;
            }
            Value.OnValueChangedEvent.AddListener(OnValueChanged);
            Value.Init();
        }

        public bool TryToBuy(IBuyable buyable)
        {
            if (MoneyEnough(buyable.Price))
            {
                // Deducts through AddValue so the change also reaches the save and the display.
                Value.AddValue(-buyable.Price);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the Property's own &gt;= comparison with an int.
        /// </summary>
        public bool MoneyEnough(int price) { return Value >= price; }

        public void OnValueChanged(Property property)
        {
            coinData.CurrentCoinNumber = Value.CurrentValue;
            if (CoinDisplay.Instance != null)
            {
                CoinDisplay.Instance.UpdateDisplay();
            }
        }
    }
}
