// Stand-in for the Unity engine (not a rebuild): the UI components, events and scene manager that the
// game's scripts and the start call. Nothing is drawn; the start prints the texts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();

        /// <summary>A copy whose listeners on copied objects call their copies.</summary>
        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(d => d.Target != null && map.TryGetValue(d.Target, out object target)
                ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : MonoBehaviour
    {
        public IEnumerable<Toggle> ActiveToggles()
        {
            return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isOn);
        }
    }

    public class Toggle : MonoBehaviour
    {
        public ToggleGroup group;
        bool on;

        /// <summary>Turning one on turns the others of its group off.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (value && group != null)
                    foreach (Toggle t in group.ActiveToggles())
                        t.on = false;
                on = value;
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        float max = 1, current;

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }

        /// <summary>Kept within minValue..maxValue.</summary>
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, max);
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        /// <summary>
        /// Select and ActivateInputField do nothing here, unlike Unity, where they focus the field
        /// and open it for typing.
        /// </summary>
        public void Select()
        {
        }

        public void ActivateInputField()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// SceneManager has no members here, unlike Unity, whose static class loads and queries scenes.
    /// </summary>
    public class SceneManager
    {
    }
}
