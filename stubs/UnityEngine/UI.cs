// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and
// its Canvas, written for this project.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>An overlay canvas: its centre stands at (360, 640) of a 720 x 1280 screen.</summary>
    public class Canvas : Behaviour
    {
        /// <summary>
        /// Holds bare UI types with no layout, drawing or input handling of their own. A UnityEvent
        /// calls its listeners in the order they were added, over a copy of the list.
        /// </summary>
        internal override void OnAttach() => transform.localPosition = new Vector3(360, 640);
    }

    public class Camera : Behaviour { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class RectTransformUtility
    {
        /// <summary>On an overlay canvas the world point is the screen point.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        private float current;

        /// <summary>Kept between minValue and maxValue.</summary>
        public float value
        {
            get { return current; }
            // Setting the value only clamps it; unlike Unity's Slider, no onValueChanged event is
            // raised.
            set { current = Math.Min(Math.Max(value, minValue), maxValue); }
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class GridLayoutGroup : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>The button clicked last.</summary>
        public GameObject currentSelectedGameObject;
    }
}
