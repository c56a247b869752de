// Stand-in for Unity's UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and TMPro;
// it is not Unity. Only the members the scripts and example/ call, each doing its work.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        /// <summary>
        /// A copy with its own list of listeners, so the two share none added later.
        /// </summary>
        internal UnityEventBase Copy()
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(Action<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> call in calls.ToArray())
            {
                call(arg);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class Outline : Behaviour
    {
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Invokes onClick unconditionally, unlike Unity's Button, which first checks that it
            // is active and interactable.
            onClick.Invoke();
        }
    }

    public class Toggle : Behaviour, IPointerClickHandler
    {
        private bool on;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        /// <summary>
        /// Turning on inside a ToggleGroup (the nearest one above) first turns off the group's
        /// other toggles that are on; each change invokes that toggle's onValueChanged.
        /// </summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (value == on)
                {
                    return;
                }
                ToggleGroup group = Group();
                if (value && group != null)
                {
                    foreach (Toggle other in group.GetComponentsInChildren<Toggle>())
                    {
                        if (other != this)
                        {
                            other.isOn = false;
                        }
                    }
                }
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>
        /// A click turns the toggle on.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // A click only ever turns the toggle on. Unity's Toggle flips isOn instead, so there a
            // click on an ungrouped toggle that is on turns it off.
            isOn = true;
        }

        private ToggleGroup Group()
        {
            // Finds the nearest ToggleGroup among the ancestors, whereas Unity uses only the group
            // assigned to the toggle's group property.
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent<ToggleGroup>() != null)
                {
                    return t.GetComponent<ToggleGroup>();
                }
            }
            return null;
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; }
    }
}
