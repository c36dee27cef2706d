// Stand-in for the Unity engine's events and UI components, not the engine itself: the host wires
// listeners as the inspector would, and a click is played by the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Turning one on turns the others of its group off; each change raises onValueChanged.</summary>
    public class Toggle : Selectable
    {
        bool m_IsOn;
        ToggleGroup m_Group;
        public UnityEvent onValueChanged = new UnityEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.m_Toggles.Remove(this);
                m_Group = value;
                if (value != null) value.m_Toggles.Add(this);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) foreach (Toggle other in m_Group.m_Toggles.ToArray()) if (other != this) other.isOn = false;
                onValueChanged.Invoke();
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.Where(t => t.isOn).ToArray(); }
    }

    /// <summary>A value from 0 to 1; each change raises onValueChanged.</summary>
    public class Slider : Selectable
    {
        float m_Value;
        public UnityEvent onValueChanged = new UnityEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                value = System.Math.Clamp(value, 0f, 1f);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke();
            }
        }
    }
}
