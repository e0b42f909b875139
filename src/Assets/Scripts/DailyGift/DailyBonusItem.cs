/*
 * One calendar slot. Awake writes its reward label from RewardValue, e.g. 50 becomes '50@', while
 * the controller fills in the day title and the marks.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace Assets.Scripts.DailyGift
{
    public class DailyBonusItem : MonoBehaviour
    {
        public Text DayTitle;
        public int RewardValue;
        public Text RewardText;
        public Text TodayText;
        public Text TomorrowText;
        public Image Checked;
        public Image Unchecked;

        public void Awake()
        {
            RewardText.text = RewardValue + "@";
        }
    }
}
