/*
 * Pooled icon that shows which need changed and in which direction. ProperyIconSpawner spawns it
 * and calls Show; Disable hands control back to that spawner so the next queued icon can appear,
 * then hides this one. Each sprite array needs two entries: index 0 for a rise and index 1 for a
 * fall.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;

namespace Ponies{

    public class PropertyChangedIcon : PoolableObject {

        public SpriteRenderer SpriteRenderer;
        public Sprite[] HealthIcons = new Sprite[2];
        public Sprite[] RestIcons = new Sprite[2];
        public Sprite[] ToiletIcons = new Sprite[2];
        public Sprite[] SatietyIcons = new Sprite[2];
        public Sprite[] HygieneIcons = new Sprite[2];
        public Sprite[] FunIcons = new Sprite[2];

        public void Show(ProperyIconSpawner.IconProperty property, ProperyIconSpawner.IconSign sign)
        {
            // Plus maps to slot 0 and Minus to slot 1 of whichever array matches the need.
            int signInt = 0;

            if(sign == ProperyIconSpawner.IconSign.Minus)
            {
                signInt = 1;
            }

            switch(property)
            {
                case ProperyIconSpawner.IconProperty.Health:
                    SpriteRenderer.sprite = HealthIcons[signInt];
                    break;

                case ProperyIconSpawner.IconProperty.Rest:
                    SpriteRenderer.sprite = RestIcons[signInt];
                    break;

                case ProperyIconSpawner.IconProperty.Toilet:
                    SpriteRenderer.sprite = ToiletIcons[signInt];
                    break;

                case ProperyIconSpawner.IconProperty.Satiety:
                    SpriteRenderer.sprite = SatietyIcons[signInt];
                    break;

                case ProperyIconSpawner.IconProperty.Hygiene:
                    SpriteRenderer.sprite = HygieneIcons[signInt];
                    break;

                case ProperyIconSpawner.IconProperty.Fun:
                    SpriteRenderer.sprite = FunIcons[signInt];
                    break;
            }
        }

        public void Disable()
        {
            // Clears the spawner's busy flag and asks it for the next icon; the spawner is
            // searched for on this object and its parents.
            gameObject.GetComponentInParent<ProperyIconSpawner>().TryShowNext();
            gameObject.SetActive(false);   
        }
    }
}
