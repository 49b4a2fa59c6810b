// The engine's stand-in (not Unity): the uGUI controls and events that syvelin/Main.cs uses. Nothing
// is drawn; setting a value raises its change event, as in Unity.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        internal void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        internal void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float _value;
        /// <summary>
        /// Any float is kept, unlike Unity, which clamps value to minValue..maxValue (0..1 by
        /// default) before storing it and raising the event.
        /// </summary>
        public float value { get => _value; set { if (_value == value) return; _value = value; onValueChanged.Invoke(value); } }
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
    }

    public class Toggle : MonoBehaviour
    {
        bool _isOn;
        public bool isOn { get => _isOn; set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
    }

    public class InputField : MonoBehaviour
    {
        string _text = "";
        public string text { get => _text; set { value = value ?? ""; if (_text == value) return; _text = value; onValueChanged.Invoke(value); } }
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
        public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();
    }
}
