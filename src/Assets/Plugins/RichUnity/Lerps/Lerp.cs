using UnityEngine;

namespace Assets.Plugins.RichUnity.Lerps
{
    /// <summary>
    /// Something a Lerper beside it drives: it gets the Lerper's value, 0 to 1.
    /// </summary>
    public abstract class Lerp : MonoBehaviour
    {
        public abstract void ChangeValue(float percentage);
    }
}
