/*
 * Lets the player hit the ore by clicking. Each click starts a swing on a time-scale lerper, sets
 * the ore's coin value from the current pick and removes that pick's damage from the ore's
 * hardness. When the swing's increase ends, the lerper switches to a slower decrease. The current
 * pick tier lives in the save data. An upgrade panel shows the next tier's sprite and price and
 * enables its button only while the coin balance covers it.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MineWork
{

    public class Pick : MonoBehaviour
    {
        public PickType[] PickTypes;

        public TimeScaleLerper Lerper;

        public Ore Ore;

        public float DecreaseTimeScale;

        public Plugins.RichUnity.Audio.SoundSource PickHitSoundSource;

        public GameObject PickUI;
        public Image PickUIImage;
        public Text PickUIPrice;
        public TextFontSwitcher PickUIPriceFontSwitcher;
        public Button PickUIUpgradeButton;

        public void Start()
        {
            Lerper.IncreasingBeginEvent.AddListener(OnIncreasingBegin);
            Lerper.DecreasingBeginEvent.AddListener(OnDecreasingBegin);
            Lerper.IncreasingEndEvent.AddListener(OnIncreasingEnd);

            PickUIUpgradeButton.onClick.AddListener(UpdatePick);
            // The coin balance is a singleton shared with other scripts, so this listener is
            // removed again in OnDestroy.
            MasterOfCoin.Instance.Value.OnValueChangedEvent.AddListener(UpdateUIPriceFont);

            mineWorkData = DataSaveManager.Instance.GetData<PPNGameData>().MineWorkData;

            UpdateUIPriceFont(MasterOfCoin.Instance.Value);
            CurrentPickType.gameObject.SetActive(true);
            UpdateUIImage();
        }

        public void OnDestroy()
        {
            MasterOfCoin.Instance.Value.OnValueChangedEvent.RemoveListener(UpdateUIPriceFont);
        }

        private MineWorkData mineWorkData;
        /// <summary>
        /// Index into PickTypes, stored in the save data so the chosen pick persists across
        /// sessions.
        /// </summary>
        private int CurrentPickTypeIndex
        {
            get { return mineWorkData.CurrentPickTypeIndex; }
            set { mineWorkData.CurrentPickTypeIndex = value; }
        }

        private void UpdateUIPriceFont(Plugins.RichUnity.Properties.Property property)
        {
            // The index test comes first so NextPickType is never read at the last tier.
            // SetFont(true) marks the price as unaffordable.
            if (CurrentPickTypeIndex < PickTypes.Length - 1 &&
                property.CurrentValue >= NextPickType.Price)
            {
                PickUIPriceFontSwitcher.SetFont(false);
                PickUIUpgradeButton.interactable = true;
            }
            else
            {
                PickUIPriceFontSwitcher.SetFont(true);
                PickUIUpgradeButton.interactable = false;
            }
        }

        private void OnIncreasingEnd()
        {
            Lerper.TimeScale = DecreaseTimeScale;
            Lerper.Decrease();
        }

        private void UpdateUIImage()
        {
            if (CurrentPickTypeIndex < PickTypes.Length - 1)
            {
                PickUIImage.sprite = NextPickType.GetComponent<SpriteRenderer>().sprite;
                PickUIPrice.text = NextPickType.Price + "@";
                PickUI.SetActive(true);
            }
            else
            {
                PickUI.SetActive(false);
            }
        }

        /// <summary>
        /// The bought tier is activated and the panel moves on to the following tier, or is hidden
        /// at the last one. The button stays non-interactable at the last tier, where NextPickType
        /// would be out of range.
        /// </summary>
        public void UpdatePick()
        {
            if (MasterOfCoin.Instance.TryToBuy(NextPickType))
            {
                ActivatePickType(CurrentPickTypeIndex + 1);
                UpdateUIImage();
            }
        }

        private PickType NextPickType
        {
            get { return PickTypes[CurrentPickTypeIndex + 1]; }
        }

        private void OnDecreasingBegin()
        {
        }

        private void OnIncreasingBegin()
        {
        }

        public PickType CurrentPickType
        {
            get
            {
                return PickTypes[CurrentPickTypeIndex];
            }
        }

        private void ActivatePickType(int index)
        {
            CurrentPickType.gameObject.SetActive(false);
            CurrentPickTypeIndex = index;
            CurrentPickType.gameObject.SetActive(true);
        }

        public void OnMouseDown()
        {
            Lerper.TimeScale = 1;
            Lerper.Increase();

            PickHitSoundSource.PlaySound();
            // The coin value is set before the damage, so any coins the ore spawns from this hit
            // use this pick's Gold. This covers both a stage border and the final break.
            this.Ore.CoinSource.Value = PickTypes[CurrentPickTypeIndex].Gold;
            this.Ore.Hardness.AddValue(-CurrentPickType.Damage);
        }
    }
}
