/*
 * Counts show requests: the object turns on with the first Show and turns off only when Hide
 * brings the count back to zero, so calls must be paired.
 */
using UnityEngine;

namespace Assets.Scripts.Pony.ObjectActions
{
    public class Cover : MonoBehaviour
    {
        private int requestCount;
        
        public void Show()
        {
            if (requestCount == 0)
                gameObject.SetActive(true);

            requestCount++;
        }

        public void Hide()
        {
            requestCount--;

            if (requestCount == 0)
                gameObject.SetActive(false);
        }
    }
}
