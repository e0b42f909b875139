/*
 * Text bubble that follows a pet's head plus an offset and begins fading once it has been up for
 * PhraseLifetime seconds. Show restarts the timer at full opacity; Hide makes it transparent at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ponies{

    public class PonyPhrase : MonoBehaviour {

        public Text text;
        public RectTransform rtr;
        public Pony target;
        public Vector3 offset;

        private float phraseTime;

        void Awake()
        {
            text = GetComponent<Text>();
            rtr = GetComponent<RectTransform>();
        }

        void Update()
        {
            if (target)
            {
                rtr.position = target.body.Head.transform.position + offset;
            }

            phraseTime += Time.deltaTime;
            if (phraseTime >= PonyConstants.PhraseLifetime)
            {

                // Moving alpha by 2 × deltaTime of the way to 0 each frame gives an exponential
                // fade; at 60 fps about 3.3% of the alpha goes per frame.
                text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(text.color.a, 0, 2 * Time.deltaTime));
            }
        }

        public void Show()
        {
            phraseTime = 0;
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f);
        }

        public void Hide()
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        }


    }
}
