/*
 * A slide: seating a pony shows a use button, and pressing it disables dragging, calls
 * Lerper.Increase and grants Fun and maybe a coin. SlideLerp moves the pony from StartTransform to
 * EndTransform while changing its scale, and OnSlided releases the pony from the furniture and
 * resets the lerper.
 */
using UnityEngine;
using UnityEngine.Events;
using Assets.Plugins.RichUnity.Lerps;
using Ponies;
using UnityEngine.SceneManagement;
using Assets.Plugins.RichUnity.ParticleSystems;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Pony.ObjectActions
{
    [RequireComponent(typeof(CoinSource))]
    public class SlideAction : SitAction
    {
        private Lerper Lerper;

        SlideLerp slideLerp;

        bool slided = false;
        public InWorldButton UseButton;

        public BurstPS StarPS;

        CoinSource coinSource;

        public override void Awake()
        {
            base.Awake();

            Lerper = GetComponent<Lerper>();
            slideLerp = GetComponent<SlideLerp>();
            coinSource = GetComponent<CoinSource>();

            UseButton.OnClickEvent.AddListener(Slide);
        }


        protected override void OnDo()
        {
            base.OnDo();
            Pony.ApplyOutsideScale();

            // Setting the pony here also captures its current scale as the lerp's start scale.
            slideLerp.Pony = Pony;

            slided = false;
            UseButton.gameObject.SetActive(true);
        }

        void Slide()
        {
            // Clicks made while no pony is seated are ignored.
            if (Done)
            {
                Pony.DragEnabled = false;
                Lerper.Increase();

                Pony.AddProperty(Pony.ponyData.Fun, 1);  

                if (Pony.ponyData.mood > Mood.Crying && PonyConstants.CoinDropRandom)
                {
                    coinSource.Spawn();
                }
                UseButton.gameObject.SetActive(false);
                StarPS.Burst();
            }
        }

        protected override void OnUndo()
        {
            base.OnUndo();
            Pony.DragEnabled = true;

            // After a slide the lerp has already set the scale to StartScale divided by
            // OutsideFurniturePonyScale, so CancelOutsideScale is skipped.
            if (!slided)
            {
                Pony.CancelOutsideScale();
            }
            slideLerp.Pony = null;
            UseButton.gameObject.SetActive(false);
        }

        public void OnSlided()
        {
            slided = true;
            // OnUndo is called directly rather than Undo, so the furniture release runs but Pony
            // is not cleared here.
            OnUndo();
            Lerper.Reset();

        }
    }
}

public class SlideLerp : Lerp
{
    public Transform StartTransform;
    public Transform EndTransform;

    public Vector3 StartScale;
    public Vector3 EndScalse;

    Pony pony;
    public Pony Pony
    {
        private get { return pony; }
        set
        {
            pony = value;

            if(pony != null)
            {
                StartScale = pony.Scale;
                // Divides out the outside-furniture factor; for example, a factor of 0.8 on a
                // start scale of 0.8 gives an end scale of 1.
                EndScalse = StartScale * 1 / PonyConstants.OutsideFurniturePonyScale;
            }
        }
    }

    public override void ChangeValue(float percentage)
    {
        if(Pony != null)
        {
            Pony.Position = Vector3.Lerp(StartTransform.position, EndTransform.position, percentage);
            Pony.Scale = Vector3.Lerp(StartScale, EndScalse, percentage);
        }
    }
}
