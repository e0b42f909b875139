/*
 * Turns a pony's five needs into a condition score from 0 to 100 and a mood. UpdateCondition first
 * sets a cap from current health, then forms a weighted average of the needs and assigns it to
 * Condition. The Condition setter clamps the value and pushes the matching mood to the pony.
 */
using UnityEngine;

namespace Ponies
{
    public class MoodConditionManager : MonoBehaviour
    {
        /// <summary>
        /// Indexed by a need's current value, so each value must lie in 0 to 10. Lower values get
        /// larger entries, so low needs weigh more.
        /// </summary>
        private static readonly float[] exponentBases = { 1f,
                                                           0.606531f,
                                                           0.367879f,
                                                           0.22313f,
                                                           0.135335f,
                                                           0.082085f,
                                                           0.049787f,
                                                           0.030197f,
                                                           0.018316f,
                                                           0.011109f,
                                                           0.006738f };
        public Pony pony;
        [SerializeField]
        [Range(0, 100)]
        private int condition = 0;

        public int Condition
        {
            get { return condition; }
            set
            {
                // The clamp is an upper cap only; maxConditionFromHealth stays 0 until
                // UpdateCondition has run once.
                condition = (value > maxConditionFromHealth) ? maxConditionFromHealth : value;
                SetMood();
            }
        }

        private int maxConditionFromHealth;

        void Start()
        {
        }

        void CalculateCurrentMaxCondition()
        {
            // Dividing by 10f keeps the math in floats: health 5 gives half of MaxCondition.
            maxConditionFromHealth = (int)(PonyConstants.MaxCondition * (pony.ponyData.Health.CurrentValue / 10f) );
        }

        void SetMood()
        {
            Mood mood;

            // Condition 50 falls through to Normal, 85 gives Laughing and anything under 20 gives
            // Crying.
            if (Condition >= 80)
                mood = Mood.Laughing;
            else if (Condition >= 60)
                mood = Mood.Good;
            else if (Condition >= 40)
                mood = Mood.Normal;
            else if (Condition >= 20)
                mood = Mood.Sad;
            else
                mood = Mood.Crying;

            pony.SetMood(mood);
        }

        public void UpdateCondition()
        {
            CalculateCurrentMaxCondition();

            float constK = 0.2f;
            float restWeight = (exponentBases[pony.ponyData.Rest.CurrentValue] * PonyConstants.RestWeight) / constK;
            float toiletWeight = (exponentBases[pony.ponyData.Toilet.CurrentValue] * PonyConstants.ToiletWeight) / constK;
            float satietyWeight = (exponentBases[pony.ponyData.Satiety.CurrentValue] * PonyConstants.SatietyWeight) / constK;
            float hygieneWeight = (exponentBases[pony.ponyData.Hygiene.CurrentValue] * PonyConstants.HygieneWeight) / constK;
            float funWeight = (exponentBases[pony.ponyData.Fun.CurrentValue] * PonyConstants.FunWeight) / constK;
            
            // Needs on a 0 to 10 scale, averaged and then multiplied by 10, give 0 to 100. All
            // five needs at 5 give 50, whatever the weights.
            Condition = Mathf.RoundToInt((((int)pony.ponyData.Rest) * restWeight + ((int)pony.ponyData.Toilet) * toiletWeight + ((int)pony.ponyData.Satiety) * satietyWeight + ((int)pony.ponyData.Hygiene) * hygieneWeight + ((int)pony.ponyData.Fun) * funWeight) / (restWeight + toiletWeight + satietyWeight + hygieneWeight + funWeight) * 10);
        }

    }
}
