// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the
// components the game uses. They hold their state; nothing is drawn or heard, and the event system hits nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>The UI is a screen-space overlay: world and screen points are the same.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Animator : Behaviour { }

    public class Collider2D : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;
        private bool m_Playing;

        /// <summary>
        /// A muted source reports not playing in this stub, unlike Unity, where mute only silences
        /// the sound and isPlaying stays true.
        /// </summary>
        public bool isPlaying { get { return m_Playing && !mute; } }

        public void Play() { m_Playing = clip != null; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!mute && clip != null) Debug.Log("Sound " + clip.name);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// In this stub the camera is ignored and the result is always true; Unity uses the camera
        /// and returns false when the point cannot be projected onto the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        [SerializeField] internal Color m_Color = Color.white;
        public bool raycastTarget = true;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.textureRect.width, sprite.textureRect.height);
        }
    }

    public class Text : Graphic
    {
        [SerializeField] internal string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Outline : Behaviour { }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>The scene's event system. Nothing is drawn, so a raycast hits nothing.</summary>
    public class EventSystem : Behaviour
    {
        private static EventSystem s_Current;

        /// <summary>The event system the UI root would carry; made on first use.</summary>
        public static EventSystem current
        {
            get
            {
                // In this stub, reading current with no event system set creates one on a new
                // GameObject, unlike Unity, which returns null.
                if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }

    public class BaseEventData
    {
        /// <summary>
        /// In this stub the event system argument is dropped, unlike Unity, which keeps it on the
        /// event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IEndDragHandler> endDragHandler { get { return (handler, data) => handler.OnEndDrag((PointerEventData)data); } }
    }
}
