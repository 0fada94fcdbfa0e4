// Stand-in for Unity (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems): UnityEvent,
// Image, Button, Slider and EventSystem.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float sliderValue;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // Kept in 0..1; a change raises onValueChanged.
        public float value
        {
            get { return sliderValue; }
            set
            {
                float clamped = Math.Clamp(value, 0f, 1f);
                if (clamped != sliderValue)
                {
                    sliderValue = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject;

        // Not Unity's: the host's input says whether the pointer is over the UI.
        public bool pointerOverGameObject;

        public EventSystem()
        {
            // Unity picks current among its enabled EventSystems; here the last one constructed,
            // active or not, becomes current.
            current = this;
        }

        public static EventSystem current { get; set; }

        public bool IsPointerOverGameObject()
        {
            return pointerOverGameObject;
        }
    }
}
