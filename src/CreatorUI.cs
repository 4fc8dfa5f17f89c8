/*
 * Holds the level editor's size panels, the prefab for each placeable shape, the SEB and SEQ
 * zones, the skate, and the editor's current choices. Each getter returns its choice field
 * unchanged.
 */
using UnityEngine;

/// <summary>
/// The level editor's current mode, selection and prefabs.
/// </summary>
class CreatorUI : MonoBehaviour
{
    public GameObject squareSizePanel;
    public GameObject circleSizePanel;

    public DraggableObject[] prefabsSeqSquares;
    public DraggableObject[] prefabsSeqCircles;
    public DraggableObject prefabTriangleUp;
    public DraggableObject prefabTriangleDown;
    public DraggableObject prefabSEBSquare;
    public DraggableObject prefabSEBCircle;
    public DraggableObject prefabSEBTriangleUp;
    public DraggableObject prefabSEBTriangleDown;

    public GameObject SEBZone;
    public GameObject SEQZone;
    public GameObject skate;

    public bool gdMode;
    public bool sebMode;
    public ObstacleType obstacleType;
    public EventType eventType;
    /// <summary>
    /// Sizes start at 1, the same default as EventObject.size.
    /// </summary>
    public int squareSize = 1;
    public int circleSize = 1;

    public bool isGDMode()
    {
        return gdMode;
    }

    public bool isSEBMode()
    {
        return sebMode;
    }

    public ObstacleType getGDObstacleType()
    {
        return obstacleType;
    }

    public EventType getGDEventType()
    {
        return eventType;
    }

    public int getSquareSize()
    {
        return squareSize;
    }

    public int getCircleSize()
    {
        return circleSize;
    }
}
