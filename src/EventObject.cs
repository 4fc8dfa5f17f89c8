/// <summary>
/// The event a placed editor object stands for.
/// </summary>
[System.Serializable]
class EventObject
{
    public int size = 1;
    public EventType type;
    public ObstacleType obstacleType;

    public void setSize(int size)
    {
        this.size = size;
    }

    public void setType(EventType type)
    {
        this.type = type;
    }

    public void setObstacleType(ObstacleType obstacleType)
    {
        this.obstacleType = obstacleType;
    }
}
