/*
 * A singleton label for the coin total that also queues each change as a signed string and flashes
 * the changes one at a time on a second label. UpdateDisplay runs from Start and whenever the
 * total changes, and Update takes entries off the queue.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Coins
{
    public class CoinDisplay : MonoBehaviour
    {
        public static CoinDisplay Instance;
        public Text Text;
        public Text ValueChangedLabel;
        public Lerper ValueChangedLerper;
        private List<string> updates = new List<string>();
        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        public void Start()
        {
            UpdateDisplay();
        }

        private bool firstUpdate = true;
        public void UpdateDisplay()
        {
            var value = MasterOfCoin.Instance.Value;
            Text.text = value.CurrentValue.ToString();
            // The first call only shows the loaded total, so no change flashes when the scene
            // starts.
            if (firstUpdate)
            {
                firstUpdate = false;
            }
            else
            {
                // Positive deltas get a plus sign, e.g. 5 shows as '+5' and -3 shows as '-3'.
                updates.Add(value.DeltaValue > 0 ? "+" + value.DeltaValue : value.DeltaValue.ToString());
            }
        }

        public void Update()
        {
            if (updates.Count > 0 && !ValueChangedLabel.gameObject.activeSelf)
            {
                // The newest entry is taken first, and a new one is shown only after the label
                // object has been deactivated.
                var update = updates[updates.Count - 1];
                updates.RemoveAt(updates.Count - 1);
                ValueChangedLabel.text = update;
                ValueChangedLerper.Increase();
            }
        }

        public void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
