/*
 * A base for anything the colour editor can recolour. Subclasses supply Color and may override the
 * begin, deny and apply hooks. BeginColorChange runs its hook first and then hands itself to
 * ObjectColorChanger.
 */
using UnityEngine;

namespace Assets.Scripts.Colorizables
{
    public abstract class ColorizableObject : MonoBehaviour
    {
        public bool MoveCameraToObject;

        public virtual void OnColorChangeBegin()
        {

        }

        public virtual void OnColorDeny()
        {

        }

        public virtual void OnColorApply()
        {

        }

        public void BeginColorChange()
        {
            OnColorChangeBegin();
            ObjectColorChanger.Instance.BeginColorChange(this);
        }

        public abstract Color Color { get; set; }
    }
}
