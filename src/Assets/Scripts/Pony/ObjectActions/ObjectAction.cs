/*
 * Base for furniture a pony can be placed on. Do records the pony and runs the subclass's OnDo,
 * Undo runs OnUndo and clears the pony, and Done reports whether a pony is assigned. It also owns
 * a spawned action indicator and switches between normal and enlarged scale.
 */
using UnityEngine;
using Ponies;

namespace Assets.Scripts.Pony.ObjectActions
{
    public abstract class ObjectAction : MonoBehaviour
    {
        public static readonly float SelectedScale = 1.3f;

        public Ponies.Pony Pony { get; private set; }
        public bool ExtraScale { get; private set; }
        
        GameObject indicator;

        Vector3 startScale;
        Vector3 extraScale;

        public virtual void Awake()
        {
            // Loaded from Resources and parented to this object, so it moves and is destroyed with
            // it.
            indicator = Instantiate(Resources.Load("Prefabs/ActionIndicator"), transform) as GameObject;
            indicator.SetActive(false);

            startScale = new Vector3(1, 1, 1);
            extraScale = startScale * SelectedScale;
        }

        public void Start()
        {
            SetScale(false);
        }

        public bool Done
        {
            get
            {
                return Pony != null;
            }
        }

        public void SetActiveIndicator(bool active)
        {
            if (indicator != null)
                indicator.SetActive(active);
        }

        public void SetScale(bool extra)
        {
            ExtraScale = extra;
            // Scale is absolute: (1,1,1) when normal and (1.3,1.3,1.3) when selected, whatever
            // scale the object had before.
            transform.localScale = extra ? extraScale : startScale;
        }

        public void Do(Ponies.Pony pony)
        {
            Pony = pony;
            OnDo();
            indicator.SetActive(false);
        }
        
        public void Undo()
        {
            // Guarded so that repeated calls, including the one from OnDestroy, run OnUndo only
            // once per Do.
            if (Pony != null)
            {
                OnUndo();
                Pony = null;
            }
           
        }

        public void OnDestroy()
        {
            Undo();
        }

        protected abstract void OnDo();
        protected virtual void OnUndo() { }
    }
}
