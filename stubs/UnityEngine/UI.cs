// Stand-in for Unity's UI, events and event system (not the engine): graphics keep their text, sprite
// and colour, buttons and toggles invoke the listeners wired to them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
        internal void CopyFrom(UnityEvent other) { listeners = new List<UnityAction>(other.listeners); }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
        internal void CopyFrom(UnityEvent<T0> other) { listeners = new List<UnityAction<T0>>(other.listeners); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Button)base.CloneFor(owner);
            copy.onClick = new ButtonClickedEvent();
            // The copy keeps every listener, including those added with AddListener, whereas
            // Unity's Instantiate carries over only listeners saved with the object, not ones
            // added at run time.
            copy.onClick.CopyFrom(onClick);
            return copy;
        }
    }

    public class Toggle : Behaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a new value invokes onValueChanged, as a click does.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject firstSelectedGameObject;

        public static EventSystem current { get { return Object.FindObjectsOfType<EventSystem>().FirstOrDefault(); } }

        /// <summary>
        /// Does nothing in this stub; Unity makes the object the current selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { }
    }
}
