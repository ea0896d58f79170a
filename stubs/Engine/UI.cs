// Stands in for Unity's events (UnityEngine.Events) and UI (UnityEngine.UI): the widgets hold their values,
// a click or an edit comes from the player's typed commands.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Clone(Dictionary<object, object> map);

        /// <summary>
        /// Keeps only listeners whose target was copied and points them at the copy; Unity's
        /// Instantiate copies listeners set up in the editor and never ones added through
        /// AddListener.
        /// </summary>
        protected static List<D> Rebind<D>(List<D> calls, Dictionary<object, object> map) where D : Delegate =>
            calls.Where(d => d.Target != null && map.ContainsKey(d.Target))
                .Select(d => (D)d.Method.CreateDelegate(typeof(D), map[d.Target])).ToList();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() => calls.ToList().ForEach(call => call());
        internal override UnityEventBase Clone(Dictionary<object, object> map) => new UnityEvent { calls = Rebind(calls, map) };
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
        internal override UnityEventBase Clone(Dictionary<object, object> map) => new UnityEvent<T0> { calls = Rebind(calls, map) };
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        internal float alpha = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
            DG.Tweening.DOTween.To(() => this.alpha, a => this.alpha = a, alpha, duration);
    }

    public class Text : Graphic
    {
        public string text = "";
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        string _text = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get => _text;
            set
            {
                if (_text == (value ?? "")) return;
                _text = value ?? "";
                onValueChanged.Invoke(_text);
            }
        }
    }

    /// <summary>
    /// A plain field here, while Unity's Slider clamps value to its range and raises onValueChanged
    /// on a change, and Scrollbar does the same within 0 to 1.
    /// </summary>
    public class Slider : Selectable
    {
        public float value;
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredHeight, preferredWidth;
    }
}
