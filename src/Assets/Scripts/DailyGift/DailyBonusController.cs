/*
 * Shows a daily login calendar and pays one coin reward per day. Start asks a network clock for
 * today's date and works out how many whole days have passed since the saved streak start. If a
 * reward is due, it picks today's slot, marks the calendar and opens it, and the button handler
 * pays that slot and saves the progress. A missed day or a finished calendar restarts the streak
 * at the first slot.
 */
using System;
using System.Globalization;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Text = UnityEngine.UI.Text;

namespace Assets.Scripts.DailyGift
{
    public class DailyBonusController : MonoBehaviour
    {
        StableData stableData;

        public Lerper Lerper;
        public Button GetRewardButton;
        /// <summary>
        /// The network date from the last DaysPassed call; it stays default when the fetch failed.
        /// </summary>
        DateTime dateTime;

        public DailyBonusItem[] Items;

        public Text TodayBonusText;

        int currentItemIndex;
        private int daysPassed;

        public void Awake()
        {
            GetRewardButton.onClick.AddListener(OnGetRewardButtonClick);
        }

        private void OnGetRewardButtonClick()
        {
            // Paying the first day restarts the streak date; later days only advance the index. Paid
            // once: the button stays off while the calendar hides.
            GetRewardButton.interactable = false;
            MasterOfCoin.Instance.Value.AddValue(Items[currentItemIndex].RewardValue);
            if (currentItemIndex == 0)
            {
                stableData.DailyRewardDay = dateTime.ToString(CultureInfo.InvariantCulture);
            }
            // Stored so the next visit can tell whether today's slot, whose index equals the days
            // passed, has been claimed.
            stableData.LastDailyRewardIndex = currentItemIndex;
            Lerper.Decrease();
        }

        public void Start()
        {
            stableData = DataSaveManager.Instance.GetData<StableData>();
            var lastRewardedDay = stableData.LastDailyRewardIndex;
            if (InternetReachable)
            {
                // Read before the condition below, which relies on dateTime having been set by
                // this call.
                daysPassed = DaysPassed;
                // Shown on first ever visit once the date is known, or when at least a day passed
                // since the streak start and today's slot was not already claimed.
                if ((stableData.DailyRewardDay == null && dateTime != default(DateTime)) || (daysPassed >= 1 && daysPassed != stableData.LastDailyRewardIndex))
                {
                    Lerper.Increase();
                    //table formation
                    for (int i = 0; i < Items.Length; i++)
                    {
                        // The localised text for DailyGift.Day followed by a 1-based day number,
                        // so index 2 gets 3.
                        Items[i].DayTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DailyGift.Day") + " " + (i + 1);
                    }

                    // Example: a streak that started three days ago with slot 1 last paid gives 3
                    // - 1 = 2, a missed day, so the streak starts again at slot 0.
                    var restartStreak = stableData.DailyRewardDay == null || (daysPassed - lastRewardedDay) > 1 || (lastRewardedDay == Items.Length - 1); //or user late for a day, or yesterday was a last day
                    if (restartStreak)
                    {
                        currentItemIndex = 0;
                    }
                    else
                    {
                        // Here daysPassed is at most lastRewardedDay + 1, and lastRewardedDay is
                        // below the last index, so the slot is in range; e.g. slot 2 paid
                        // yesterday gives daysPassed 3 now.
                        currentItemIndex = daysPassed;
                    }
                    Items[currentItemIndex].TodayText.gameObject.SetActive(true);
                    // Wraps to the first slot after the last one, matching the restart rule.
                    var tomorowIndex = currentItemIndex < Items.Length - 1 ? currentItemIndex + 1 : 0;
                    Items[tomorowIndex].TomorrowText.gameObject.SetActive(true);
                    for (int i = 0; i <= currentItemIndex; i++)
                    {
                        Items[i].Checked.gameObject.SetActive(true);
                    }
                    for (int i = currentItemIndex + 1; i < Items.Length; i++)
                    {
                        Items[i].Unchecked.gameObject.SetActive(true);
                    }

                    // Uses the same '@' suffix as the item reward labels.
                    TodayBonusText.text = Items[currentItemIndex].RewardValue + "@";
                }
            }
            else
            {
                Debug.Log("No connection bro");
            }
        }

        private int DaysPassed
        {
            get
            {
                try
                {
                    dateTime = NetworkDateTime.GetNistDateTime();
                    if (stableData.DailyRewardDay == null)
                    {
                        // With no streak yet this returns -1, the same value as a failed fetch,
                        // though dateTime is already set.
                        return -1;
                    }
                    // Saved and parsed in the invariant culture, so a change of culture reads it.
                    var lastRewardDay = DateTime.Parse(stableData.DailyRewardDay, CultureInfo.InvariantCulture);
                    // Counts whole days, truncated, so 1 day 23 hours counts as 1.
                    return (dateTime - lastRewardDay).Days;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        private bool InternetReachable
        {
            // Only a carrier or local network counts; even then the fetch may fail, and DaysPassed
            // returns -1.
            get { return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
    }
}
