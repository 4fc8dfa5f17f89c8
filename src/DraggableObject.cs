/*
 * An editor object with its event and obstacle types, its own EventObject, and two flags that
 * setUpDragObj sets together.
 */
using UnityEngine;

class DraggableObject : MonoBehaviour
{
    public EventType eventType;
    public ObstacleType obstacleType;
    public EventObject eventObj = new EventObject();

    public bool dragged;
    public bool fromPanel;

    public void setUpDragObj(bool dragged, bool fromPanel)
    {
        this.dragged = dragged;
        this.fromPanel = fromPanel;
    }
}
