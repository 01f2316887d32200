// Stand-in for Unity's UI, event system and the Lean GUI joystick (not their code): state and
// callbacks only, nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners run in the order added, over a copy of the list, so one added during Invoke waits
    /// for the next call; Slider and Dropdown fire onValueChanged only on a real change, and
    /// Button's Press and Release stand in for pointer input.
    /// </summary>
    public class UnityEvent
    {
        readonly List<System.Action> listeners = new List<System.Action>();
        public void AddListener(System.Action call) => listeners.Add(call);
        public void Invoke() { foreach (System.Action a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T>
    {
        readonly List<System.Action<T>> listeners = new List<System.Action<T>>();
        public void AddListener(System.Action<T> call) => listeners.Add(call);
        public void Invoke(T value) { foreach (System.Action<T> a in listeners.ToArray()) a(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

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
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            // value takes any float here, unlike Unity's Slider, which clamps it to
            // minValue..maxValue.
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Behaviour
    {
        int current;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    // While pressed its Image has alpha 1, else its own colour; release runs onClick.
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        Color own;
        bool pressed;

        public void Press()
        {
            Image image = GetComponent<Image>();
            if (image != null && !pressed)
            {
                own = image.color;
                image.color = new Color(own.r, own.g, own.b, 1);
            }
            pressed = true;
            Pointer<IPointerEnterHandler>(h => h.OnPointerEnter(new PointerEventData()));
            Pointer<IPointerDownHandler>(h => h.OnPointerDown(new PointerEventData()));
        }

        public void Release()
        {
            Image image = GetComponent<Image>();
            if (image != null && pressed) image.color = own;
            pressed = false;
            Pointer<IPointerUpHandler>(h => h.OnPointerUp(new PointerEventData()));
            Pointer<IPointerExitHandler>(h => h.OnPointerExit(new PointerEventData()));
            onClick.Invoke();
        }

        void Pointer<T>(System.Action<T> send)
        {
            foreach (Component c in gameObject.components.ToArray())
                if (c is T handler) send(handler);
        }
    }
}

namespace Lean.Gui
{
    using UnityEngine;

    // ScaledValue is the drag offset over the radius, at most length 1, zero when let go.
    public class LeanJoystick : MonoBehaviour
    {
        public float radius = 100;
        public Vector2 ScaledValue { get; private set; }

        public void Drag(Vector2 offset)
        {
            Vector2 v = offset * (1 / radius);
            ScaledValue = v.magnitude > 1 ? v * (1 / v.magnitude) : v;
        }

        public void Release() => ScaledValue = Vector2.zero;
    }
}
