/*
 * Snaps a horizontal ScrollRect to evenly spaced elements after dragging. It forwards drag events
 * to the ScrollRect. A drag shorter than swipeTime moves one element in the drag direction;
 * otherwise the position is rounded to the nearest element. FixedUpdate then lerps toward the
 * target and raises Snap once with the element index, while each new drag raises Unsnap.
 * numberOfElements must be at least 2, because every mapping divides by numberOfElements - 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public ScrollRect scrollRect;
    public int numberOfElements;
    public float snapPower;
    public float minimumDistance;
    public float minimumVelocity;
    public bool requireMinimalVelocity;

    public float swipeTime = 0.2f;

    private bool lerp = false;
    private float closest;
    private bool hasClosest = false;

    private bool eventSend;

    public float beginMovepos;

    public float beginMove;

    public delegate void SnapEvent(bool snapped, int itemNumber);
    public event SnapEvent Snap;
    public event SnapEvent Unsnap;

    public void FixedUpdate()
    {
        if (lerp)
        {
            // While inertia is still above minimumVelocity, hasClosest is cleared, so the target
            // is recomputed from wherever the scroll comes to rest, replacing any swipe target.
            if (!requireMinimalVelocity || Mathf.Abs(scrollRect.velocity.x) < minimumVelocity)
            {
                if (!hasClosest)
                {
                    // This rounds to the nearest element: with 5 elements at 0.6, 0.6*4 + 0.5 =
                    // 2.9 gives index 2, and the target is 2/4 = 0.5.
                    closest = ((int)((scrollRect.horizontalNormalizedPosition * (numberOfElements - 1)) + (1f / 2f))) / (float)(numberOfElements - 1);
                    hasClosest = true;
                }
                if (!eventSend)
                {
                    SendSnap((int)((closest*(numberOfElements-1))+(1f/2f)));
                    eventSend = true;
                }
                // Unscaled time keeps snapping working when Time.timeScale is 0.
                scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, closest, Time.unscaledDeltaTime * snapPower);
                if (Mathf.Abs(scrollRect.horizontalNormalizedPosition - closest) < minimumDistance)
                {
                    lerp = false;
                    hasClosest = false;
                }
            }
            else
            {
                hasClosest = false;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SendUnsnap();
        lerp = false;
        beginMove = Time.unscaledTime;
        beginMovepos = scrollRect.horizontalNormalizedPosition;
        eventSend = false;
        scrollRect.OnBeginDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        lerp = true;
        // A release within swipeTime of the drag start counts as a swipe.
        if (Time.unscaledTime < beginMove + swipeTime)
        {
            closest = NextElement(scrollRect.horizontalNormalizedPosition);
        }
        else
        {
            closest =
                ((int) ((scrollRect.horizontalNormalizedPosition*(numberOfElements - 1)) + (1f/2f)))/
                (float) (numberOfElements - 1);
        }

        print(closest);
        hasClosest = true;
        scrollRect.OnEndDrag(eventData);
    }

    /// <summary>
    /// With 5 elements, a swipe from 0.5 to 0.55 rounds to index 2 and returns 3/4 = 0.75; the
    /// result is clamped to the range 0 to 1.
    /// </summary>
    public float NextElement(float position)
    {
        print(position + " | " + beginMovepos + " | " + scrollRect.velocity);
        var floatNumber = position*(numberOfElements - 1);
        var intNumber = (int) (floatNumber + (1f / 2f));

        if (position > beginMovepos)
        {
            return Mathf.Min(1, (intNumber+1)/(float)(numberOfElements-1));
        }
        else if (position < beginMovepos)
        {
            return Mathf.Max(0, (intNumber-1) / (float)(numberOfElements - 1));
        }
        else
        {
            return beginMovepos;
        }
    }

    public void ShowElement(int element)
    {
        scrollRect.horizontalNormalizedPosition = CalculateElement(element);
    }

    /// <summary>
    /// The element number is one-based: element 1 maps to 0, and element numberOfElements maps to
    /// 1.
    /// </summary>
    public float CalculateElement(int element)
    {
        return (element - 1)/(float) (numberOfElements - 1);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A drag that arrives during snapping cancels it and restarts swipe timing from the
        // current position.
        if (lerp)
        {
            SendUnsnap();
            eventSend = false;
            lerp = false;
            beginMove = Time.unscaledTime;
            beginMovepos = scrollRect.horizontalNormalizedPosition;
        }
        scrollRect.OnDrag(eventData);
    }

    private void SendSnap(int itemNumber)
    {
        if (Snap != null)
        {
            Snap(true, itemNumber);
        }
    }

    private void SendUnsnap()
    {
        if (Unsnap != null)
        {
            Unsnap(false, 0);
        }
    }
}
