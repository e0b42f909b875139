using System;
using UnityEngine.Events;

namespace Assets.Plugins.RichUnity.Properties
{
    /// <summary>
    /// An int value kept between 0 and MaxValue, with events on change. It is saved with its
    /// values (BinaryFormatter, inside PonyData); its listeners are left out of the save and the
    /// events are made again on first use after a load.
    /// </summary>
    [Serializable]
    public class Property
    {
        public int StartValue = 10;
        public int MaxValue = 10;

        private int currentValue;
        private int deltaValue;
        /// <summary>
        /// Set by the first Init and saved, so that Init keeps a loaded property's values.
        /// </summary>
        private bool initialized;

        [NonSerialized]
        private UnityEvent<Property> onValueChangedEvent;
        [NonSerialized]
        private UnityEvent onZeroOutEvent;
        [NonSerialized]
        private UnityEvent onRessurectEvent;

        /// <summary>
        /// Fired by every AddValue and every set of CurrentValue, also when nothing changed
        /// (DeltaValue 0).
        /// </summary>
        public UnityEvent<Property> OnValueChangedEvent
        {
            get { return onValueChangedEvent ?? (onValueChangedEvent = new UnityEvent<Property>()); }
        }

        /// <summary>
        /// Fired when the value reaches 0.
        /// </summary>
        public UnityEvent OnZeroOutEvent
        {
            get { return onZeroOutEvent ?? (onZeroOutEvent = new UnityEvent()); }
        }

        /// <summary>
        /// Fired when the value leaves 0.
        /// </summary>
        public UnityEvent OnRessurectEvent
        {
            get { return onRessurectEvent ?? (onRessurectEvent = new UnityEvent()); }
        }

        /// <summary>
        /// Setting it goes through AddValue: clamped to 0..MaxValue, with the same events.
        /// </summary>
        public int CurrentValue
        {
            get { return currentValue; }
            set { AddValue(value - currentValue); }
        }

        /// <summary>
        /// The change the last AddValue really applied: 0 when the value was already at a limit.
        /// </summary>
        public int DeltaValue
        {
            get { return deltaValue; }
        }

        /// <summary>
        /// A fresh property takes StartValue; one that was initialized before (a loaded save) keeps
        /// its value. Either way no change is pending afterwards.
        /// </summary>
        public void Init()
        {
            if (!initialized)
            {
                currentValue = Clamp(StartValue);
                initialized = true;
            }
            deltaValue = 0;
        }

        /// <summary>
        /// Adds delta, clamped to 0..MaxValue, then fires OnValueChangedEvent, and OnZeroOutEvent
        /// or OnRessurectEvent when the value reached or left 0.
        /// </summary>
        public void AddValue(int delta)
        {
            int oldValue = currentValue;
            currentValue = Clamp(oldValue + delta);
            deltaValue = currentValue - oldValue;

            OnValueChangedEvent.Invoke(this);
            if (oldValue != 0 && currentValue == 0)
            {
                OnZeroOutEvent.Invoke();
            }
            else if (oldValue == 0 && currentValue != 0)
            {
                OnRessurectEvent.Invoke();
            }
        }

        /// <summary>
        /// Brings the value down to 0 through AddValue, so the events fire.
        /// </summary>
        public void ZeroOut()
        {
            AddValue(-currentValue);
        }

        public static implicit operator int(Property property)
        {
            return property.CurrentValue;
        }

        private int Clamp(int value)
        {
            return value < 0 ? 0 : (value > MaxValue ? MaxValue : value);
        }
    }
}
