// Stand-in for Unity's UnityEngine.UI Selectable, Button, Toggle, ToggleGroup and Slider (not the real engine).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable = true;

        /// <summary>
        /// Only the flag is read here, unlike Unity, whose IsInteractable also gives false when an
        /// enclosing CanvasGroup blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() { return interactable; }

        // A press selects the control, as Unity's Selectable does.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Selects without first checking that EventSystem.current exists or that the
            // navigation mode is not None, as Unity does; the pressed state and the visual
            // transition are also left out.
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable())
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (group != null && group.IsActive() && IsActive() && (m_IsOn || (!group.AnyTogglesOn() && !group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        // Unity keeps a list of the enabled toggles that name this group; here they are looked up in the group's hierarchy.
        Toggle[] Members()
        {
            var root = transform;
            while (root.parent != null) root = root.parent;
            return Array.FindAll(root.GetComponentsInChildren<Toggle>(), t => t.group == this && t.IsActive());
        }

        /// <summary>
        /// Unity throws an ArgumentException when the toggle is not part of the group; this stub
        /// has no such check and just switches the other members off.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Members()) if (t != toggle) t.isOn = false;
        }

        public bool AnyTogglesOn() { return Array.Exists(Members(), t => t.isOn); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Math.Clamp(value, 0f, 1f); // Unity's default range
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
