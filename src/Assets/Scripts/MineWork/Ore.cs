/*
 * Runs a clickable ore block whose hardness drops with each hit. As hardness falls, the ore passes
 * through a series of visual stages and pays coins at each stage border. When hardness reaches
 * zero, it pays double and resets to full hardness. Start restores the saved hardness, derives the
 * stage from it, then wires HardnessChanged and OnHardnessZeroOut to the Hardness property. Every
 * change writes the current hardness back into the save data, so a reload resumes from the same
 * stage.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Plugins.RichUnity.Properties;
using Assets.Scripts.Coins;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MineWork
{

    public class Ore : MonoBehaviour
    {
        public GameObject[] Conditions;
        public int CurrentConditionIndex;
        public Property Hardness;

        public CoinSource CoinSource;
        private Lerper lerper;

        public BurstPS StoneDestroyPS;
        public BurstPS StoneHitPS;

        public Plugins.RichUnity.Audio.SoundSource DestroyStoneSoundSource;

        public Slider Slider;

        public Text CurrentValueText;
        public Text MaxValueText;

        private MineWorkData mineWorkData;

        public void Start()
        {
            lerper = GetComponent<Lerper>();
            Hardness.OnValueChangedEvent.AddListener(HardnessChanged);
            Hardness.OnZeroOutEvent.AddListener(OnHardnessZeroOut);

            mineWorkData = Plugins.RichUnity.Save.DataSaveManager.Instance.
                GetData<PPNGameData>().MineWorkData;

            // A saved hardness of 0 counts as no saved progress, so the inspector StartValue and
            // first stage are kept.
            if (mineWorkData.CurrentOreHardness != 0)
            {
                Hardness.StartValue = mineWorkData.CurrentOreHardness;

                // Stage follows the share of hardness lost, as HardnessChanged moves on at a border:
                // with 4 stages and 30 of 100 left, 4 - ceil(0.3*4) = 2; 50 left gives 2 too.
                CurrentConditionIndex = Conditions.Length - (int)Mathf.Ceil((float)Hardness.StartValue / Hardness.MaxValue * Conditions.Length);

                // A saved hardness above the max would give a negative index, so clamp to the first stage.
                if (CurrentConditionIndex < 0)
                    CurrentConditionIndex = 0;

                Debug.Log(Hardness.StartValue);
                Debug.Log(CurrentConditionIndex);
            }

            CurrentCondition.SetActive(true);

            Hardness.Init();

            MaxValueText.text = Hardness.MaxValue.ToString();

            Slider.maxValue = Hardness.MaxValue;
            UpdateUIBar();
        }

        public void HardnessChanged(Property property)
        {
            StoneHitPS.Burst();

            // Border for leaving the current stage: with 4 stages, max 100 and stage 0 the border
            // is 3*100/4 = 75, so a hit leaving 75 or less moves to stage 1. At most one stage is
            // advanced per hit. In the last stage the border is 0, and the nonzero check leaves
            // zero to OnHardnessZeroOut.
            if (Hardness.CurrentValue <= (Conditions.Length - CurrentConditionIndex - 1) * 
                Hardness.MaxValue / Conditions.Length && 
                Hardness.CurrentValue != 0)
            {
                ActivateCondition(CurrentConditionIndex + 1);
                OnStoneDestroy();
            }

            // Persisted on every change so a reload resumes from this hardness.
            mineWorkData.CurrentOreHardness = Hardness.CurrentValue;

            UpdateUIBar();
        }

        private void UpdateUIBar()
        {
            Slider.value = Hardness;
            CurrentValueText.text = string.Format("{0,3:D3}", Hardness.CurrentValue);
        }

        private void OnStoneDestroy()
        {
            CoinSource.Spawn();
            DestroyStoneSoundSource.PlaySound();
            StoneDestroyPS.Burst();
        }

        private void OnHardnessZeroOut()
        {
            // The final break pays double: with a coin value of 5 the spawn uses 10, then 5 is put
            // back. Hardness is then refilled, the first stage is shown again and the lerper is
            // restarted.
            int coin = CoinSource.Value;
            CoinSource.Value *= 2;
            OnStoneDestroy();
            CoinSource.Value = coin;

            Hardness.CurrentValue = Hardness.MaxValue;
            ActivateCondition(0);

            lerper.enabled = true;
            lerper.Start();
            lerper.Increase();
        }

        private GameObject CurrentCondition
        {
            get { return Conditions[CurrentConditionIndex]; }
        }

        private void ActivateCondition(int index)
        {
            CurrentCondition.SetActive(false);
            CurrentConditionIndex = index;
            CurrentCondition.SetActive(true);
        }
    }
}
