/*
 * Forwards Disable to the PropertyChangedIcon on this object or its nearest parent.
 */
using UnityEngine;

namespace Ponies
{
    public class IconDisabler : MonoBehaviour
    {

        public void Disable()
        {
            GetComponentInParent<PropertyChangedIcon>().Disable();
        }

    }
}
