/*
 * Queues need-change icons for one pet and shows them one at a time from the pool at the pet's
 * mouth. Each Show method drops a zero change, queues the need with its sign and calls ShowNext.
 * IsShowing blocks a second icon until PropertyChangedIcon.Disable calls TryShowNext, which clears
 * the flag and moves on. A Pony component must sit on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Plugins.RichUnity.Utils;

namespace Ponies{

    public class ProperyIconSpawner : ObjectPool {

        public enum IconProperty
        {
            Health, Rest, Toilet, Satiety, Hygiene, Fun
        }

        public enum IconSign
        {
            Plus, Minus
        }

        public bool IsShowing {get; set;}

        /// <summary>
        /// First in, first out, so icons appear in the order the changes were reported.
        /// </summary>
        Queue<Pair<IconProperty, IconSign>> iconQueue = new Queue<Pair<IconProperty, IconSign>>();

        private IconSign GetSign(int deltaValue)
        {
            // Callers have already dropped zero, so only negative values reach Minus.
            return deltaValue > 0 ? IconSign.Plus : IconSign.Minus;
        }

        public void ShowHealth(int deltaValue)
        {
            if(deltaValue == 0){return;}
            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Health, GetSign(deltaValue)));
            ShowNext();
        }

        public void ShowRest(int deltaValue)
        {
            if(deltaValue == 0){return;}
            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Rest, GetSign(deltaValue)));
            ShowNext();
        }

        public void ShowToilet(int deltaValue)
        {
            if(deltaValue == 0){return;}
            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Toilet, GetSign(deltaValue)));
            ShowNext();
        }

        public void ShowSatiety(int deltaValue)
        {
            if(deltaValue == 0){return;}
            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Satiety, GetSign(deltaValue)));
            ShowNext();
        }

        public void ShowHygiene(int deltaValue)
        {
            if(deltaValue == 0){return;}
            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Hygiene, GetSign(deltaValue)));
            ShowNext();
        }

        public void ShowFun(int deltaValue)
        {
            if(deltaValue == 0){return;}
            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Fun, GetSign(deltaValue)));
            ShowNext();
        }

        public void TryShowNext()
        {
            IsShowing = false;
            ShowNext();
        }

        void ShowNext()
        {   
            // Starts a new icon only when one is waiting and none is on screen.
            if(iconQueue.Count > 0 && !IsShowing)
            {
                GameObject icon = Spawn();
                // If the pool gives nothing, the entry stays queued and IsShowing stays false, so
                // the next Show call or TryShowNext retries.
                if(icon == null)
                {
                    return;
                }
                PropertyChangedIcon poolableIcon = icon.GetComponent<PropertyChangedIcon>();
                poolableIcon.transform.position = GetComponent<Pony>().MouthPosition;
                Pair<IconProperty, IconSign> view = iconQueue.Dequeue();
                poolableIcon.Show(view.Key, view.Value);
                // Stays set until the icon's Disable calls TryShowNext.
                IsShowing = true; 
            }
        }
    }
}
