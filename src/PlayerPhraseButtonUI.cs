/*
 * A phrase button that sends its phrase key to the pony dialog window when clicked. It shows the
 * localized text for that key once UpdateText is called, and eases its anchored position toward
 * targetPosition every frame.
 */
using Ponies;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPhraseButtonUI : MonoBehaviour
{
    public string phraseKey;
    private Text textLabel;
    private Button button;
    public RectTransform rtr;

    public Vector2 targetPosition;

    private void Awake()
    {
        textLabel = GetComponentInChildren<Text>();
        button = GetComponent<Button>();
        rtr = GetComponent<RectTransform>();

        button.onClick.AddListener(() =>
        {
            PonyDialogWindowUI.instance.SayPhraseToPony(phraseKey);
        });
    }

    private void Update()
    {
        // Moves 6 * deltaTime of the remaining distance each frame, about a tenth at 60 frames per
        // second, so the motion slows as it nears the target.
        rtr.anchoredPosition = Vector2.Lerp(rtr.anchoredPosition, targetPosition, 6f * Time.deltaTime);
    }

    public void UpdateText()
    {
        textLabel.text = LanguageManager.Instance.GetTextValue(phraseKey);
    }
}
