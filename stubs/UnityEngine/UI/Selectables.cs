// Stand-in for the Unity engine (not Unity's code): UI controls (Selectable, Button, Slider, Toggle, ToggleGroup) holding values and firing their events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the UI controls: interactable and the graphic that shows the control.</summary>
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>The graphic that shows the control; when unset, the Graphic on the same object.</summary>
        public Graphic targetGraphic { get; set; }

        public Image image
        {
            get
            {
                if (targetGraphic != null)
                {
                    return targetGraphic as Image;
                }
                return GetComponent<Image>();
            }
            set => targetGraphic = value;
        }

        public virtual bool IsInteractable() => interactable;
    }

    /// <summary>A button: a click on an active, interactable button invokes onClick.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A left click: invokes onClick if the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>A slider: value kept in 0..maxValue; a change fires onValueChanged.</summary>
    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float minValue_;
        private float maxValue_ = 1f;
        private float value_;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float maxValue
        {
            get => maxValue_;
            set
            {
                maxValue_ = value;
                Set(value_, true);
            }
        }

        public virtual float value
        {
            get => value_;
            set => Set(value, true);
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = ClampValue(input);
            if (value_ == newValue)
            {
                return;
            }
            value_ = newValue;
            if (sendCallback)
            {
                onValueChanged.Invoke(newValue);
            }
        }

        private float ClampValue(float input)
        {
            float lo = Mathf.Min(minValue_, maxValue_);
            float hi = Mathf.Max(minValue_, maxValue_);
            return Mathf.Clamp(input, lo, hi);
        }
    }

    /// <summary>
    /// An on/off switch. Setting isOn to a new value fires onValueChanged; in an active group,
    /// turning one on turns the others off, and the last one on stays on unless the group allows
    /// switching all off. A click toggles it when active and interactable.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOn_;
        private ToggleGroup group_;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => isOn_;
            set => Set(value, true);
        }

        /// <summary>The group; joining it with isOn set turns the group's others off.</summary>
        public ToggleGroup group
        {
            get => group_;
            set => SetToggleGroup(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        protected override void OnEnable()
        {
            SetToggleGroup(group_, false);
        }

        protected override void OnDisable()
        {
            if (group_ != null)
            {
                group_.UnregisterToggle(this);
            }
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (group_ != null)
            {
                group_.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                group_ = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (isOn_)
                {
                    newGroup.NotifyToggleOn(this, true);
                }
            }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (isOn_ == value)
            {
                return;
            }
            isOn_ = value;
            if (group_ != null && group_.isActiveAndEnabled && IsActive())
            {
                if (isOn_ || (!group_.AnyTogglesOn() && !group_.allowSwitchOff))
                {
                    isOn_ = true;
                    group_.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(isOn_);
            }
        }
    }

    /// <summary>Keeps at most one of its toggles on (exactly one unless allowSwitchOff).</summary>
    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        /// <summary>Turns every other toggle of the group off.</summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other == toggle || other == null)
                {
                    continue;
                }
                if (sendCallback)
                {
                    other.isOn = false;
                }
                else
                {
                    other.SetIsOnWithoutNotify(false);
                }
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in toggles)
            {
                if (t != null && t.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Unless switching all off is allowed, turns the first toggle on when none is.</summary>
        protected override void Start()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && toggles.Count > 0 && toggles[0] != null)
            {
                toggles[0].isOn = true;
            }
        }
    }
}
