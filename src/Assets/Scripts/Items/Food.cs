/*
 * Food is a play item that ponies eat in bites. A pony entering its trigger starts a half-second
 * timer. After that, a one-second looping timer feeds the current pony on each tick in which the
 * pony is idle. Each bite raises toughness, which picks the sprite and is written to the item's
 * save data. The third bite ends the active drag through GrabPointer, removes the item from
 * PlayItemsManager and destroys it. While the item is being dragged, FoodReaction.food points to
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using Ponies;

using Assets.Scripts.Coins;
using Assets.Scripts.Dragging;
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.Save.Data;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Items
{
    public class Food : PlayItem
    {
        public Sprite[] Sprites;

        SpriteRenderer spriteRenderer;
        FoodDescription foodDescription;

        protected UnityEventTimer StartEatTimer = new UnityEventTimer();
        protected UnityEventTimer NextHrumHrumTimer = new UnityEventTimer();

        Ponies.Pony pony;
        // Every pony standing on the food; the last one to come is the one that eats.
        List<Ponies.Pony> standingPonies = new List<Ponies.Pony>();
        /// <summary>
        /// Bites taken so far, from 0 to 3; IsFull is true only before the first bite.
        /// </summary>
        int toughness;

        protected override PlayItemsData.PlayItemData InstantiateData()
        {
            // Saves toughness along with name and position, so a loaded item resumes at the same
            // bite.
            return new PlayItemsData.FoodData() { Name = Name, Position = transform.position, Toughness = toughness };
        }

        public bool IsFull
        {
            get { return toughness == 0; }
        }

        void Awake()
        {
            toughness = 0;
            foodDescription = GetComponent<FoodDescription>();
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void Start()
        {
            // Toughness indexes the sprite, and it reaches 0, 1 and 2 here and in HrumHrum, so
            // Sprites needs at least three entries.
            spriteRenderer.sprite = Sprites[toughness];
            StartEatTimer.Looped = false;
            StartEatTimer.TimeLimit = 0.5f;
            StartEatTimer.EndedEvent.AddListener(StartEat);
            NextHrumHrumTimer.TimeLimit = 1f;
            NextHrumHrumTimer.EndedEvent.AddListener(HrumHrum);
            GetComponent<DraggableItem>().OnDragBeginEvent.AddListener(OnDragBeginHandler);
            GetComponent<DraggableItem>().OnDragEndEvent.AddListener(OnDragEndHanler);
        }

        void OnDragBeginHandler()
        {
            FoodReaction.food = this;
        }

        void OnDragEndHanler()
        {
            // Clears the reference only if no other food has taken it in the meantime.
            if (FoodReaction.food == this)
                FoodReaction.food = null;
        }

        public void Update()
        {
            float deltatime = Time.deltaTime;
            StartEatTimer.Update(deltatime);
            NextHrumHrumTimer.Update(deltatime);
            Data.Position = transform.position;
        }

        private void StartEat()
        {
            NextHrumHrumTimer.Looped = true;
            NextHrumHrumTimer.Start();
        }

        private void HrumHrum()
        {
            // A bite only lands while the eater is idle; on other ticks nothing happens and the
            // timer keeps looping.
            if (pony != null && pony.ponyData.state == State.Idle)
            {
                pony.Feed(foodDescription.Value, true);
                ++toughness;
                (Data as PlayItemsData.FoodData).Toughness = toughness;
                // For example, bites one and two set toughness to 1 and 2 and show those sprites;
                // the third bite reaches 3 and removes the item.
                if (toughness < 3)
                    spriteRenderer.sprite = Sprites[toughness];
                else
                {
                    GrabPointer.Instance.DraggableObject.End();
                    PlayItemsManager.Instance.Remove(this);
                    Destroy(gameObject);
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Arrivals are counted only while this object's collider is a trigger.
            if (!GetComponent<Collider2D>().isTrigger)
                return;

            if (collision.tag == "Pony")
            {
                // The newest arrival becomes the eater.
                pony = collision.transform.parent.GetComponent<Ponies.Pony>();
                standingPonies.Add(pony);
                StartEatTimer.Start();
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.tag == "Pony")
            {
                // Another pony still standing on the food goes on eating it.
                standingPonies.Remove(collision.transform.parent.GetComponent<Ponies.Pony>());
                if (standingPonies.Count > 0)
                {
                    pony = standingPonies[standingPonies.Count - 1];
                    return;
                }
                // When no pony is left, both timers end without firing, which stops the eating.
                StartEatTimer.EndNoEvent();
                NextHrumHrumTimer.Looped = false;
                NextHrumHrumTimer.EndNoEvent();
                pony = null;
            }
        }

        protected override void OnDataSet()
        {
            transform.position = Data.Position;
            // The restored toughness continues the bite count.
            toughness = (Data as PlayItemsData.FoodData).Toughness;
        }
    }

    [System.Serializable]
    public class FoodDescription : ItemDescription
    {
        /// <summary>
        /// Amount passed to Pony.Feed on each bite.
        /// </summary>
        public int Value;
        public override InventoryData.InventoryObjectTypes Type { get { return InventoryData.InventoryObjectTypes.Food; } }
    }
}
