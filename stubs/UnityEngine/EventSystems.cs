// Stand-in for Unity's engine: event system (UIBehaviour, PointerEventData, drag handlers) and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>UI components bring a RectTransform with them.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<System.Action> listeners = new List<System.Action>();
        public void AddListener(System.Action call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}
