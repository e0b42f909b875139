/*
 * Plays this object's sound each time the InWorldButton on the same object raises its click event;
 * the listener is added in Start.
 */
using Assets.Plugins.RichUnity.Audio;

namespace Assets.Scripts.InWorldUI
{
    public class SoundInWorldButton : SoundSource
    {
        public void Start()
        {
            GetComponent<InWorldButton>().OnClickEvent.AddListener(OnClick);
        }

        private void OnClick()
        {
            PlaySound();
        }
    }
}
