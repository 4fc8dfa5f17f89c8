/// <summary>
/// Four obstacle kinds: square, circle, and up or down triangle.
/// </summary>
public enum ObstacleType
{
    SQUARE, CIRCLE, TRIANGLE_UP, TRIANGLE_DOWN
}
